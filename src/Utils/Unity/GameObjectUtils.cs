/*
 * Creates objects under a parent with a given local placement and moves whole hierarchies to a
 * layer.
 */
using UnityEngine;

namespace Utils.Unity
{
	public static class GameObjectUtils
	{
		public static GameObject InstantiateObject(GameObject prefab, Vector3 position, Vector3 scale, Quaternion rotation, Transform parent)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab, parent);
			go.transform.localPosition = position;
			go.transform.rotation = rotation;
			// A zero scale leaves the prefab's own scale.
			if (scale != Vector3.zero)
				go.transform.localScale = scale;
			return go;
		}

		public static void ChangeLayerWithChildren(GameObject go, string layerName)
		{
			int layer = LayerMask.NameToLayer(layerName);
			// True includes inactive children; the root is included too.
			foreach (Transform t in go.GetComponentsInChildren(typeof(Transform), true))
				t.gameObject.layer = layer;
		}

		public static T CreateGameObjectWithComponent<T>(string name, Transform parent) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent);
			// Set after parenting, so the object sits at the parent's origin.
			go.transform.localPosition = Vector3.zero;
			return go.AddComponent<T>();
		}
	}
}
