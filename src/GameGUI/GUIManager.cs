/*
 * Sets up the NGUI interface once. It chooses how the root scales, then creates the factory, the
 * HUD manager and three dialog managers that share one modal blocker, each in its own layer,
 * followed by the presets and input. It also shows and hides at most one throbber and one
 * preloader through the normal dialog manager, and Reset clears the HUDs and all three dialog
 * stacks.
 */
namespace GameGUI
{
	using Dialogs;
	using UnityEngine;
	using Utils.Unity;

	[AddComponentMenu("Scripts/Main/GUI/GUIManager")]
	public class GUIManager : CachedBehaviour
	{
		private DialogPreloader preloader;
		private DialogThrobber throbber;

		public GUIPresets Presets { get; protected set; }

		public InputManager Input { get; protected set; }

		public GUIFactory Factory { get; protected set; }

		public HUDsManager HUD { get; protected set; }

		public DialogsManager Dialogs { get; protected set; }
		public DialogsManager SystemDialogs { get; protected set; }
		public DialogsManager TutorialDialogs { get; private set; }

		[SerializeField] private UICamera UICamera;
		[SerializeField] private UIRoot root;
		[SerializeField] private GameObject systemLayer;
		[SerializeField] private GameObject dialogsLayer;
		[SerializeField] private GameObject HUDLayer;
		[SerializeField] private GameObject tutorialLayer;
		[SerializeField] private GameObject modalBlocker;

		/// <summary>
		/// Reference resolution; its aspect ratio of 1.6 is the threshold used in Init.
		/// </summary>
		protected const int DEFAULT_WIDTH = 1280;
		protected const int DEFAULT_HEIGHT = 800;

		public const int MAX_DEPTH_VALUE = 1000;
		public const int BIG_DEPTH_VALUE = 900;
		public const int HUD_DEPTH_VALUE = 0;

		public DialogPreloader Preloader
		{
			get { return preloader; }
		}
	
		public override void Init()
		{
			// Guard that makes repeated Init calls do nothing.
			if (initialized)
			{
				return;
			}

			base.Init();

			DontDestroyOnLoad(root.gameObject);

			root.scalingStyle = UIRoot.Scaling.Constrained;

			// Screens wider than 1280x800 fit height at 800 and screens narrower fit width at
			// 1280; 1920x1080 (1.78) fits height, and 1024x768 (1.33) fits width.
			if (1f * Screen.width / Screen.height > 1.6f)
			{
				root.fitWidth = false;
				root.fitHeight = true;
				root.manualHeight = DEFAULT_HEIGHT;
			}
			else
			{
				root.fitWidth = true;
				root.fitHeight = false;
				root.manualWidth = DEFAULT_WIDTH;
			}

			Factory = new GUIFactory();
			 
			HUD = new HUDsManager(HUDLayer);

			Dialogs = new DialogsManager(dialogsLayer, modalBlocker);
			TutorialDialogs = new DialogsManager(tutorialLayer, modalBlocker);
			// Only this manager is marked system, so it re-raises Dialogs and TutorialDialogs when
			// its blocker hides, and the other two re-raise it.
			SystemDialogs = new DialogsManager(systemLayer, modalBlocker, true);


			var presetPrefab = Factory.Map[typeof(GUIPresets)];
			var resPresetPrefab = Locator.Resources.GetSync<GameObject>(presetPrefab);
			Presets = GameObjectUtils.InstantiateObject(resPresetPrefab, Vector3.zero, Vector3.zero, Quaternion.identity, transform).GetComponent<GUIPresets>();

			Input = InputManager.Create();
			Input.Init();
			initialized = true;
		}

		public void Reset()
		{
			HUD.Reset();
			Dialogs.Reset();
			SystemDialogs.Reset();
			TutorialDialogs.Reset();
		}

		public void ShowOnTop(GameObject go)
		{
			// Pushes the object's panels by MAX_DEPTH_VALUE, then renormalises all panel depths.
			NGUITools.AdjustDepth(go, MAX_DEPTH_VALUE);
			DialogManagerTools.NormalizePanelDepths();
		}

		public void ShowOnDepth(GameObject go, int depth, bool normalize = false)
		{
			NGUITools.AdjustDepth(go, depth);
			if (normalize)
			{
				DialogManagerTools.NormalizePanelDepths();
			}
		}

		public void ShowThrobber()
		{
			if (throbber != null)
			{
				return;
			}
			// Shown in front with the blocker; the kept reference blocks a second throbber until
			// HideThrobber clears it.
			throbber = Dialogs.ShowDialogSync<DialogThrobber>();
		}

		public void HideThrobber()
		{
			if (throbber == null)
			{
				return;
			}

			throbber.Close();
			throbber = null;
		}

		public void ShowPreloader()
		{
			if (preloader != null)
			{
				return;
			}
			// Not closable on reload, so a non-forced CloseAll stops at it. It is shown without
			// the blocker.
			preloader = Dialogs.ShowDialogSync<DialogPreloader>(canCloseOnReload: false, showBlocker: false);
		}

		public void HidePreloader()
		{
			if (preloader == null)
			{
				return;
			}

			preloader.Close();
			preloader = null;
		}
	}
}
