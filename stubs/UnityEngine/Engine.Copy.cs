// Stand-in for the Unity engine (UnityEngine): Engine's Instantiate (a serialisation-like copy), the field rules
// it shares with JsonUtility, and FillWidgets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        private const BindingFlags DeclaredFields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Copies the whole tree of a GameObject (or of a component's GameObject) into the active scene, or under
        // parent; the copies awaken (in their own list) before it returns.
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                throw new ArgumentException("The stand-in instantiates GameObjects and components only.");
            }
            var map = new Dictionary<Object, Object>();
            var components = new List<Component>();
            GameObject copy = CopyTree(source, parent, map, components);
            copy.name = source.name + "(Clone)";
            foreach (Component from in components)
            {
                var to = (Component)map[from];
                CopyFields(from, to, map);
                if (from is Behaviour behaviour)
                {
                    ((Behaviour)to).enabled = behaviour.enabled;
                }
            }
            var awakes = new List<MonoBehaviour>();
            CollectAwakes(copy, awakes);
            RunAwakes(awakes);
            return (T)map[original];
        }

        // Objects, active flags and components (new instances, fields not yet copied).
        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> components)
        {
            Transform[] children = source.transform.children.ToArray();   // before the copy may join them
            var copy = new GameObject(source.name);
            copy.m_Active = source.m_Active;
            if (parent != null)
            {
                copy.transform.m_Parent = parent;
                parent.children.Add(copy.transform);
            }
            map[source] = copy;
            foreach (Component from in source.components)
            {
                Component to = copy.transform;
                if (!(from is Transform))
                {
                    to = (Component)Activator.CreateInstance(from.GetType(), true);
                    Attach(copy, to);
                }
                map[from] = to;
                components.Add(from);
            }
            foreach (Transform child in children)
            {
                CopyTree(child.gameObject, copy.transform, map, components);
            }
            return copy;
        }

        // Public instance fields and private [SerializeField] ones; not [NonSerialized], const, static or readonly.
        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral
                && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        // A [Serializable] class of the game or of this library (not a UnityEngine.Object, delegate or System type).
        internal static bool IsSerializableClass(Type type)
        {
            string space = type.Namespace ?? "";
            return type.IsClass && !type.IsArray && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && space != "System" && !space.StartsWith("System.", StringComparison.Ordinal);
        }

        private static object NewInstance(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredFields))
                {
                    if (IsSerialized(field) && TryCopy(field.GetValue(from), map, out object value))
                    {
                        field.SetValue(to, value);
                    }
                }
            }
        }

        // False for what is not copied (delegates, dictionaries, other classes): the field keeps its initial value.
        private static bool TryCopy(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value is null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object obj)
            {
                // Inside the copied tree: its copy. Else (prefabs, sprites...): kept.
                copy = map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                return true;
            }
            Type type = value.GetType();
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                var source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    if (TryCopy(source.GetValue(i), map, out object element))
                    {
                        array.SetValue(element, i);
                    }
                }
                copy = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(TryCopy(item, map, out object element) ? element : null);
                }
                copy = list;
                return true;
            }
            if (IsSerializableClass(type))
            {
                copy = NewInstance(type);
                CopyFields(value, copy, map);
                return true;
            }
            return false;
        }

        // Stands in for what a prefab made in the editor holds: fills the component's null public fields with
        // new child objects, widgets and sprites named after the fields.
        public static void FillWidgets(Component component)
        {
            Fill(component, component.GetType(), component.transform, new HashSet<Type>());
        }

        // `path` holds the types being filled, so a type that refers to itself is not filled forever.
        private static void Fill(object target, Type type, Transform under, HashSet<Type> path)
        {
            if (!path.Add(type))
            {
                return;
            }
            // Stops at UnityEngine's own types: their fields are never filled.
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!field.IsInitOnly)
                    {
                        FillField(target, field, under, path);
                    }
                }
            }
            path.Remove(type);
        }

        private static void FillField(object target, FieldInfo field, Transform under, HashSet<Type> path)
        {
            Type type = field.FieldType;
            object value = field.GetValue(target);
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value as Object != null)
                {
                    return;
                }
                if (type == typeof(GameObject))
                {
                    field.SetValue(target, NewChild(field.Name, under));
                }
                else if (type == typeof(Sprite))
                {
                    field.SetValue(target, new Sprite { name = field.Name });
                }
                else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    // Kept inactive while it is filled, so a game script's Awake sees its fields set.
                    GameObject child = NewChild(field.Name, under);
                    child.m_Active = false;
                    Component added = type == typeof(Transform) ? child.transform : child.AddComponent(type);
                    if (added is Button && child.GetComponent<Image>() == null)
                    {
                        child.AddComponent<Image>();
                    }
                    field.SetValue(target, added);
                    if (type.Assembly != typeof(Object).Assembly)
                    {
                        Fill(added, type, child.transform, path);
                    }
                    child.SetActive(true);
                }
            }
            else if (IsSerializableClass(type) && type.Assembly != typeof(Object).Assembly)
            {
                if (value == null)
                {
                    value = NewInstance(type);
                    field.SetValue(target, value);
                }
                Fill(value, type, NewChild(field.Name, under).transform, path);
            }
        }

        private static GameObject NewChild(string name, Transform under)
        {
            var child = new GameObject(name);
            child.transform.parent = under;
            return child;
        }
    }
}
