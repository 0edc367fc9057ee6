// Stand-in for DOTween's DOTween class: keeps the running tweens and advances them once a frame (from the
// hidden DOTweenComponent it creates on first use), creates sequences and generic tweens, kills and completes
// tweens by target or id. A tween whose target object has been destroyed is killed silently.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _component;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter(), (e, loop) => setter(from + (endValue - from) * e));
        }

        public static Tweener To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
        {
            Vector4 from = Vector4.zero;
            return new Tweener(null, duration, () => from = getter(), (e, loop) => setter(from + (endValue - from) * e));
        }

        // Kills the running tweens whose target or id is targetOrId; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> found = Find(targetOrId);
            for (int i = 0; i < found.Count; i++)
            {
                found[i].Kill(complete);
            }
            return found.Count;
        }

        // Sends the running tweens whose target or id is targetOrId to their end (firing onComplete only with
        // withCallbacks), then kills them.
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            List<Tween> found = Find(targetOrId);
            for (int i = 0; i < found.Count; i++)
            {
                if (!withCallbacks)
                {
                    found[i].onComplete = null;
                }
                found[i].Kill(true);
            }
            return found.Count;
        }

        internal static void Add(Tween t)
        {
            if (_component == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _component = go.AddComponent<DOTweenComponent>();
            }
            _tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            _tweens.Remove(t);
        }

        internal static void Update(float deltaTime)
        {
            Tween[] running = _tweens.ToArray();
            for (int i = 0; i < running.Length; i++)
            {
                Tween t = running[i];
                if (!t.active || !t.isPlaying || t.inSequence)
                {
                    continue;
                }
                Object targetObject = t.target as Object;
                if (t.target != null && targetObject is Object && targetObject == null)
                {
                    t.Kill();
                    continue;
                }
                if (t.Advance(deltaTime))
                {
                    t.Kill();
                }
            }
        }

        private static List<Tween> Find(object targetOrId)
        {
            List<Tween> found = new List<Tween>();
            for (int i = 0; i < _tweens.Count; i++)
            {
                Tween t = _tweens[i];
                if (t.active && targetOrId != null && (Equals(targetOrId, t.target) || Equals(targetOrId, t.id)))
                {
                    found.Add(t);
                }
            }
            return found;
        }
    }
}
