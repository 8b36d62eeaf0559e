/*
 * Stores setting values by string key as boxed ints or floats. Either getter converts whatever was
 * stored, so a float can be read back as an int.
 */
using System;
using System.Collections.Generic;

namespace Common.Model
{
    /// <summary>
    /// Setting values by key. A key that was never described reads 0.
    /// </summary>
    public class ModelDescription
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void AddDescription(string key, int value)
        {
            // A repeated key replaces the earlier value.
            values[key] = value;
        }

        public void AddDescription(string key, float value)
        {
            values[key] = value;
        }

        public int GetInt(string key)
        {
            object value;
            // Convert.ToInt32 rounds a stored float to nearest, with ties to even: 2.5 reads 2 and
            // 3.5 reads 4.
            return values.TryGetValue(key, out value) ? Convert.ToInt32(value) : 0;
        }

        public float GetFloat(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? Convert.ToSingle(value) : 0;
        }
    }
}
