using System;
using UnityEngine;

namespace Common.Utils
{
    /// <summary>
    /// JsonUtility cannot read or write an array at the top level, so the array goes inside a wrapper.
    /// </summary>
    public static class JSONHelper
    {
        public static T[] FromJson<T>(string json)
        {
            return JsonUtility.FromJson<Wrapper<T>>(json).Items;
        }

        public static string ToJson<T>(T[] array)
        {
            var wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return JsonUtility.ToJson(wrapper);
        }

        [Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }
    }
}
