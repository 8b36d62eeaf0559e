// Stand-in for the Unity engine (UnityEngine): GameObject.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool prefabRoot;   // root of a prefab made by Engine.CreatePrefab
        internal int sceneHandle;   // scene of this object when it is a root
        private readonly Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            Engine.Register(this);
            Engine.Attach(this, m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        // Unity has it too (returns itself); the game calls it.
        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.gameObject.m_Active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public Scene scene
        {
            get
            {
                GameObject root = Engine.Root(this);
                return root.prefabRoot ? default(Scene) : new Scene(root.sceneHandle);
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            m_Active = value;
            // SetActive calls no OnEnable or OnDisable. Unity calls OnEnable on enabled behaviours
            // when they become active and OnDisable when they become inactive.
            if (value)
            {
                Engine.AwakeTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (FindComponent(require.type) is null)
                {
                    AddComponent(require.type);
                }
            }
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Engine.Attach(this, component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.AwakeIfReady(behaviour);
            }
            return component;
        }

        // Matches derived types and interfaces.
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        // Self first, then descendants depth first, skipping inactive descendants.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found is not null)
            {
                return found;
            }
            foreach (Transform child in m_Transform.children)
            {
                if (child.gameObject.m_Active)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                    if (found is not null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        // Self, then ancestors.
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found is not null)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }
    }
}
