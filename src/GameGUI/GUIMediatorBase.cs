/*
 * Base for GUI screens and dialogs. It tracks whether the component has been torn down, routes
 * closing through an assignable handler, and unmaps its events on Uninit. Uninit runs either when
 * called directly or from OnDestroy, in both cases only while initialized is set.
 */
using NextGen.Events;
using UnityEngine;

namespace GameGUI
{
    public class GUIMediatorBase : CachedBehaviour
    {
        [HideInInspector] public GUIMediatorBase Next;

        public bool IsDisposed { get; private set; }
        public bool CanCloseOnReload { get; set; }

        public System.Action<GUIMediatorBase> CloseHandler;
        protected EventMap events = new EventMap();

        [System.NonSerialized]
        public string PrefabName;
        
        public bool IsModal;
    
        // per window optional stuff
        public virtual void SwitchRoomCompleted() {}

        public virtual void ShowScreensOnTop()
        {
        }

        public override void Init()
        {
            base.Init();
            IsDisposed = false;
        }

        public override void Uninit()
        {
            // Skipping when not initialized leaves IsDisposed and the event map untouched.
            if (!initialized)
            {
                return;
            }

            base.Uninit();

            IsDisposed = true;

            events.UnmapAll();
        }

        public new GameObject gameObject
        {
            // Returns null instead of the Unity object once gameObjectIsDestroyed is set, so
            // callers must null-check the result.
            get { return gameObjectIsDestroyed ? null : base.gameObject; }
        }

        public virtual void Close()
        {
            // With no CloseHandler assigned, Close does nothing; the owner that sets the handler
            // decides how the mediator is removed.
            if (CloseHandler != null)
            {
                CloseHandler(this);
            }
        }

        protected virtual void OnEnable()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (initialized)
            {
                Uninit();
            }
        }
    }
}
