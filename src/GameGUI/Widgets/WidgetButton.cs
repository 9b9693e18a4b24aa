using NextGen.Events;
using UnityEngine;

namespace GameGUI.Widgets
{
	/// <summary>
	/// A button with its caption; a tap on it raises OnButtonClick. An inactive one is hidden.
	/// </summary>
	[RequireComponent(typeof(UIButton))]
	public class WidgetButton : MonoBehaviour
	{
		[SerializeField] private UILabel label;

		public GameEventAction OnButtonClick;

		public string Text
		{
			set { label.text = value; }
		}

		public bool Active
		{
			set { gameObject.SetActive(value); }
		}

		void Awake()
		{
			EventDelegate.Add(GetComponent<UIButton>().onClick, Click);
		}

		void Click()
		{
			EventsManager.Dispatch(OnButtonClick);
		}
	}
}
