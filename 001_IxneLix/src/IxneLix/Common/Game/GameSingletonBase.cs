/*
 * Base for per-level components that expose their instance through a static Inst, set in Awake and
 * cleared in OnDestroy unless a newer instance has replaced it. The setup, start, pause and resume
 * calls are no-ops that subclasses can override.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class GameSingletonBase<T> : MonoBehaviour, IGameListener where T : GameSingletonBase<T>
    {
        #region Singleton

        public static T Inst { get; private set; }

        public static T GetInstance()
        {
            return Inst;
        }

        private void Awake()
        {
            // The latest Awake wins, so a second instance replaces the first.
            Inst = this as T;

        }

        private void OnDestroy()
        {
            if (Inst == this)
                Inst = null;
        }

        #endregion

        #region Interface

        public virtual void Setup()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnResume()
        {
        }

        #endregion
    }
}
