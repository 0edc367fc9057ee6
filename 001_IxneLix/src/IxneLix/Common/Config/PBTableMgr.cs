/*
 * Base of the config table managers (PBMilestonesMgr, PBMapsMgr, ...): on first use it loads the
 * table once through the game config manager and keeps its rows by key and in load order. Nothing
 * calls an Init for these tables, so the load happens on the first lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Config
{
    public abstract class PBTableMgr<TMgr, TKey, TRow> : SingletonBase<TMgr>
        where TMgr : class, new()
        where TRow : class
    {
        private List<TRow> _list;
        private Dictionary<TKey, TRow> _elements;

        protected abstract List<TRow> LoadRows();

        protected abstract TKey KeyOf(TRow row);

        /// <summary>
        /// Logs an error and returns null for a key the table lacks; use TryGetValue where a miss is expected.
        /// </summary>
        public TRow Get(TKey id)
        {
            TRow row;
            if (!TryGetValue(id, out row))
            {
                Debug.LogError("Can`t find " + typeof(TRow).Name + " in " + typeof(TMgr).Name + ": " + id);
            }
            return row;
        }

        public bool ContainsKey(TKey id)
        {
            Load();
            return _elements.ContainsKey(id);
        }

        public bool TryGetValue(TKey id, out TRow value)
        {
            Load();
            return _elements.TryGetValue(id, out value);
        }

        public List<TRow>.Enumerator GetEnumerator()
        {
            Load();
            return _list.GetEnumerator();
        }

        /// <summary>
        /// A repeated key keeps its last row.
        /// </summary>
        private void Load()
        {
            if (_elements != null)
            {
                return;
            }
            _list = LoadRows();
            _elements = new Dictionary<TKey, TRow>();
            foreach (TRow row in _list)
            {
                _elements[KeyOf(row)] = row;
            }
        }
    }
}
