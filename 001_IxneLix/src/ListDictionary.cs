/*
 * A dictionary that also keeps its entries in insertion order: values can be read by position,
 * removed by position, listed and enumerated in that order.
 */
using System.Collections;
using System.Collections.Generic;

public class ListDictionary<K, V> : IEnumerable<V>
{
    private readonly Dictionary<K, V> _dict = new Dictionary<K, V>();
    private readonly List<K> _keys = new List<K>();
    private readonly List<V> _values = new List<V>();

    public int Count
    {
        get { return _values.Count; }
    }

    /// <summary>
    /// The value at a position in insertion order (not a key lookup, even when K is int).
    /// </summary>
    public V this[int index]
    {
        get { return _values[index]; }
    }

    public void Add(K key, V value)
    {
        _dict.Add(key, value);
        _keys.Add(key);
        _values.Add(value);
    }

    public bool ContainsKey(K key)
    {
        return _dict.ContainsKey(key);
    }

    public bool TryGetValue(K key, out V value)
    {
        return _dict.TryGetValue(key, out value);
    }

    public bool Remove(K key)
    {
        if (!_dict.Remove(key))
        {
            return false;
        }
        int index = _keys.IndexOf(key);
        _keys.RemoveAt(index);
        _values.RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        _dict.Remove(_keys[index]);
        _keys.RemoveAt(index);
        _values.RemoveAt(index);
    }

    public void Clear()
    {
        _dict.Clear();
        _keys.Clear();
        _values.Clear();
    }

    /// <summary>
    /// A copy of the values in order, so the caller may change the dictionary while reading it.
    /// </summary>
    public List<V> GetList()
    {
        return new List<V>(_values);
    }

    public IEnumerator<V> GetEnumerator()
    {
        return _values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
