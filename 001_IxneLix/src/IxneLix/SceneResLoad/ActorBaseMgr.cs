/*
 * Keeps actors of type T keyed by integer id, calling each actor's OnCreate once when it is first
 * added. Lookups by id drive firing, showing and hiding, and an id that is not held is ignored.
 * Removal destroys the actor's GameObject unless isDestroy is false, while Clear only forgets the
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    public class ActorBaseMgr<T> where T : ActorBase
    {
        private ListDictionary<int, T> _items = new ListDictionary<int, T>();
        public void Add(int id, T actor)
        {
            // A second Add with an existing id is ignored: the first actor stays and OnCreate is
            // not called again.
            if (!_items.ContainsKey(id))
            {
                _items.Add(id, actor);
                actor.OnCreate(id);
            }
        }

        public bool Has(int id)
        {
            return _items.ContainsKey(id);
        }

        public void Remove(int id, bool isDestroy = true)
        {
            T item;
            if (_items.TryGetValue(id, out item))
            {
                // With isDestroy false the entry is only forgotten and its GameObject lives on.
                if (item != null && isDestroy)
                {
                    Object.Destroy(item.gameObject);
                }
                _items.Remove(id);
            }
        }

        public void RemoveAll(bool isDestroy = true)
        {
            var list = _items.GetList();
            for (var i = 0; i < list.Count; i++)
            {
                if (isDestroy)
                {
                    Object.Destroy(list[i].gameObject);
                }
            }
            _items.Clear();
        }

        public void FireActor(int id)
        {
            T item;
            // An actor whose IsFire already reports true is not fired again.
            if (_items.TryGetValue(id, out item) && !item.IsFire())
            {
                item.OnFire();
            }
        }

        public void ShowActor(int id)
        {
            T item;
            if (_items.TryGetValue(id, out item))
            {
                item.ShowActor();
            }
        }

        public void HideActor(int id)
        {
            T item;
            if (_items.TryGetValue(id, out item))
            {
                // Hiding deactivates the GameObject directly, while showing defers to the actor's
                // own ShowActor.
                item.gameObject.SetActive(false);
            }
        }

        public List<T> GetAll()
        {
            return _items.GetList();
        }

        public void ShowAll()
        {
            foreach (ActorBase item in _items.GetList())
            {
                // Looks up by the actor's id field, so it acts only when that field equals the key
                // used in Add.
                ShowActor(item.id);
            }
        }

        public void HideAll()
        {
            foreach (ActorBase item in _items.GetList())
            {
                HideActor(item.id);
            }
        }

        public virtual void Clear()
        {
            _items.Clear();
        }

        public bool TryGetValue(int id, out T value)
        {
            return _items.TryGetValue(id, out value);
        }

        public List<T> GetActors()
        {
            return _items.GetList();
        }
    }
}
