/*
 * Display for a ChipSuperHairBall. Initialize subscribes to its dizzy, recover and move events,
 * and OnRecycle unsubscribes. Dizzy loops the "yun" animation and attaches a stun particle;
 * recover returns to idle and sends the particle back to the cache. Moves lift the sorting layer,
 * follow a Bezier path to the target cell, then restore the layer.
 */
using DG.Tweening;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplaySuperHairBall : DisplayBlock
	{
		private ParticleInstance _DizzyEffect;		// 晕过去的时候的特效

		public override void Initialize(ICellChip chip)
		{
			base.Initialize(chip);
			// ChipOwner must be a ChipSuperHairBall here, since its events are subscribed
			// directly.
			ChipSuperHairBall sb = ChipOwner as ChipSuperHairBall;
			sb.OnDizzy += OnDizzy;
			sb.OnRecover += OnRecover;
			sb.OnMove += OnMove;
		}

		public override void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect)
		{
			RemoveDizzyEffect();
			base.OnDestroyed(immediately, destroyType, collect);
		}

		public override void OnRecycle()
		{
			RemoveDizzyEffect();
			if (null != ChipOwner)
			{
				ChipSuperHairBall sb = ChipOwner as ChipSuperHairBall;
				sb.OnDizzy -= OnDizzy;
				sb.OnRecover -= OnRecover;
				sb.OnMove -= OnMove;
			}
			base.OnRecycle();
		}

		public override void PlayIdleAnim ()
		{
            // While dizzy, idle requests keep the "yun" loop instead of the normal idle.
            if (ChipOwner != null && (ChipOwner as ChipSuperHairBall).IsDizzy)
            {
                AnimController.DoAnim("yun", true);
            }
			else
			{
				base.PlayIdleAnim();
			}
		}

		private void ShowDizzyEffect()
		{
			// Guard so repeated dizzy events never attach a second particle.
			if (null == _DizzyEffect)
			{
				_DizzyEffect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance("vfx_rabbit_stun", EParticleType.Other, GameSingletonBase<Spawner>.Inst.Layer_ChessBoard);
				_DizzyEffect.SetParent(MoveController.Transform);
				_DizzyEffect.SetLocalPositon(Vector3.zero);
				_DizzyEffect.SetScale(Vector3.one);
				_DizzyEffect.SetRotation(Quaternion.identity);
			}
		}

		private void RemoveDizzyEffect()
		{
			if (null != _DizzyEffect)
			{
				// Returns the particle to the manager's cache and clears the field, so the next
				// dizzy event fetches a new one.
				MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_DizzyEffect);
				_DizzyEffect = null;
			}
		}

        private void OnMove(ICell fromCell, ICell toCell, int animFrame)
        {
            // Raises sorting by 10000 during the flight. The queued action afterwards restores it
            // to Layer.
            SetLayer(10000);

            // Claims movement, so existing move-claiming queues are destroyed first. The layer
            // reset runs after the Bezier move.
            DisplayObjectActionQueue queue = AccquireActionQueue(true, false);
            queue.PushBeizerMove(animFrame, GameSingletonBase<LevelDisplayController>.Inst.GetPos(toCell));
            queue.PushAction(() =>
            {
                SetLayer(Layer);
            });
        }

		private void OnDizzy()
		{
			AnimController.DoAnim("yun", true);
			ShowDizzyEffect();
		}

		private void OnRecover()
		{
			PlayIdleAnim ();
			RemoveDizzyEffect();
		}
	}
}
