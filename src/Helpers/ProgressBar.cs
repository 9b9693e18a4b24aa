using UnityEngine;

namespace Helpers
{
	/// <summary>
	/// A bar over an object (hit points, a process's progress) with its caption.
	/// </summary>
	public class ProgressBar : CachedBehaviour
	{
		[SerializeField] private UILabel label;

		public float Percent { get; private set; }
		public string Caption { get; set; }

		public override void Init()
		{
			base.Init();
			if (label == null)
				label = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<UILabel>("label", CachedTransform);
			Percent = 1f;
		}

		public void SetPercent(float value01, bool animate = false)
		{
			Percent = Mathf.Clamp01(value01);
		}

		public void SetPercent(Utils.FFP value01)
		{
			SetPercent((float)value01);
		}

		public void SetPercent(float value01, string text)
		{
			SetPercent(value01);
			label.text = text;
		}
	}
}
