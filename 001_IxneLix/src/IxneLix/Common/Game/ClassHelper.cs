/*
 * Lazily creates one GameObject per singleton type, whose Binder component holds the instance.
 * When that object is destroyed, the static binder link is cleared, so the next Inst access builds
 * a fresh object and instance.
 */
using UnityEngine;

namespace IxneLix.Common.Game
{
	public class Binder : MonoBehaviour
	{
		public ISingletonDestroyOnLoad Inst;

		void OnDestroy()
		{
			Inst.ClearBinder();
			Inst.OnDestroy();
		}
	}

	public abstract class SingletonDestroyOnLoad<T> : ISingletonDestroyOnLoad where T : SingletonDestroyOnLoad<T>, new()
	{
		protected SingletonDestroyOnLoad()
		{
		}

		private static Binder _binder = null;

		public static T Inst
		{
			get
			{
				if (_binder == null)
				{
					var gameObj = new GameObject(typeof(T).Name);
					_binder = gameObj.AddComponent<Binder>();
					_binder.Inst = new T();
				}
				return _binder.Inst as T;
			}
		}

		public void ClearBinder()
		{
			_binder = null;
		}

		public virtual void OnDestroy()
		{
		}
	}
}
