/*
 * Extension helpers on GameObject: one collects T from direct children only, not deeper
 * descendants; the other reads the object's own active flag, ignoring its parents.
 */
namespace Code.Racer.UI
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class GameObjectExtensions
    {
        /// <summary>
        /// The components of type T on the object's direct children.
        /// </summary>
        public static List<T> GetChildrenComponent<T>(this GameObject gameObject) where T : Component
        {
            var components = new List<T>();
            foreach (Transform child in gameObject.transform)
            {
                var component = child.GetComponent<T>();
                // Unity's bool test skips children without T, so the list can be shorter than the
                // child count.
                if (component)
                {
                    components.Add(component);
                }
            }
            return components;
        }

        public static bool IsActive(this GameObject gameObject)
        {
            return gameObject.activeSelf;
        }
    }
}
