using System;
using Behaviours;
using UnityEngine;

namespace GameGUI.Tooltips
{
	/// <summary>
	/// The tooltip of a building. Shown when the building is selected: one item per entry of its
	/// TooltipData, in a row above it, each on the Tooltips layer where taps find it.
	/// </summary>
	public class TooltipsController : CachedBehaviour
	{
		const float ITEM_SPACING = 1.2f;
		const float HEIGHT = 3f;

		public bool pickUpInfoShown;

		public BuildingBehaviour Target { get; private set; }

		public void Init(BuildingBehaviour target)
		{
			base.Init();
			Target = target;
		}

		/// <summary>
		/// On an island the player only scouts, and for all but the obstacles of one they hold, the
		/// tooltip tells what the building is instead of offering its actions.
		/// </summary>
		public void Show()
		{
			Hide();
			var scout = Locator.ScenesSwitcher.GetScene<ScoutSceneManager>();
			if (scout != null && (scout.LookMode == ScoutSceneManager.Mode.Look || !(Target is ObstaclesBuildingBehaviour)))
			{
				foreach (string line in Target.ScoutSceneTooltipInfo)
					Dialogs.Upgrade.InfoWindowUtils.AddLabel(gameObject, "Info", line);
				return;
			}
			TooltipItemData[] data = Target.TooltipData;
			for (int i = 0; i < data.Length; i++)
			{
				var item = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<TooltipItem>(data[i].Type.ToString(), CachedTransform);
				item.Init(Target, data[i]);
				item.transform.localPosition = new Vector3((i - (data.Length - 1) * 0.5f) * ITEM_SPACING, HEIGHT, 0f);
			}
		}

		public void Hide()
		{
			for (int i = CachedTransform.childCount - 1; i >= 0; i--)
				DestroyImmediate(CachedTransform.GetChild(i).gameObject);
		}

		public void SetScale(float factor)
		{
			CachedTransform.localScale = Vector3.one * factor;
		}

		public override void Uninit()
		{
			base.Uninit();
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// One tooltip item; a tap on it runs its action when it is enabled.
	/// </summary>
	public class TooltipItem : CachedBehaviour, IInteractiveObject
	{
		BuildingBehaviour target;
		TooltipItemData data;

		public void Init(BuildingBehaviour target, TooltipItemData data)
		{
			base.Init();
			this.target = target;
			this.data = data;
			gameObject.layer = LayerMask.NameToLayer(ClientConst.Layers.Tooltips.ToString());
			gameObject.tag = (data.Tutorial ? ClientConst.Tags.TooltipTutorialItem : ClientConst.Tags.TooltipItem).ToString();
			gameObject.AddComponent<SphereCollider>().radius = 0.5f;
		}

		public bool Click()
		{
			if (data.IsEnabled != null && !data.IsEnabled())
				return false;
			data.OnClick(target, EventArgs.Empty);
			return true;
		}
	}
}
