// Stand-in for the Unity engine's prefabs. A prefab is a JSON file src/Resources/<path>.prefab:
// {"components": ["Type.Name"], "fields": {"name": value}, "children": [{"name": "...", ...}]}.
// Loading it gives an inactive template; Instantiate builds a live copy. A serialized reference
// field (public, or [SerializeField]; not [HideInInspector]) of an engine object type that the
// file leaves empty gets the child of that name, or else a blank child named after the field
// carrying that type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>
    /// Here such a field is never filled from the prefab file or given a placeholder. In Unity the
    /// attribute only hides the field in the Inspector, and the field is still serialized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is ignored; in Unity it places the component in the Add Component menu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is ignored; in Unity it adds the method as an item in the component's
        /// context menu in the Inspector.
        /// </summary>
        public ContextMenu(string itemName) { }
    }

    /// <summary>
    /// AddComponent adds the required component first when the object lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    /// <summary>
    /// Blank art: the game gets an object, nothing is drawn or played (Material is in Rendering.cs).
    /// </summary>
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Prefabs
    {
        internal class Spec
        {
            public string name;
            public List<string> components = new List<string>();
            public Dictionary<string, JsonElement> fields = new Dictionary<string, JsonElement>();
            public List<Spec> children = new List<Spec>();
            public bool active = true;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Type FindType(string fullName)
        {
            Type type;
            if (types.TryGetValue(fullName, out type))
                return type;
            // Assemblies load lazily: the ones the loaded assemblies reference are loaded as well.
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (type == null && queue.Count > 0)
            {
                Assembly assembly = queue.Dequeue();
                if (!seen.Add(assembly.FullName))
                    continue;
                type = assembly.GetType(fullName);
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                    if (!seen.Contains(reference.FullName))
                        queue.Enqueue(Assembly.Load(reference));
            }
            types[fullName] = type;
            return type;
        }

        internal static GameObject LoadTemplate(string file, string name)
        {
            Spec spec = Read(JsonDocument.Parse(File.ReadAllText(file)).RootElement, name);
            GameObject template = new GameObject(name);
            Engine.roots.Remove(template);
            template.SetActive(false);
            template.spec = spec;
            return template;
        }

        static Spec Read(JsonElement e, string name)
        {
            Spec spec = new Spec { name = name };
            JsonElement value;
            if (e.TryGetProperty("name", out value))
                spec.name = value.GetString();
            if (e.TryGetProperty("active", out value))
                spec.active = value.GetBoolean();
            if (e.TryGetProperty("components", out value))
                foreach (JsonElement c in value.EnumerateArray())
                    spec.components.Add(c.GetString());
            if (e.TryGetProperty("fields", out value))
                foreach (JsonProperty f in value.EnumerateObject())
                    spec.fields[f.Name] = f.Value;
            if (e.TryGetProperty("children", out value))
                foreach (JsonElement c in value.EnumerateArray())
                    spec.children.Add(Read(c, null));
            return spec;
        }

        /// <summary>
        /// Builds the objects inactive, fills the fields, then wakes them as Unity does.
        /// </summary>
        internal static GameObject Build(Spec spec, Transform parent)
        {
            GameObject root = Create(spec, parent);
            Fill(root, spec);
            if (spec.active)
                root.SetActive(true);
            return root;
        }

        static GameObject Create(Spec spec, Transform parent)
        {
            GameObject go = new GameObject(spec.name);
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            foreach (string typeName in spec.components)
            {
                Type type = FindType(typeName);
                if (type == null)
                    throw new Exception("Prefab " + spec.name + ": no component type " + typeName);
                go.AddComponent(type);
            }
            foreach (Spec child in spec.children)
            {
                GameObject c = Create(child, go.transform);
                if (child.active)
                    c.SetActive(true);
            }
            return go;
        }

        static void Fill(GameObject go, Spec spec)
        {
            for (int i = 0; i < spec.children.Count; i++)
                Fill(go.transform.GetChild(i).gameObject, spec.children[i]);
            foreach (Component c in go.components.ToArray())
                foreach (FieldInfo field in SerializedFields(c.GetType()))
                {
                    JsonElement value;
                    if (spec.fields.TryGetValue(field.Name, out value))
                        field.SetValue(c, JsonSerializer.Deserialize(value.GetRawText(), field.FieldType, new JsonSerializerOptions { IncludeFields = true }));
                    else if (typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(c) == null)
                        field.SetValue(c, Placeholder(go, field.Name, field.FieldType));
                }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && f.GetCustomAttribute<NonSerializedAttribute>() == null
                        && f.GetCustomAttribute<HideInInspector>() == null)
                        yield return f;
        }

        static Object Placeholder(GameObject owner, string name, Type type)
        {
            // An empty field of another engine object type, such as Sprite or AudioClip, gets a
            // new blank object of that type, where Unity leaves an unassigned reference null.
            if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
                return (Object)Activator.CreateInstance(type, true);
            GameObject child = null;
            foreach (Transform t in owner.transform.children)
                if (t.name == name)
                    child = t.gameObject;
            if (child == null)
            {
                child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
            }
            if (type == typeof(GameObject))
                return child;
            if (type == typeof(Transform))
                return child.transform;
            return child.GetComponent(type) ?? child.AddComponent(type);
        }
    }
}
