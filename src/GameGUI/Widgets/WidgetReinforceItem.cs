using GameGUI.Dialogs.Reinforce;
using Shared;
using Shared.Constants;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Widgets
{
	/// <summary>
	/// One dropship: the units it holds out of its capacity, and a button that opens
	/// DialogChooseTroops for it while it is idle (the rules hire only into an idle dropship).
	/// </summary>
	public class WidgetReinforceItem : MonoBehaviour
	{
		[SerializeField] private UILabel unitsLabel;
		[SerializeField] private UIButton chooseButton;

		public void Init(BuildingModel dropship)
		{
			UnitDef unit = dropship.UnitsType.ToUnitDef();
			string units = unit == null ? Locator.I18n.GetLabel("LABELS_REINFORCE_empty") : Locator.I18n.GetUnitName(unit.DefId);
			unitsLabel.text = units + " " + dropship.UnitsNum + " / " + UnitsHelper.GetMaxUnitsInBoat(dropship, unit);
			string id = dropship.Id;
			if (dropship.State.Id == BuildingStatuses.Idle)
				EventDelegate.Add(chooseButton.onClick, () => Locator.GUI.Dialogs.ShowDialogSync<DialogChooseTroops>().Init(id));
		}
	}
}
