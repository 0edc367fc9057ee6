/*
 * View for colour chips, which run their swap tip on the spine object's direct child transforms
 * and have no idle loop. Destruction either removes the view at once or, on one action queue,
 * plays disappear, spawns a per-chip-id effect at the captured position, then removes the view.
 */
using IxneLix.Common.Config;
using System;
using UnityEngine;
using Obj = System.Object;
using IxneLix.Common.Utility;
using IxneLix.Common.Game;
using DG.Tweening;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChipColor : DisplayChip {
        private Transform[] _Transforms;

        /// <summary>
        /// Built once from the spine object's direct children and cached. It stays null until
        /// SpineObj exists, and children added later are not picked up.
        /// </summary>
        public Transform[] Transforms {
            get {
                if (_Transforms == null && m_spine.SpineObj != null) {
                    _Transforms = new Transform[m_spine.SpineObj.transform.childCount];
                    for(int i = 0; i < _Transforms.Length; i++) {
                        _Transforms[i] = m_spine.SpineObj.transform.GetChild(i);
                    }
                }
                return _Transforms;
            }
        }

        public override void OnStart() {
            base.OnStart();
        }

        public override void OnSpawn() {
            var actionQueue = AccquireActionQueue(false, true);
            actionQueue.RunAnim(string.Empty, false);
        }

        public override void OnDestroyed(bool immediately,eCellDestroyType destroyType, bool collect) {
            // Immediate destruction, and collection other than by kite fly, remove the view
            // without the disappear animation.
            if (immediately) {
                GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
            }
            else if (collect && destroyType != eCellDestroyType.DestroyByKiteFly) {
                GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
            }
            else {
                var actionQueue = AccquireActionQueue(false, true);
                var pos = transform.position;
                // The effect spawns in the animation's callback only when Match3Config has an
                // entry for this chip id. The view is removed by the action pushed after the
                // animation.
                actionQueue.RunAnim("disappear", false, delegate (string name) {
                    uint chipId = ChipOwner.ChipId;
                    if (Match3Config.DestroyChipDefaultEffect.TryGetValue(chipId, out var effectMsg)) {
                        var effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(effectMsg, EParticleType.ChipDestroy, LayerMask.NameToLayer("ChessBoard"));
                        effect.SetParent(GameSingletonBase<Spawner>.Inst.Root);
                        effect.SetPostion(pos);
                        effect.SetRotation(Quaternion.identity);
                        MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 2f, false);
                    }
                });
                actionQueue.PushAction(delegate () {
                    GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(this);
                });
            }
        }
        
        /// <summary>
        /// This is empty, so colour chips have no idle loop, including after PlayFireAnim.
        /// </summary>
        public override void PlayIdleAnim() {
            
        }

        public override void PlayRotateSwapTipAnim() {
            if(Transforms == null) {
                return;
            }
            for(int i = 0; i < Transforms.Length; i++) {
                PlayRotateSwapTipAnim(Transforms[i]);
            }
        }

        /// <summary>
        /// Resets each child's local rotation to identity.
        /// </summary>
        public override void StopSwapTipAnim() {
            if (Transforms == null) {
                return;
            }
            for (int i = 0; i < Transforms.Length; i++) {
                Transforms[i].localRotation = Quaternion.identity;
            }
        }
    }
}
