using GameGUI.HUD;
using UnityEngine;

namespace GameGUI.Widgets
{
	/// <summary>
	/// The battleship's energy on the battle HUD.
	/// </summary>
	public class WidgetBattleshipEnergyIcon : MonoBehaviour
	{
		[SerializeField] private UILabel label;

		public int Energy
		{
			set { label.text = Locator.I18n.GetLabel("LABELS_BATTLE_energy") + " " + value; }
		}

		public void Init(HUDBattleScene hud)
		{
		}
	}
}
