using GameGUI.HUD;

namespace GameGUI.Widgets
{
	/// <summary>
	/// A battleship weapon on the battle HUD with the energy of its next shot; chosen, it is the
	/// one the next tap on the island fires.
	/// </summary>
	public class WidgetBattleshipProjectileIcon : WidgetBattleIcon
	{
		string projectileId;

		public int Energy
		{
			set { label.text = Locator.I18n.GetProjectileName(projectileId) + " " + value; }
		}

		public void Init(HUDBattleScene hud, string projectileId)
		{
			Init(hud);
			this.projectileId = projectileId;
		}

		protected override void Choose()
		{
			hud.SelectBattleshipProjectile(projectileId);
		}
	}
}
