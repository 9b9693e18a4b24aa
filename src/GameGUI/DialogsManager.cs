/*
 * Keeps the open dialogs of one container as a chain linked through each dialog's Next, with
 * Current at its head, and shows new dialogs in front, after closing the others, or deferred in a
 * queue while another dialog is open. Closing a dialog unlinks it from the chain; when no modal
 * dialog remains, it opens the first queued dialog whose owner HUD is null or current, or else
 * hides the shared blocker. Dialogs created for the current HUD are tracked, and all of them close
 * when the HUD manager raises its close event. A non-system manager raises the system manager's
 * dialog on top after showing its own, and a system manager raises the other two managers' dialogs
 * when it hides the blocker.
 */
namespace GameGUI
{
	using System;
	using System.Collections.Generic;
	using NextGen.Events;
	using UnityEngine;
	using Utils.Ds;
	using Utils.Unity;

	public class DialogsManager : GuiMediatorManager
	{
		public enum ShowMethod
		{
			AddFront,
			CloseOthers,
			Queued
		}

		/// <summary>
		/// A deferred show: the owner HUD is compared with the current HUD only when the entry is
		/// dequeued, and a mismatched entry is dropped.
		/// </summary>
		private class QueueData
		{
			public Action OpenDialogAction;
			public HUDMediator OwnerHUD;
		}


		private readonly Utils.Ds.Queue<QueueData> dialogQueue = new Utils.Ds.Queue<QueueData>();
		/// <summary>
		/// Holds only dialogs whose owner was the current HUD when they were created; OnScreenClose
		/// closes exactly these.
		/// </summary>
		private readonly LinkedList<GUIMediatorBase> currentScreenDialogs;
		private readonly bool isSystemDialog;
		/// <summary>
		/// The last showBlocker value passed to ShowDialogSync, which ShowCurrentDialogOnTop
		/// applies again for non-system managers.
		/// </summary>
		private bool showBlocker;
		private string blockerLayer = ClientConst.Layers.GUI.ToString();

		public DialogsManager(GameObject parentContainer, GameObject modalBlocker, bool system = false)
		{
			currentScreenDialogs = new LinkedList<GUIMediatorBase>();
			isSystemDialog = system;

			container = parentContainer;
			blocker = modalBlocker;

			RestoreGlobalSubscription();
		}

		public void RestoreGlobalSubscription()
		{
			Locator.GUI.HUD.OnCloseGuiMediator += OnScreenClose;
		}

		public void Reset()
		{
			CloseAll();
		}

		public void ResetBlockerLayer()
		{
			blockerLayer = ClientConst.Layers.GUI.ToString();
		}

		public string BlockerLayer
		{
			set { blockerLayer = value; }
		}

		public T ShowDialogSync<T>(HUDMediator owner = null,
			ShowMethod method = ShowMethod.AddFront,
			bool canCloseOnReload = true,
			bool showBlocker = true) where T : GUIMediatorBase
		{
			T dialog = null;
			// Without an owner, or with an owner that is not the current HUD, the dialog is not
			// tracked and survives the HUD's close event.
			var forCurrentHUD = owner != null && owner == Locator.GUI.HUD.Current;

			switch (method)
			{
				case ShowMethod.AddFront:
					dialog = CreateDialogSync<T>(forCurrentHUD);
					if (dialog != null && Current != null)
					{
						dialog.Next = Current;
					}

					break;
				case ShowMethod.CloseOthers:
					dialog = CreateDialogSync<T>(forCurrentHUD);
					if (dialog != null && Current != null)
					{
						// The new dialog is created before CloseAll, and Current is set only
						// afterwards, so CloseAll does not close it; the dialogs CloseAll leaves
						// open stay underneath, reachable through Next.
						CloseAll();
						dialog.Next = Current;
					}

					break;
				case ShowMethod.Queued:
					if (Current != null)
					{
						// The closure repeats the call with AddFront and the same options, so when
						// it runs on a later close, the dialog is pushed on top of whatever is
						// open then.
						dialogQueue.Enqueue(new QueueData
						{
							OpenDialogAction = () => { ShowDialogSync<T>(owner, ShowMethod.AddFront, canCloseOnReload, showBlocker); },
							OwnerHUD = owner
						});
						return null;
					}
					else
					{
						dialog = CreateDialogSync<T>(forCurrentHUD);
					}
					break;
			}

			if (dialog != null)
			{
				dialog.CanCloseOnReload = canCloseOnReload;
			}
			else
			{
				return null;
			}

			// The new dialog becomes the head only after it has been linked, so Next already
			// points to the previous head.
			Current = dialog;

			this.showBlocker = showBlocker;

			if (showBlocker)
			{
				NGUITools.SetActive(blocker, true);
				GameObjectUtils.ChangeLayerWithChildren(blocker, blockerLayer);
			}

			ShowCurrentDialogOnTop();

			EventsManager.Dispatch(OnOpenGuiMediator, this, EventArgs.Empty);

			return dialog;
		}

		private T CreateDialogSync<T>(bool addToCurrentScreen) where T : GUIMediatorBase
		{
			var dialog = Locator.GUI.Factory.CreateMediatorSync<T>(container);
			if (dialog == null)
			{
				return null;
			}
			// The dialog's own close request goes through CloseDialog, so it is unlinked and
			// destroyed like any other.
			dialog.CloseHandler = CloseDialog;
			if (addToCurrentScreen)
			{
				currentScreenDialogs.AddLast(dialog);
			}
			return dialog;
		}

		public void CloseAll(bool clearQueue = true, bool force = false)
		{
			if (clearQueue)
			{
				dialogQueue.Clear();
			}

			GUIMediatorBase next;
			// Walks from the head and stops at the first dialog that cannot close on reload unless
			// force is set; for the chain A (closable), B (preloader), C, only A closes. Next is
			// read before closing because closing destroys the dialog.
			for (var dialog = Current; dialog != null && (dialog.CanCloseOnReload || force); dialog = next)
			{
				next = dialog.Next;
				CloseDialog(dialog);
			}
		}

		private void CloseDialog(GUIMediatorBase dialogToClose)
		{
			if (Current == dialogToClose)
			{
				Current = dialogToClose.Next;
			}
			else if (Current != null)
			{
				// If the dialog is not the head, the loop searches the rest of the chain and
				// splices it out by linking its predecessor to its successor.
				GUIMediatorBase prevDialog;
				GUIMediatorBase currentDialog;

				currentDialog = Current.Next;
				prevDialog = Current;
				while (currentDialog != null)
				{
					if (currentDialog == dialogToClose)
					{
						prevDialog.Next = currentDialog.Next;
					}

					prevDialog = currentDialog;
					currentDialog = currentDialog.Next;
				}
			}

			//check for other dialogs with modal windows
			var noModalDialog = true;
			if (Current != null)
			{
				for (var d = Current; d != null; d = d.Next)
				{
					if (d.IsModal)
					{
						noModalDialog = false;
						break;
					}
				}
			}

			var hideBlocker = true;
			if (Current == null || noModalDialog)
			{
				// Entries owned by a HUD that is no longer current are discarded. The first
				// matching entry is opened, and the blocker stays visible for it.
				while (dialogQueue.Count > 0)
				{
					var data = dialogQueue.Dequeue();
					if (data.OwnerHUD == null ||
					    data.OwnerHUD == Locator.GUI.HUD.Current)
					{
						if (data.OpenDialogAction != null)
						{
							data.OpenDialogAction();
						}
						ShowCurrentDialogOnTop();
						hideBlocker = false;
						break;
					}
				}
				if (hideBlocker)
				{
					NGUITools.SetActive(blocker, false);
					// Besides being deactivated, the hidden blocker's panel depth is set to -1.
					blocker.GetComponent<UIPanel>().depth = -1;
					if (isSystemDialog)
					{
						Locator.GUI.Dialogs.ShowCurrentDialogOnTop();
						Locator.GUI.TutorialDialogs.ShowCurrentDialogOnTop();
					}
				}
			}
			else
			{
				ShowCurrentDialogOnTop();
			}

			EventsManager.Dispatch(OnCloseGuiMediator, this, EventArgs.Empty);

			// Tracking removal and destruction come after the close event is dispatched.
			currentScreenDialogs.Remove(dialogToClose);
			Locator.GUI.Factory.DestroyMediator(dialogToClose);
		}

		private void OnScreenClose(object sender, EventArgs e)
		{
			// A copy is iterated because CloseDialog removes each dialog from currentScreenDialogs
			// during the loop.
			var dialogs = new List<GUIMediatorBase>(currentScreenDialogs);
			foreach (var dialog in dialogs)
			{
				CloseDialog(dialog);
			}
		}

		public override void ShowCurrentDialogOnTop(bool withBlocker = true)
		{
			base.ShowCurrentDialogOnTop(withBlocker);
			if (!isSystemDialog && Current != null)
			{
				NGUITools.SetActive(blocker, showBlocker);
				Locator.GUI.SystemDialogs.ShowCurrentDialogOnTop();
			}
		}
	}
}
