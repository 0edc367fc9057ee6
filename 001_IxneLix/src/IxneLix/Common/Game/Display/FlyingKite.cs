/*
 * Animates one kite flying from a board cell to a target cell, using DOTween and Spine. OnStart
 * sets the skin, places a marker effect at TargetPos and attaches a trail effect to the kite. It
 * then queues a "flystart" animation, waits KiteFlyStartFrame frames, and queues "fly", whose
 * action calls Fly. Fly builds one sequence: a curved path through `vectors`, then a straight dash
 * onto TargetPos, then a callback that recycles the particles and the spine. While that runs,
 * LateUpdate turns the kite toward its motion and slides the shadow.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity.Modules;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class FlyingKite : DisplayChip
	{
		public Vector3 FromPos;
		public Vector3 TargetPos;
		public int BeginFrame;
		public int FlyFrame;
		public eFlyKiteType FlyKiteType;
		public Vector3[] vectors;

		public ParticleInstance m_particle;
		public ParticleInstance m_targetEffect;
		private Sequence _Sequence;
		private Transform _KiteShadow;
		private Transform _Transform;
		private Vector3 _LastPosition;
		private bool _IsFlying = false;
		private Tween _FlyTweener;
		public bool triggerByRainbow;

		public override void OnStart()
		{
			_Transform = transform;
			_Transform.rotation = Quaternion.identity;
			_Transform.DOKill();

			KiteEffect.SetSkin(this, FlyKiteType);

			// The marker is parented to the spawner root, not to the kite, so it stays at
			// TargetPos while the kite moves.
			m_targetEffect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteTargetEffect, EParticleType.KiteTrailEffect, LayerMask.NameToLayer("ChessBoard"));
			m_targetEffect.SetPostion(TargetPos);
			m_targetEffect.SetParent(GameSingletonBase<Spawner>.Inst.Root);

			m_particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteTrailEffect, EParticleType.KiteTrailEffect, LayerMask.NameToLayer("ChessBoard"));
			m_particle.SetParent(_Transform);
			m_particle.SetPostion(_Transform.position);
			m_particle.SetRotation(Quaternion.identity);

			DisplayObjectActionQueue queue = AccquireActionQueue(false, false);
			queue.PushAction(() =>
			{
				AnimController.DoAnim("flystart", false);
				var current = m_spine.AnimaState.GetCurrent(0);
				var trackEntry = current;
				// Stretches the clip to fit exactly KiteFlyStartFrame frames. For example, a 0.5 s
				// clip with a frame span of 0.25 s gets a TimeScale of 2.
				trackEntry.TimeScale = current.animation.Duration / GameSingletonBase<FrameSchedule>.Inst.FrameToTime(Match3Config.KiteFlyStartFrame);
			});
			queue.PushEmpty(Match3Config.KiteFlyStartFrame);
			queue.PushAction(() =>
			{
				AnimController.DoAnim("fly", false);
				var current = m_spine.AnimaState.GetCurrent(0);
				var trackEntry = current;
				// The same fitting is done against FlyFrame, so the "fly" clip lasts as long as
				// the path tween that Fly starts.
				trackEntry.TimeScale = current.animation.Duration / GameSingletonBase<FrameSchedule>.Inst.FrameToTime(FlyFrame);
				Fly();
			});
			// This range check takes in every eFlyKiteType value ordered between KiteKiteNo1 and
			// KiteKiteNo3. It starts the move straight away rather than through the action queue.
			if (FlyKiteType >= eFlyKiteType.KiteKiteNo1 && FlyKiteType <= eFlyKiteType.KiteKiteNo3)
			{
				FlyToStartPos();
			}

			var renderSeparator = m_spine.GetComponentInChildren<SkeletonRenderSeparator>();
			if (renderSeparator != null)
			{
				// Only the first part renderer of the separator is treated as the shadow.
				_KiteShadow = renderSeparator.partsRenderers[0].transform;
				_KiteShadow.localPosition = Match3Config.FlyKiteShadowStartOffset;
			}

			SetIgnoreMask(true);
			if (!triggerByRainbow)
			{
				Match3Sound.PlayKiteStart(gameObject);
			}
		}

		public override void OnRecycle()
		{
			// Particles go back to the cache before the hit sound and shake. The base class is
			// called last.
			MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(m_particle);
			MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(m_targetEffect);
			OnFlyEnd();
			base.OnRecycle();
		}

		private void OnFlyEnd()
		{
			Match3Sound.PlayKiteHit(gameObject);
			GameConfig.Instance.ShakeAnimation.Play();
		}

		private void Fly()
		{
			// Stops any tween still running on the transform, such as the start-offset move, so
			// the path tween does not fight it.
			_Transform.DOKill();

			Match3Sound.PlayKiteFly(gameObject);

			if (_Sequence == null)
			{
				_Sequence = DOTween.Sequence();
				_Sequence.SetTarget(_Transform);
			}

			_Sequence.Append(FlyToTarget());
			_Sequence.Append(FlyToDash());
			// The callback runs only after the dash ends. It recycles this object, then returns
			// the spine to SpineManager.
			_Sequence.AppendCallback(() =>
			{
				OnRecycle();
				MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(m_spine);
			});
		}

		/// <summary>
		/// Moves the start half a cell away from fromPos: up for No1, down-left for No2, down-right
		/// for No3. With CellSize 1, No2 at (2,3) gives (1.5,2.5). GetVectors uses the same offset,
		/// so the path begins where FlyToStartPos leaves the kite.
		/// </summary>
		private static Vector3 GetFlyStartPos(Vector3 fromPos, eFlyKiteType flyKiteType)
		{
			float offset = GameSingletonBase<LevelDisplayController>.Inst.CellSize / 2f;
			switch (flyKiteType)
			{
				case eFlyKiteType.KiteKiteNo1:
					return fromPos + new Vector3(0f, offset);
				case eFlyKiteType.KiteKiteNo2:
					return fromPos + new Vector3(-offset, -offset);
				case eFlyKiteType.KiteKiteNo3:
					return fromPos + new Vector3(offset, -offset);
				default:
					return fromPos;
			}
		}
		
		private Tweener FlyToStartPos()
		{
			if (FlyKiteType >= eFlyKiteType.KiteKiteNo1 && FlyKiteType <= eFlyKiteType.KiteKiteNo3)
			{
				float offset = GameSingletonBase<LevelDisplayController>.Inst.CellSize / 2;
				Vector3 startPos = GetFlyStartPos(FromPos, FlyKiteType);

				// FromPos is overwritten with the offset start position.
				FromPos = startPos;
				var time = GameSingletonBase<FrameSchedule>.Inst.FrameToTime(Match3Config.KiteThreeSepatateFrame);
				return _Transform.DOMove(startPos, time);
			}

			return null;
		}

		private Tween FlyToTarget()
		{
			float time = GameSingletonBase<FrameSchedule>.Inst.FrameToTime(FlyFrame);
			// The path is a Catmull-Rom curve in top-down 2D mode, with a resolution of 10,
			// following GameConfig.KiteFlyCurve.
			var tweener = _Transform.DOPath(vectors, time, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.black);
			tweener.SetEase(GameConfig.Instance.KiteFlyCurve);

			_FlyTweener = tweener;
			// _LastPosition is seeded here so that the first LateUpdate measures motion from the
			// path start.
			tweener.onStart += () =>
			{
				_IsFlying = true;
				_LastPosition = _Transform.position;
			};
			 
			return tweener;
	    }

		private Tween FlyToDash()
		{
			float duration = GameSingletonBase<FrameSchedule>.Inst.FrameToTime(Match3Config.KiteDashFrame);
			var tweener = transform.DOMove(TargetPos, duration);
			tweener.SetEase(Ease.Linear);
			// Turns off LateUpdate steering, points the kite once at TargetPos, and scales it over
			// the same duration as the dash.
			tweener.onStart = () =>
			{
				_IsFlying = false;
				_Transform.localRotation = Quaternion.LookRotation(Vector3.forward, TargetPos - _Transform.position);
				_Transform.DOScale(Match3Config.KiteDashToScale, duration);
			};
			return tweener;
		}

		/// <summary>
		/// Builds a spiral path. Each step turns the heading by angleStep degrees around Z,
		/// starting at ±5°, and shrinks the step length. Once the heading is within |angleStep|+1°
		/// of the target, straight points are added toward it. If it never lines up, the result has
		/// maxPoint-1 points.
		/// </summary>
		public static List<Vector3> GetVectors(Vector3 from, Vector3 to, float vectorStep, float angleStep, int maxPoint = 50, eFlyKiteType flyKiteType = eFlyKiteType.Kite)
		{
			float sign = angleStep < 0f ? -5 : 5;

			from = GetFlyStartPos(from, flyKiteType);
			List<Vector3> vectors = new List<Vector3>(maxPoint) { from };

			// distFinish keeps the original step length, which is used as the spacing of the
			// straight tail.
			float angleFinish = Mathf.Abs(angleStep) + 1;
			float deltaVector = vectorStep / maxPoint;
			float distFinish = vectorStep;
			for (int i = 0; i < maxPoint - 2; i++)
			{
				float angle = (i == 0) ? sign : sign + i * angleStep;
				Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.up;
				Vector3 nextPos = vectors[i] + direction * vectorStep;

				Vector3 toDirection = (to - nextPos).normalized;
				float vectorAngle = Vector3.Angle(direction, toDirection);
				// Shrinks the step after it has been used, with a floor of 0.05. With vectorStep 1
				// and maxPoint 50, the steps are 1, 0.98, 0.96 and so on.
				vectorStep = Mathf.Max(0.05f, vectorStep - deltaVector);

				vectors.Add(nextPos);

				if (vectorAngle <= angleFinish)
				{
					float distToTarget = Vector3.Distance(to, nextPos);
					// Past one cell, one cell is taken off the remaining distance, so the tail
					// stops short of the target and the dash covers the rest.
					if (distToTarget > GameSingletonBase<LevelDisplayController>.Inst.CellSize)
					{
						distToTarget -= GameSingletonBase<LevelDisplayController>.Inst.CellSize;
					}

					if (distToTarget > distFinish)
					{
						// For example, 3.5 left with spacing 1 adds 3 points. Each new point
						// extends from the last one added.
						int count = Mathf.FloorToInt(distToTarget / distFinish);
						for (int j = 0; j < count; j++)
						{
							Vector3 nextPos1 = vectors[i + j + 1] + toDirection * distFinish;
							vectors.Add(nextPos1);
						}
					}

					break;
				}
			}

			return vectors;
		}

		private void LateUpdate()
		{
			if (_IsFlying)
			{
				var pos = _Transform.position;
				// The kite only turns when x or y has moved by at least 0.001, so a near-zero
				// movement vector never sets the rotation.
				if (!(Mathf.Abs(pos.x - _LastPosition.x) < 0.001f) || !(Mathf.Abs(pos.y - _LastPosition.y) < 0.001f))
				{
					_Transform.localRotation = Quaternion.LookRotation(Vector3.forward, pos - _LastPosition);
					_LastPosition = pos;
				}
			}

			if (_KiteShadow != null && _FlyTweener != null)
			{
				// Maps the path tween onto a range of 0 to 2. The first half moves the shadow from
				// the start offset to FlyKiteShadowOffset, and the second half shrinks that offset
				// toward zero. At 75% of the tween, time is 1.5, giving half the offset.
				float time = _FlyTweener.position / _FlyTweener.duration * 2;
				if (time < 1f)
				{
					_KiteShadow.position = transform.position + Vector3.Lerp(Match3Config.FlyKiteShadowStartOffset, Match3Config.FlyKiteShadowOffset, time);
				}
				else if (time < 2f)
				{
					_KiteShadow.position = transform.position + Match3Config.FlyKiteShadowOffset * (2 - time);
				}
			}
		}
	}
}
