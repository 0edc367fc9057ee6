/*
 * One render-to-texture camera serves the UI character previews. Start publishes Instance and the
 * camera's target texture. In play mode it hides every listed animator, calls Born on its
 * CharacterBodyCtrl and deactivates itself until a UIPlayer enables it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.UI
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	public class UIPlayerCamera : MonoBehaviour
	{
		public RenderTexture RenderTexture { get; private set; }
		public List<UIPlayerAnimator> Animators;
		public static UIPlayerCamera Instance { get; private set; }

		private void Start()
		{
			RenderTexture = GetComponent<Camera>().targetTexture;
			// A UIPlayer enabled before this runs sees a null Instance and does nothing.
			Instance = this;
			if (Application.isPlaying)
			{
				var length = Animators.Count;
				for (var i = 0; i < length; i++)
				{
					Animators[i].Animator.gameObject.SetActive(false);
					CharacterBodyCtrl ctrl = Animators[i].Animator.GetComponent<CharacterBodyCtrl>();
					if (ctrl != null)
						ctrl.Born();
				}
				gameObject.SetActive(false);
			}
		}
		private void OnDestroy()
		{
			Instance = null;
			RenderTexture = null;
		}
	}
}
