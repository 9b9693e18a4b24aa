/*
 * Turns mediator types and widget names into instantiated NGUI prefabs. GUIMap supplies the asset
 * name, Locator.Resources loads the prefab synchronously, NGUITools.AddChild clones it under the
 * container, and the expected component is returned. Every failure logs an error and returns null.
 * A mediator clone without the component is destroyed, while a widget clone without its component
 * is left in the scene. DestroyMediator undoes CreateMediatorSync by calling Uninit and then
 * destroying the object.
 */
using Object = UnityEngine.Object;

namespace GameGUI
{
	using UnityEngine;

	public class GUIFactory
	{
		public GUIMap Map { get; protected set; }

		public GUIFactory()
		{
			Map = new GUIMap();
		}

		public T CreateMediatorSync<T>(GameObject container) where T : GUIMediatorBase
		{
			if (!Map.ContainsKey(typeof(T)))
			{
				Debug.LogError("Failed initing GUI: Undefined prefab for the mediator: " + typeof(T));
				return null;
			}
			var guiAssetName = Map[typeof(T)];
			var view = Locator.Resources.GetSync<GameObject>(guiAssetName);

			if (view == null)
			{
				Debug.LogError("Failed initing GUI: " + "GUI prefab " + guiAssetName + " not found ");
				return null;
			}
			// view is reassigned to the clone, so the loaded prefab itself is never modified or
			// destroyed here.
			view = NGUITools.AddChild(container, view);
			var mediator = view.GetComponent<T>();

			if (mediator == null)
			{
				Debug.LogError(string.Format("Mediator {0} and asset {1} are not linked in the prefab script.", typeof(T), guiAssetName));
				Object.Destroy(view);
				return null;
			}

			// Records the asset name on the mediator so that the instance can be traced back to
			// its prefab.
			mediator.PrefabName = guiAssetName;
			return mediator;
		}

		public GameObject GetWidgetPrefab(string widgetName)
		{
			string guiAssetName;
			if (!Map.Widgets.TryGetValue(widgetName, out guiAssetName))
			{
				Debug.LogError("Failed initing GUI: Undefined prefab for the widget: " + widgetName);
				return null;
			}
			// Falls back to Unity's Resources.Load when the resource locator is not available yet.
			var view = Locator.Resources == null ? Resources.Load<GameObject>(guiAssetName) : Locator.Resources.GetSync<GameObject>(guiAssetName);
            
			if (view == null)
			{
				Debug.LogError("Failed initing GUI: " + "GUI prefab " + guiAssetName + " not found ");
				return null;
			}

			return view;
		}

		/// <summary>
		/// Takes an already loaded prefab, so a result of GetWidgetPrefab can be cloned many times
		/// without another lookup.
		/// </summary>
		public T CreateWidgetFromPrefab<T>(GameObject view, GameObject container, string setName = null) where T : MonoBehaviour
		{
			if (view == null)
			{
				return null;
			}
            
			view = NGUITools.AddChild(container, view);
			if (setName != null)
			{
				view.name = setName;
			}

			var t = view.GetComponent<T>();
            
			if (t == null)
			{
				Debug.LogError(string.Format("Widget {0} and asset {1} are not linked in the prefab script.", typeof(T), view.name));
			}
			return t;
		}

		public T CreateWidgetSync<T>(string widgetName, GameObject container, string setName = null) where T : MonoBehaviour
		{
			var view = GetWidgetPrefab(widgetName);
			if (view == null)
			{
				return null;
			}
            
			view = NGUITools.AddChild(container, view);
			if (setName != null)
			{
				view.name = setName;
			}

			var t = view.GetComponent<T>();
            
			if (t == null)
			{
				Debug.LogError(string.Format("Widget {0} and asset {1} are not linked in the prefab script.", typeof(T), widgetName));
			}
			return t;
		}

		public virtual void DestroyMediator(GUIMediatorBase guiMediatorBase)
		{
			guiMediatorBase.Uninit();
            
			// The mediator is uninitialised first; the object is destroyed only if it still
			// exists.
			if (guiMediatorBase.gameObject != null)
			{
				Object.Destroy(guiMediatorBase.gameObject);
			}
		}
	}
}
