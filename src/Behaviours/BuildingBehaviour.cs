using System;
using Common;
using FSM.BelveTro;
using GameGUI.Tooltips;
using Shared.Constants;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

namespace Behaviours
{
	/// <summary>
	/// A building of an island: its state model and def, its tooltip when selected, the progress
	/// bar of its process, and the signals its states wait for when the shared state changes it.
	/// </summary>
	public class BuildingBehaviour : CachedFSMBehaviour, ITooltipDataProvider, IInteractiveObject
	{
		public string Id { get; protected set; }
		public BuildingDef Def { get; protected set; }
		public int Level { get; protected set; }
		public BuildingModel Model { get; protected set; }

		protected Scenes.BaseGameScene.BaseGameCameraControllerState cameraState;
		protected TooltipsController tooltips;
		Helpers.ProgressBar progressBar;
		UILabel pickUpInfo;

		public bool IsUpgrading
		{
			get { return Model != null && Model.State != null && Model.State.Id == "UpgradeBuilding"; }
		}

		public virtual void Init(string id, BuildingDef def, int level, CombatContext env)
		{
			Id = id;
			Def = def;
			Level = level;
			cameraState = env.cameraState;
			Locator.SharedEvents.OnEvent += OnStateChanged;
			tooltips = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Tooltips.CreateTooltip(this);
			Init(env);
		}

		public virtual void InitView(bool active)
		{
			gameObject.SetActive(active);
		}

		public override void Uninit()
		{
			Locator.SharedEvents.OnEvent -= OnStateChanged;
			var scene = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();
			if (scene != null && tooltips != null)
				scene.Tooltips.DestroyTooltip(tooltips);
			tooltips = null;
			base.Uninit();
		}

		public virtual TooltipItemData[] TooltipData
		{
			get { return new TooltipItemData[0]; }
		}

		public virtual bool Click()
		{
			return Select();
		}

		/// <summary>
		/// Shows the building's tooltip with its items.
		/// </summary>
		public virtual bool Select()
		{
			tooltips.Show();
			return true;
		}

		public virtual void UnSelect()
		{
			if (tooltips != null)
				tooltips.Hide();
		}

		public virtual string[] ScoutSceneTooltipInfo
		{
			get { return new string[0]; }
		}

		public virtual ClientConst.UpgradeProperty[] GetUpgradeWindowProperties()
		{
			return new ClientConst.UpgradeProperty[0];
		}

		public virtual ClientConst.InfoProperty[] GetInfoWindowProperties()
		{
			return new ClientConst.InfoProperty[0];
		}

		/// <summary>
		/// A process the shared rules started or ended on this building becomes the signal its
		/// current state waits for.
		/// </summary>
		protected virtual void OnStateChanged(object sender, SharedEventArgs args)
		{
			if (args.Type != SLEvents.StateChanged || Model == null || !Model.Id.Equals(args.Args["buildingID"]) || fsm == null)
				return;
			if (Model.State.Id == "UpgradeBuilding")
				fsm.SendSignal(FSMSignalID.UPGRADE_STARTED);
			else if (Model.State.Id == BuildingStatuses.GlobalUpgradeBuilding)
				fsm.SendSignal(FSMSignalID.GLOBAL_UPGRADE_STARTED);
			else if (Model.State.Id == BuildingStatuses.Idle)
				fsm.SendSignal(FSMSignalID.CANCEL);
		}

		public virtual void OnCancelClicked(object sender, EventArgs args)
		{
			UnSelect();
			Commands.Cancel(Model.Id);
		}

		public void OnInfoClicked(object sender, EventArgs args)
		{
			UnSelect();
			Locator.GUI.Dialogs.ShowDialogSync<GameGUI.Dialogs.Info.DialogInfo>().Init(this);
		}

		/// <summary>
		/// Opens the upgrade window; its Upgrade starts the upgrade, its Instant finishes it at once.
		/// </summary>
		public void OnUpgradeClicked(object sender, EventArgs args)
		{
			UnSelect();
			Locator.GUI.Dialogs.ShowDialogSync<GameGUI.Dialogs.Upgrade.DialogUpgrade>().Init(this, result =>
			{
				if (result == GameGUI.Dialogs.Upgrade.UpgradeInstantDialogResult.InstantClicked)
					Commands.InstantUpgradeBuilding(Model.Id);
				else
					Commands.UpgradeBuilding(Model.Id);
			});
		}

		public void OnSpeedupClicked(object sender, EventArgs args)
		{
			UnSelect();
			Commands.SpeedUp(Model.Id);
		}

		/// <summary>
		/// The next level exists and the headquarter is high enough for it.
		/// </summary>
		protected bool canUpgrade()
		{
			BuildingLevelDef next;
			return Model != null && Def.Levels.TryGetValue(Model.Level + 1, out next)
				&& next.HeadquarterLevel <= BuildingsHelper.GetHQLevel(Locator.Player.Island);
		}

		public void ShowProgressBar(string processStateId)
		{
			if (progressBar == null)
			{
				progressBar = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<Helpers.ProgressBar>("ProgressBar", CachedTransform);
				progressBar.Init();
			}
			progressBar.Caption = processStateId;
		}

		public void UpdateProgressBar(float progress01, int secondsLeft)
		{
			if (progressBar != null)
				progressBar.SetPercent(progress01, Utils.Misc.GetTimeText(secondsLeft));
		}

		public void HideProgressBar()
		{
			if (progressBar != null)
				Destroy(progressBar.gameObject);
			progressBar = null;
		}

		/// <summary>
		/// Above a producer: what it has to collect, or that the storage is full.
		/// </summary>
		public void ShowPickUpinfo(string resourceName, bool storageFull)
		{
			if (pickUpInfo == null)
				pickUpInfo = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<UILabel>("PickUpInfo", CachedTransform);
			tooltips.pickUpInfoShown = true;
			pickUpInfo.text = storageFull ? Locator.I18n.GetLabel("LABELS_NOTE_no_space") : Locator.I18n.Get("RESOURCE_" + resourceName);
		}

		public void HidePickUpinfo()
		{
			if (pickUpInfo != null)
				Destroy(pickUpInfo.gameObject);
			pickUpInfo = null;
			tooltips.pickUpInfoShown = false;
		}

		public void PickUpInfoAnimate(string resourceName, string amountText)
		{
			ShowPickUpinfo(resourceName, false);
			pickUpInfo.text = "+" + amountText + " " + pickUpInfo.text;
		}
	}
}
