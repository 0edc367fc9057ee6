/*
 * Reuses copies of Template. Get pops a parked copy or instantiates a new one, places it beside
 * Template and resets its transform; Release parks a copy inactive under the pool. Clear, which
 * also runs on destroy, destroys only parked copies and leaves copies still handed out alone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.UI
{
	public class UIObjectPool : MonoBehaviour
	{
		public GameObject Template;

		private Stack<GameObject> _pool;

		private void Awake()
		{
			_pool = new Stack<GameObject>();
		}

		private void OnDestroy()
		{
			Clear();
		}

		public GameObject Get()
		{
			GameObject go;
			if (_pool.Count > 0)
			{
				go = _pool.Pop();
			}
			else
			{
				go = Instantiate(Template);
			}

			go.SetActive(true);
			go.transform.SetParent(Template.transform.parent);

			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			return go;
		}

		public void Release(GameObject obj)
		{
			obj.transform.SetParent(transform);

			obj.SetActive(false);
			_pool.Push(obj);
		}

		public void Clear()
		{
			while (_pool.Count > 0)
			{
				Destroy(_pool.Pop());
			}
		}
	}
}
