/*
 * Adds research to the laboratory. Its tooltip appends a Research button that opens the laboratory
 * dialog, and its state machine gains a unit-upgrade state. A model state of UpgradeUnit or
 * UpgradeWeapon puts the building into that state, both at start and on later state changes.
 */
using System;
using System.Collections.Generic;
using GameGUI.Tooltips;
using UnityEngine;


namespace Behaviours
{
	public class LabBuildingBehaviour : MapBuildingBehaviour
	{
		public override TooltipItemData[] TooltipData
		{
			get
			{	
				var tooltipItems = new List<TooltipItemData>(base.TooltipData);
				tooltipItems.Add(new TooltipItemData(TOOL_TYPE.Research, OnResearchClicked, false, null));
				return tooltipItems.ToArray();
			}
		}
		
		public override ClientConst.UpgradeProperty[] GetUpgradeWindowProperties() {
			var properties = new List<ClientConst.UpgradeProperty>();
			properties.Add(ClientConst.UpgradeProperty.Health);
			properties.Add(ClientConst.UpgradeProperty.Exp);

			return properties.ToArray();
		}

		public override ClientConst.InfoProperty[] GetInfoWindowProperties() {
			var properties = new List<ClientConst.InfoProperty>();
			properties.Add(ClientConst.InfoProperty.Health);

			return properties.ToArray();
		}

		public void OnResearchClicked(object sender, EventArgs args)
		{
			var dialog = Locator.GUI.Dialogs.ShowDialogSync<GameGUI.Dialogs.DialogLaboratory>(null, GameGUI.DialogsManager.ShowMethod.AddFront, true, true);
			dialog.Init();
		}

		protected override void InitStateMachine()
		{
			base.InitStateMachine();

			// The unit-upgrade ID reuses the ordinary upgrade state class.
			fsm.RegisterState(FSM.BelveTro.FSMStateID.BuildingUnitUpgrade, typeof(States.BuildingStateUpgrade), true);

			// This check runs after the base start state is chosen, so a lab that is upgrading a
			// unit or weapon starts in the unit-upgrade state instead.
			if (Model.State.Id == "UpgradeUnit" ||
			    Model.State.Id == "UpgradeWeapon") {

				fsm.SetStartState(FSM.BelveTro.FSMStateID.BuildingUnitUpgrade, null);
			}
		}

		protected override void OnStateChanged (object sender, Common.SharedEventArgs args) {
			base.OnStateChanged(sender, args);

			if (args.Type == Shared.Constants.SLEvents.StateChanged)
			{
				// The event carries a building ID, so only the lab whose ID matches reacts, and
				// only when its new state is one of the two upgrade states.
				string id = (string)args.Args["buildingID"];
				if (Model.Id == id)
				{
					if ((Model.State.Id == "UpgradeUnit" ||
					    Model.State.Id == "UpgradeWeapon"))
					{

					    fsm.SendSignal(FSM.BelveTro.FSMSignalID.UPGRADE_STARTED);
					}
				}
			}
		}
	}
}
