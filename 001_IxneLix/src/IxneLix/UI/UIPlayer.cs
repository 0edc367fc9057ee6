/*
 * Shows the shared UIPlayerCamera render texture in a RawImage. On enable it activates the camera
 * and the animator matching Player, plays StateName and schedules a Wwise event. Disabling hides
 * both the animator and the shared camera again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
	[RequireComponent(typeof(RawImage))]
	public class UIPlayer : MonoBehaviour
	{
		public EUIPlayerType Player;
		public string StateName;
		public string EventName;
		public bool Loop;
		public float DelayTime = -1f;
		public int LoopTime = -1;
		private float _playTime = -1f;
		private RawImage _RawImage;
		private Animator _Animator;

		private void Awake()
		{
			_RawImage = GetComponent<RawImage>();
			_RawImage.raycastTarget = false;
		}

		private void OnDestroy()
		{
			_RawImage.texture = null;
		}

		private void OnEnable()
		{
			if (UIPlayerCamera.Instance == null)
			{
				return;
			}
			_RawImage.texture = UIPlayerCamera.Instance.RenderTexture;
			if (!Application.isPlaying)
			{
				return;
			}
			UIPlayerCamera.Instance.gameObject.SetActive(true);
			var count = UIPlayerCamera.Instance.Animators.Count;
			for (var i = 0; i < count; i++)
			{
				if (UIPlayerCamera.Instance.Animators[i].PlayerType == Player)
				{
					_Animator = UIPlayerCamera.Instance.Animators[i].Animator;
					break;
				}
			}
			if (_Animator != null && !string.IsNullOrEmpty(StateName))
			{
				_Animator.gameObject.SetActive(true);
				_Animator.Play(StateName);
				// The sound is scheduled only when a matching animator was found and StateName is
				// set.
				_playTime = DelayTime;
				CharacterBodyCtrl ctrl = _Animator.GetComponent<CharacterBodyCtrl>();
				if (ctrl != null)
					ctrl.CheckAnimShow(StateName);
			}		
		}

		public void Update()
		{
			// A value of -1 means idle, checked by exact equality. Example: DelayTime 0.5 with
			// Loop and LoopTime 2 posts at 0.5 s and then every 2 s. With LoopTime left at -1 it
			// posts once and stops, and with DelayTime at -1 it never posts.
			if (_playTime == -1f)
			{
				return;
			}
			_playTime -= Time.deltaTime;
			if (_playTime <= 0f)
			{
				WwiseInterface.PostEventByName(EventName);
				if (Loop)
				{
					_playTime = LoopTime;
				}
				else
				{
					_playTime = -1f;
				}
				
			}
		}
		private void OnDisable()
		{
			_RawImage.texture = null;
			if (!Application.isPlaying)
			{
				return;
			}
			if (_Animator != null)
			{
				_Animator.gameObject.SetActive(false);
				_Animator = null;
			}
			if (UIPlayerCamera.Instance != null)
			{
				UIPlayerCamera.Instance.gameObject.SetActive(false);
			}
		}
	}
}
