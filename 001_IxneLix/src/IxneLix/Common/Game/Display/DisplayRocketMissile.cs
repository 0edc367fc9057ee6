/*
 * Shows a RocketMissile's particle moving across the board by following the missile's events.
 * Initialize turns the missile's side into a one-cell step vector and a particle rotation, then
 * subscribes to the three move events. Each step event moves the display one cell, and each of the
 * two end events queues a final move and then recycles the particle. OnRecycle unsubscribes the
 * events, so nothing drives this object after recycling.
 */
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayRocketMissile : DisplayObject
    {
        private ParticleInstance _Particle;
        private RocketMissile _MissileOwner;
        private Vector3 _PosUnit;
        private Transform _TranMissile;
        private MissileObject _MissileObject;
		
        public DisplayRocketMissile()
        {
        }
		
        public void Initialize(ParticleInstance particle, RocketMissile missileOwner)
        {
            _Particle = particle;
            _MissileOwner = missileOwner;
            // Side_Right keeps the particle's own rotation; the other sides turn it by 90, 180 or
            // 270 degrees about z. Any other side leaves _PosUnit as the zero vector, so the moves
            // go nowhere.
            switch (_MissileOwner.Side)
            {
                case IxneLix.Common.Config.ESide.Side_Right:
                    _PosUnit = new Vector3(GameSingletonBase<LevelDisplayController>.Inst.CellSize, 0f, 0f);
                    break;
                case IxneLix.Common.Config.ESide.Side_Top:
                    _PosUnit = new Vector3(0f, GameSingletonBase<LevelDisplayController>.Inst.CellSize, 0f);
                    _Particle.SetRotation(Quaternion.Euler(0, 0, 90));
                    break;
                case IxneLix.Common.Config.ESide.Side_Left:
                    _PosUnit = new Vector3(-GameSingletonBase<LevelDisplayController>.Inst.CellSize, 0f, 0f);
                    _Particle.SetRotation(Quaternion.Euler(0, 0, 180));
                    break;
                case IxneLix.Common.Config.ESide.Side_Bottom:
                    _PosUnit = new Vector3(0f, -GameSingletonBase<LevelDisplayController>.Inst.CellSize, 0f);
                    _Particle.SetRotation(Quaternion.Euler(0, 0, 270));
                    break;
            }
            _MissileOwner.OnMoveToNext += OnMoveToNext;
            _MissileOwner.OnMoveToBlockEnd += OnMoveToBlockEnd;
            _MissileOwner.OnMoveToEnd += OnMoveToEnd;
        }
        public override void OnStart()
        {
        }

        /// <summary>
        /// immediately chooses between the plain AddCache call and the form with extra arguments.
        /// Either way, the subscriptions made in Initialize are dropped first.
        /// </summary>
        private void OnRecycle(bool immediately)
        {
            _MissileOwner.OnMoveToNext -= OnMoveToNext;
            _MissileOwner.OnMoveToBlockEnd -= OnMoveToBlockEnd;
            _MissileOwner.OnMoveToEnd -= OnMoveToEnd;
            if (immediately)
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_Particle);
            else
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_Particle, 10f, true);
        }
        private void OnMoveToNext()
        {
            // Moves one cell from the current position over MoveFrame frames, calling
            // MoveController directly rather than going through the action queue.
            MoveController.MoveTo(_MissileOwner.MoveFrame, MoveController.Transform.position + _PosUnit);
        }
        /// <summary>
        /// The last step is queued first. After it, the hit effect is shown at pos, rotated to
        /// match this object, and the particle is recycled at once.
        /// </summary>
        private void OnMoveToBlockEnd(Position pos)
        {
            DisplayObjectActionQueue actionQueue = AccquireActionQueue(true, false);
            actionQueue.PushMove(_MissileOwner.MoveFrame, MoveController.Transform.position + _PosUnit);
            actionQueue.PushAction(() =>
            {
                ParticleInstance particleInstance = LevelDisplayController.ShowEffect("vfx_cookhit_1", GameSingletonBase<LevelDisplayController>.Inst.GetPos(pos), 2f);
                particleInstance.SetRotation(transform.rotation);
                OnRecycle(true);
            });
        }
        private void OnMoveToEnd()
        {
            DisplayObjectActionQueue actionQueue = AccquireActionQueue(true, false);
            // Ten cells over ten times MoveFrame keeps the same per-cell speed as OnMoveToNext.
            // The particle is then recycled with the delayed AddCache form instead of the
            // immediate one.
            actionQueue.PushMove(_MissileOwner.MoveFrame * 10, MoveController.Transform.position + _PosUnit * 10);
            actionQueue.PushAction(() =>
            {
                OnRecycle(false);
            });
        }
    }
}
