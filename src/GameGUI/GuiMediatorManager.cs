/*
 * Abstract base that tracks the current mediator and can raise it above other GUI, optionally
 * raising a blocker panel first.
 */
using NextGen.Events;
using UnityEngine;

namespace GameGUI
{
    public abstract class GuiMediatorManager
    {
        public GUIMediatorBase Current { get; protected set; }

        // Event to process (all "show" requests)
        protected GameEvent OnOpenGuiMediator { get; set; }

        // Event to process (all "close" requests)
        public GameEvent OnCloseGuiMediator { get; set; }

        protected GameObject container;
        protected GameObject blocker;
    
        public virtual void ShowCurrentDialogOnTop(bool withBlocker=true)
        {
            // With no current mediator there is nothing to raise, so the blocker depth is left
            // unchanged as well.
            if (Current == null)
            {
                return;
            }
            if (withBlocker)
            {
                // The blocker gets BIG_DEPTH_VALUE before ShowOnTop runs, so the blocker is raised
                // first and the mediator is placed on top of it.
                blocker.GetComponent<UIPanel>().depth = GUIManager.BIG_DEPTH_VALUE;
            }
            Locator.GUI.ShowOnTop(Current.gameObject);
            Current.ShowScreensOnTop();
        }
    }
}
