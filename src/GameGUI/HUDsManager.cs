/*
 * Keeps a dictionary of HUD mediators by string key and shows at most one of them as Current.
 * LoadHUD creates the mediator for a state and stores it inactive. SwitchHUD must come after
 * LoadHUD for the same key: it closes the current HUD, then activates and inits the chosen one.
 * Reset closes the current HUD and destroys every loaded one. HUDMediator shows queued notes one
 * at a time in a single label, and DialogManagerTools renumbers NGUI panel depths.
 */
using System;
using System.Collections.Generic;
using NextGen.Events;
using UnityEngine;

namespace GameGUI
{
	/// <summary>
	/// The HUDs of the scenes, loaded by key; one of them is shown. Switching or resetting closes
	/// the current screen, and with it the dialogs opened for it.
	/// </summary>
	public class HUDsManager : GuiMediatorManager
	{
		public enum States
		{
			Build,
			Battle,
			Scout,
			GlobalMap
		}

		readonly Dictionary<string, HUDMediator> huds = new Dictionary<string, HUDMediator>();

		public HUDsManager(GameObject hudLayer)
		{
			container = hudLayer;
		}

		public new HUDMediator Current
		{
			get { return base.Current as HUDMediator; }
		}

		public void LoadHUD(string key, States state, bool replace)
		{
			HUDMediator old;
			// An existing key is kept as it is unless replace is set; with replace, the old
			// mediator is destroyed before a new one is stored under the same key.
			if (huds.TryGetValue(key, out old))
			{
				if (!replace)
					return;
				Locator.GUI.Factory.DestroyMediator(old);
			}

			HUDMediator hud = null;
			switch (state)
			{
				case States.Build:
					hud = Locator.GUI.Factory.CreateMediatorSync<HUD.HUDBuildScene>(container);
					break;
				case States.Battle:
					hud = Locator.GUI.Factory.CreateMediatorSync<HUD.HUDBattleScene>(container);
					break;
				case States.Scout:
					hud = Locator.GUI.Factory.CreateMediatorSync<HUD.HUDScoutScene>(container);
					break;
				case States.GlobalMap:
					hud = Locator.GUI.Factory.CreateMediatorSync<HUD.HUDGlobalMap>(container);
					break;
			}
			// A loaded HUD starts inactive; only SwitchHUD activates it and calls Init.
			hud.gameObject.SetActive(false);
			huds[key] = hud;
		}

		public void SwitchHUD(string key)
		{
			// The outgoing HUD is uninitialised before the incoming one's Init runs; an unloaded
			// key then throws KeyNotFoundException from the dictionary indexer.
			CloseCurrent();
			HUDMediator hud = huds[key];
			hud.gameObject.SetActive(true);
			hud.Init();
			base.Current = hud;
		}

		public void Reset()
		{
			CloseCurrent();
			foreach (HUDMediator hud in huds.Values)
				Locator.GUI.Factory.DestroyMediator(hud);
			huds.Clear();
		}

		void CloseCurrent()
		{
			if (Current == null)
				return;
			Current.Uninit();
			Current.gameObject.SetActive(false);
			base.Current = null;
			// The close event goes out after base.Current is cleared, so listeners see no current
			// HUD.
			EventsManager.Dispatch(OnCloseGuiMediator, this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A scene's HUD; its notes are shown one after another, each for its time.
	/// </summary>
	public class HUDMediator : GUIMediatorBase
	{
		[SerializeField] protected UILabel noteLabel;

		readonly Queue<KeyValuePair<string, float>> notes = new Queue<KeyValuePair<string, float>>();
		float noteEnd;

		public void ShowNoteQueue(string text, float seconds)
		{
			notes.Enqueue(new KeyValuePair<string, float>(text, seconds));
			// An empty label means no note is showing, so the first note appears at once. For
			// example, "A" for 2 s at t=10 shows until 12, and "B" for 3 s queued at 11 appears at
			// the first Update from t=12 and stays until 15.
			if (noteLabel.text == string.Empty)
				NextNote();
		}

		protected virtual void Update()
		{
			if (noteLabel.text != string.Empty && Time.time >= noteEnd)
				NextNote();
		}

		void NextNote()
		{
			// Clearing first leaves the label empty when the queue is empty, which is the "idle"
			// test in ShowNoteQueue and Update.
			noteLabel.text = string.Empty;
			if (notes.Count == 0)
				return;
			var note = notes.Dequeue();
			noteLabel.text = note.Key;
			noteEnd = Time.time + note.Value;
		}
	}

	public static class DialogManagerTools
	{
		/// <summary>
		/// Renumbers every panel's depth from 0 in the order of their depths.
		/// </summary>
		public static void NormalizePanelDepths()
		{
			var panels = new List<UIPanel>();
			// Passing true also collects panels on inactive objects.
			foreach (GameObject root in Engine.GetRootObjects())
				foreach (UIPanel panel in root.GetComponentsInChildren(typeof(UIPanel), true))
					panels.Add(panel);
			// Depths 5, 2 and 9 sort to 2, 5, 9 and become 0, 1 and 2. List.Sort is not stable, so
			// panels with equal depths may come out in either order.
			panels.Sort((a, b) => a.depth.CompareTo(b.depth));
			for (int i = 0; i < panels.Count; i++)
				panels[i].depth = i;
		}
	}
}
