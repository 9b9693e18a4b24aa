using GameGUI.HUD;
using UnityEngine;

namespace GameGUI.Widgets
{
	/// <summary>
	/// An icon of the battle HUD that the player chooses: normal, selected or disabled. A tap
	/// chooses it, unless it is disabled.
	/// </summary>
	[RequireComponent(typeof(UIButton))]
	public abstract class WidgetBattleIcon : MonoBehaviour
	{
		public enum States
		{
			Normal,
			Selected,
			Disabled
		}

		[SerializeField] protected UILabel label;

		protected HUDBattleScene hud;

		public States State { get; private set; }

		protected void Init(HUDBattleScene hud)
		{
			this.hud = hud;
			EventDelegate.Add(GetComponent<UIButton>().onClick, Click);
		}

		public void ChangeState(States state)
		{
			State = state;
			GetComponent<UIButton>().isEnabled = state != States.Disabled;
		}

		void Click()
		{
			if (State != States.Disabled)
				Choose();
		}

		protected abstract void Choose();
	}
}
