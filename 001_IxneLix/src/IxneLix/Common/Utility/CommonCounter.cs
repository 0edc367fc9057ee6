/*
 * Keeps values in one list per key, each value at most once per key, and counts them.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Utility
{
    public class CommonCounter<K, V>
    {
        private Dictionary<K, List<V>> m_Values = new Dictionary<K, List<V>>();

        public void AddValue(K key, V value)
        {
            List<V> values;
            if (!m_Values.TryGetValue(key, out values))
            {
                values = new List<V>();
                m_Values.Add(key, values);
            }
            if (!values.Contains(value))
            {
                values.Add(value);
            }
        }

        public void RemoveValue(K key, V value)
        {
            List<V> values;
            if (m_Values.TryGetValue(key, out values))
            {
                values.Remove(value);
            }
        }

        public int GetTypeCount(K key)
        {
            List<V> values;
            if (m_Values.TryGetValue(key, out values))
            {
                return values.Count;
            }
            return 0;
        }

        /// <summary>
        /// The counter's own list for key, or null when nothing was ever added under it.
        /// </summary>
        public List<V> GetList(K key)
        {
            List<V> values;
            m_Values.TryGetValue(key, out values);
            return values;
        }
    }
}
