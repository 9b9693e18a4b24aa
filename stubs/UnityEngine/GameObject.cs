// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// The object goes at the end of the frame, as in Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in new List<Transform>(go.transform.children))
                    DestroyImmediate(child.gameObject);
                foreach (Component c in new List<Component>(go.components))
                    DestroyImmediate(c);
                go.transform.SetParent(null, false);
                Engine.roots.Remove(go);
            }
            MonoBehaviour mb = obj as MonoBehaviour;
            if (mb != null)
                Engine.Remove(mb);
            obj.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject go = original as GameObject;
            // Unity clones any object or component passed in. This stub builds only from a prefab
            // template (a GameObject with a spec) and throws for scene objects and components.
            if (go == null || go.spec == null)
                throw new ArgumentException("Only prefab templates can be instantiated here");
            return Prefabs.Build(go.spec, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = (GameObject)Instantiate((Object)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go == null)
                return;
            while (go.transform.parent != null)
                go = go.transform.parent.gameObject;
            Engine.keptOnLoad.Add(go);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        /// <summary>
        /// Equals and ToString differ from Unity. Equals compares references only, so a destroyed
        /// object's Equals(null) is false even though == null is true. ToString gives the bare
        /// name, without the type in brackets that Unity adds.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Prefabs.Spec spec;
        bool activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// The tag starts as null here, whereas Unity reports "Untagged" for an object that was
        /// never tagged.
        /// </summary>
        public string tag { get; set; }
        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            // Every MonoBehaviour below is notified, so one that was already disabled, or that
            // sits under an inactive child, gets OnDisable again. Unity calls OnEnable and
            // OnDisable only on behaviours whose isActiveAndEnabled actually changes.
            foreach (Component c in GetComponentsInChildren(typeof(MonoBehaviour), true))
                Engine.ActiveChanged((MonoBehaviour)c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// The components a type requires ([RequireComponent]) are added first when missing.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
                Engine.Add((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        /// <summary>
        /// The first such component on this object or its active children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            Component[] found = GetComponentsInChildren(typeof(T), false);
            return found.Length > 0 ? found[0] as T : null;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            if (!includeInactive && !activeInHierarchy)
                return result.ToArray();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    result.Add(c);
            foreach (Transform child in transform.children)
                result.AddRange(child.gameObject.GetComponentsInChildren(type, includeInactive));
            return result.ToArray();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                if (this is MonoBehaviour)
                    Engine.ActiveChanged((MonoBehaviour)this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            // The first step runs at once even when the object is inactive. Unity refuses to start
            // a coroutine on an inactive object and logs an error instead.
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines)
                c.done = true;
            coroutines.Clear();
        }
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent; the world pose is composed up the chain.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Assigning the parent keeps the world pose, as in Unity.
        /// </summary>
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.ToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// Setting forward turns the object to look along it with its up as near world up as it can be.
        /// </summary>
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        /// <summary>
        /// With worldPositionStays the local pose is recomputed so the world pose stays; without it
        /// the local pose is kept and the object moves with its new parent.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale();
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else if (!gameObject.destroyed)
                Engine.roots.Add(gameObject);
            if (!worldPositionStays)
                return;
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = newParent == null ? Vector3.one : newParent.LossyScale();
            localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
        }

        /// <summary>
        /// A point in this transform's local space to world space (scale, then rotation, then
        /// position, up the parent chain).
        /// </summary>
        internal Vector3 ToWorld(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            Vector3 inParent = localPosition + localRotation * scaled;
            return parentTransform == null ? inParent : parentTransform.ToWorld(inParent);
        }

        internal Vector3 ToLocal(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.ToLocal(point);
            Vector3 unrotated = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Divide(unrotated.x, localScale.x), Divide(unrotated.y, localScale.y), Divide(unrotated.z, localScale.z));
        }

        /// <summary>
        /// The world scale as the product of the local scales (rotations are not taken into account).
        /// </summary>
        internal Vector3 LossyScale()
        {
            Vector3 p = parentTransform == null ? Vector3.one : parentTransform.LossyScale();
            return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
    }
}
