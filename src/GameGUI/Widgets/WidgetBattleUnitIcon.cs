using Behaviours;
using GameGUI.HUD;

namespace GameGUI.Widgets
{
	/// <summary>
	/// A dropship on the battle HUD, named after its Platz: its units and their number; chosen,
	/// it is the one the next tap on the shore lands.
	/// </summary>
	public class WidgetBattleUnitIcon : WidgetBattleIcon
	{
		public string DropshipId { get; private set; }

		public void Init(HUDBattleScene hud, string dropshipId, DropshipBehaviour dropship)
		{
			Init(hud);
			DropshipId = dropshipId;
			name = dropshipId;
			label.text = Locator.I18n.GetUnitName(dropship.UnitsType) + " x" + dropship.Units.Count;
		}

		protected override void Choose()
		{
			hud.SelectDropship(DropshipId);
		}
	}
}
