using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers {
    /// <summary>
    /// Base of every manager. Each one registers itself on Awake so that Get can find it by its type;
    /// ManagersInitializer calls Init on all of them once they are registered.
    /// </summary>
    public abstract class Manager : MonoBehaviour
    {
        private static readonly Dictionary<Type, Manager> managers = new Dictionary<Type, Manager>();

        private void Awake()
        {
            managers[GetType()] = this;
        }

        public abstract void Init();

        public static T Get<T>() where T : Manager
        {
            Manager manager;
            return managers.TryGetValue(typeof(T), out manager) ? (T)manager : null;
        }
    }
}
