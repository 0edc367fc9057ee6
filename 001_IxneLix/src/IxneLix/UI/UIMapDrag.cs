/*
 * Lets the player drag a large map content rect inside a masked viewport, and moves it on
 * E_Game_MapMoveTo events. Both drags and event moves are clamped to bounds computed once in Awake
 * from the content size and UIManager.ScreenRect. An event move can tween, and any running tween
 * is killed before a new move starts.
 */
using DG.Tweening;
using IxneLix.Common.ClientEvents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IxneLix.UI
{
	public class UIMapDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform Content;
		public float MoveSpeed = 5000;

		private float _Width;
		private float _Height;
		private Vector2 _MinPosition;
		private Vector3 _MaxPosition;
		private bool _IsDrag;

		/// <summary>
		/// ScreenRect is set in UIManager.Start, so this Awake has to run after it. Example: a
		/// 1080×1920 screen and 3000×4000 content give min (-960, -1040) and max (960, 1040).
		/// </summary>
		private void Awake()
		{
			_Width = Content.sizeDelta.x;
			_Height = Content.sizeDelta.y;
			float screenWidth = UIManager.Instance.ScreenRect.width;
			float screenHeight = UIManager.Instance.ScreenRect.height;
			_MinPosition = new Vector2(screenWidth / 2, screenHeight / 2) + new Vector2(-_Width / 2, -_Height / 2);
			_MaxPosition = new Vector2(-screenWidth / 2, -screenHeight / 2) + new Vector2(_Width / 2, _Height / 2);

			if (GetComponent<RectMask2D>() == null)
			{
				gameObject.AddComponent<RectMask2D>();
			}
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_MapMoveTo, OnMoveTo);
		}

		private void OnDestroy()
		{
            ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_MapMoveTo, OnMoveTo);
		}

		private void OnMoveTo(IxneLix.Common.ClientEvents.ClientEvent eve)
		{
			Content.DOKill();
			var args = eve.GetParams();
			// Parameters arrive boxed as doubles, so they are unboxed as double first. A fourth
			// value, when present and non-zero, is the tween duration; otherwise the duration is
			// distance / MoveSpeed, for example 2500 / 5000 = 0.5 s.
			float x = (float)(double)args[0];
			float y = (float)(double)args[1];
			bool needAni = (bool)args[2];
			float speed = args.Length >= 4 ? (float)(double)args[3] : 0f;
			Vector2 target = new Vector2(x, y);
			target = Vector2.Max(_MinPosition, Vector2.Min(target, _MaxPosition));
			if (needAni)
			{
				float distance = Vector3.Distance(target, Content.anchoredPosition3D);
				Content.DOAnchorPos3D(target, speed != 0f ? speed : distance / MoveSpeed);
			}
			else
			{
				Content.anchoredPosition3D = target;
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			Content.DOKill();
			_IsDrag = true;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (!_IsDrag) return;
			Vector2 pos = Content.anchoredPosition;
			// The pointer delta is in screen pixels and is added to the anchored position without
			// conversion.
			pos = pos + eventData.delta;
			pos = Vector2.Max(_MinPosition, Vector2.Min(pos, _MaxPosition));
			Content.anchoredPosition = pos;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			_IsDrag = false;
		}
	}
}
