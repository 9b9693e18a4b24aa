/*
 * Shows a trade ship in a scene. Init stores the building model, builds the view and, only in the
 * build scene, subscribes to trade race start and finish events. Those events are filtered by ship
 * ID and passed to the state machine as signals. The start state, the click response and the
 * tooltip buttons all depend on the model's state ID. The event subscriptions are removed in
 * Uninit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Behaviours.States;
using Common;
using Common.Managers;
using FSM.BelveTro;
using GameGUI.Dialogs;
using GameGUI.Tooltips;
using Shared;
using Shared.Definitions;
using Shared.DataModels;
using Utils.Unity;


namespace Behaviours
{
	public class TradeshipBehaviour : BuildingBehaviour
	{
		protected GameObject view;

		public TradeshipBehaviour()
		{
		}

		public void Init(BuildingModel dataModel, CombatContext env)
		{
			// Model is set before base.Init because InitStateMachine reads Model.State to choose
			// the start state.
			Model = dataModel;
			base.Init(dataModel.Id, dataModel.DefId.ToBuildingDef(), dataModel.Level, env);

			// Puts the ship on the clickable layer so it can receive clicks.
			gameObject.layer = ClientConst.LayersId.ClickableObjectsLayer;
			CreateView();

			// Race events are handled only in the build scene; other scenes show a ship with no
			// subscriptions.
			if (Locator.ScenesSwitcher.CurrentScene is BuildSceneManager)
			{
				Locator.SharedEvents.Subscribe(Shared.Constants.SLEvents.TradeRaceStarted, StartRace);
				Locator.SharedEvents.Subscribe(Shared.Constants.SLEvents.TradeRaceCompleted, FinishRace);
			}
		}

		public override void Uninit()
		{
			base.Uninit();
			// Same scene test as Init, so only subscriptions that were made get removed.
			if (Locator.ScenesSwitcher.CurrentScene is BuildSceneManager)
			{
				Locator.SharedEvents.Unsubscribe(Shared.Constants.SLEvents.TradeRaceStarted, StartRace);
				Locator.SharedEvents.Unsubscribe(Shared.Constants.SLEvents.TradeRaceCompleted, FinishRace);
			}
		}

		public override bool Click()
		{
			// Clicks are handled only during a race, by opening the race result dialog; any other
			// state returns false.
			if (Model.State != null && Model.State.Id == "Race")
			{
				DialogTradeRaceResult dialog = Locator.GUI.Dialogs.ShowDialogSync<DialogTradeRaceResult>();
				dialog.Init(this);
				return true;
			}
			return false;
		}

		protected void CreateView()
		{
			// The view prefab comes from the def entry for the model's level.
			GameObject prefab = Locator.Resources.GetSync<GameObject>(Def.Levels[Model.Level].ViewModelPlayer);
			view = GameObjectUtils.InstantiateObject(prefab, Vector3.zero, Vector3.zero, Quaternion.identity, CachedTransform);
			var prefabCollider = view.GetComponent<BoxCollider>();
			// Copies the prefab's box collider onto the root object and disables the original, so
			// clicks land on the object that carries this behaviour.
			var tsCollider = gameObject.AddComponent<BoxCollider>();
			tsCollider.size = prefabCollider.size;
			tsCollider.center = prefabCollider.center;
			prefabCollider.enabled = false;
		}
		protected override void InitStateMachine()
		{
			base.InitStateMachine();

			fsm.RegisterState(FSMStateID.TradeshipIdle, typeof(TradeshipStateIdle));
			fsm.RegisterState(FSMStateID.TradeshipRace, typeof(TradeshipStateRace));
			fsm.RegisterState(FSMStateID.TradeshipBuild, typeof(TradeshipStateBuild));
			fsm.RegisterState(FSMStateID.TradeshipUpgrade, typeof(TradeshipStateUpgrade));

			// Outside the build scene, or with no model state, the ship always starts idle.
			if (Model.State != null && Locator.ScenesSwitcher.CurrentScene is BuildSceneManager)
			{
				switch (Model.State.Id)
				{
					case "Race":
						fsm.SetStartState(FSMStateID.TradeshipRace);
						break;
					case "Build":
						fsm.SetStartState(FSMStateID.TradeshipBuild);
						break;
					case "UpgradeBuilding":
						fsm.SetStartState(FSMStateID.TradeshipUpgrade);
						break;
					// Any state ID not listed, including "Idle", starts the idle state.
					default:
						fsm.SetStartState(FSMStateID.TradeshipIdle);
						break;
				}
			}
			else
			{
				fsm.SetStartState(FSMStateID.TradeshipIdle);
			}
		}

		public override GameGUI.Tooltips.TooltipItemData[] TooltipData => getTooltipData();
		/// <summary>
		/// A null state gives no buttons. "Idle" gives Info, plus Upgrade when canUpgrade allows
		/// it. "Build" and "UpgradeBuilding" give Speedup and Cancel. Any other state, such as
		/// "Race", gives none.
		/// </summary>
		TooltipItemData[] getTooltipData()
		{
			List<TooltipItemData> data = new List<TooltipItemData>();
			if(Model.State == null)
			{
				return data.ToArray();
			}
			if(Model.State.Id == "Idle")
			{
				data.Add(new GameGUI.Tooltips.TooltipItemData(GameGUI.Tooltips.TOOL_TYPE.Info, OnInfoClicked));
				if (canUpgrade())
				{
					data.Add(new GameGUI.Tooltips.TooltipItemData(GameGUI.Tooltips.TOOL_TYPE.Upgrade, OnUpgradeClicked, false, canUpgrade));
				}
			}
			else if(Model.State.Id == "Build" || Model.State.Id == "UpgradeBuilding")
			{
				data.Add(new GameGUI.Tooltips.TooltipItemData(GameGUI.Tooltips.TOOL_TYPE.Speedup, OnSpeedupClicked));
				data.Add(new GameGUI.Tooltips.TooltipItemData(GameGUI.Tooltips.TOOL_TYPE.Cancel, OnCancelClicked));
			}
			return data.ToArray();
		}

		public override ClientConst.UpgradeProperty[] GetUpgradeWindowProperties()
		{
			return new ClientConst.UpgradeProperty[]
			{
				ClientConst.UpgradeProperty.TradeShipWeight,
				ClientConst.UpgradeProperty.Exp
			};
		}

		public override ClientConst.InfoProperty[] GetInfoWindowProperties()
		{
			return new ClientConst.InfoProperty[]
			{
				ClientConst.InfoProperty.TradeShipWeight
			};
		}

		public void StartRace(object sender, Common.SharedEventArgs args)
		{
			// The ShipId argument is cast to string and compared with this ship's Id; events for
			// other ships are ignored.
			if((string)args.Args["ShipId"] == Id)
			{
				fsm.SendSignal(FSMSignalID.TradeContractStarted);
			}
		}

		public void FinishRace(object sender, Common.SharedEventArgs args)
		{
			// Same ship filter as StartRace; the signal lets the race state return to idle.
			if ((string)args.Args["ShipId"] == Id)
			{
				fsm.SendSignal(FSMSignalID.TradeContractCompleted);
			}
		}
	}
}
