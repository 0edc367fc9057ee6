/*
 * Base view for a board chip. It binds to an ICellChip, copies the chip's skin and show layer, and
 * drives the chip's spine instance, tweens and animation queues. Most visual setters return at
 * once if the chip has been recycled; otherwise they defer their work through
 * m_spine.AddLoadedCallBack so it runs against the spine instance inside that callback. OnRecycle
 * clears tweens, masks, coroutines, layer and skeleton state before marking the chip recycled, and
 * after that those setters do nothing. The lifecycle and effect hooks are virtual and several are
 * empty here, so subclasses supply their behaviour.
 */
using DG.Tweening;
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using System;
using UnityEngine;
using UnityEngine.Rendering;
using Obj = System.Object;

namespace IxneLix.Common.Game.Display {
    public class DisplayChip : DisplayObject {
        
        public ICellChip ChipOwner { get; private set; }
        /// <summary>
        /// Spine wrapper for this chip. Nearly every visual change goes through its loaded
        /// callback, while OnRecycle, FadeIn and FadeOut touch its SpineAnimation directly after a
        /// null check.
        /// </summary>
        public SpineInstance m_spine;
        /// <summary>
        /// Set only at the end of OnRecycle. Once it is true, SetLayer, SetMaxLayer, SetSkin, the
        /// flips, show/hide, mask, alpha and the idle/fire animation calls return without doing
        /// anything.
        /// </summary>
        public bool IsRecycle { get; private set; } = false;
        public int Layer { get; private set; }
        public string Skin { get; protected set; }

        /// <summary>
        /// Must run before the hooks that read ChipOwner without a null check, such as OnDropEnd
        /// and the affect punches. Layer is show_layer cast to int.
        /// </summary>
        public virtual void Initialize(ICellChip chip) {
            ChipOwner = chip;
            Skin = ChipOwner.Data.skin;
            Layer = (int)ChipOwner.Data.show_layer;
        }

        public override void OnStart() {
            // The show layer is applied only when show_layer is positive and nothing has set
            // LastLayer yet, so an earlier SetLayer or SetMaxLayer call wins over the configured
            // layer.
            if (ChipOwner != null && ChipOwner.Data.show_layer > 0) {
                if (LastLayer == null) {
                    SetLayer(Layer);
                }
            }
        }

        public virtual void OnSpawn() {

        }

        public virtual void OnSpawnFromBirthPoint() {

        }

        public virtual void OnMinusGrade() {
            
        }

        public virtual void OnDestroyed(bool immediately, eCellDestroyType destroyType, bool collect) {

        }

        /// <summary>
        /// SetMask and SetIgnoreMask must run before IsRecycle is set, because they return early
        /// once it is true. The layer reset calls base.SetLayer, so it skips the spine callback and
        /// the LastLayer bookkeeping.
        /// </summary>
        public virtual void OnRecycle() {
            // Kills every DOTween tween targeted at this transform, including the fades (which use
            // SetTarget(transform)) and punch or rotate tweens started on it.
            DOTween.Kill(transform);
            AnimController.StopUnityAnim();
            SetMask(null);
            SetIgnoreMask(false);
            StopAllCoroutines();
            base.SetLayer(0);
            // Restores full alpha and an unflipped skeleton so a reused instance does not keep the
            // previous chip's look.
            if (m_spine.SpineAnimation != null) {
                m_spine.SpineAnimation.skeleton.A = 1;
                m_spine.SpineAnimation.skeleton.flipX = false;
                m_spine.SpineAnimation.skeleton.flipY = false;
            }
            IsRecycle = true;
        }

        public virtual void SetPosition(Vector3 pos) {
            MoveController.ImmediatelyMoveTo(pos);
        }

        /// <summary>
        /// Layer most recently requested through SetLayer or computed by SetMaxLayer. Null means no
        /// layer has been requested yet, and both OnStart and SetMaxLayer check for that.
        /// </summary>
        public int? LastLayer { get; private set; } = null;

        public override void SetLayer(int layer) {
            if (IsRecycle) {
                return;
            }
            // LastLayer is recorded immediately, even though base.SetLayer only runs inside the
            // loaded callback.
            LastLayer = layer;
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                base.SetLayer(layer);
            });
        }

        /// <summary>
        /// Places the chip so its highest initial layer lands on layer, by subtracting the largest
        /// value in initialLayers. For example, layer 10 with initial values 0, 2 and 3 stores and
        /// applies 7. With no initialLayers the offset is 0 and layer is used as is.
        /// </summary>
        public void SetMaxLayer(int layer) {
            if (IsRecycle) {
                return;
            }
            // Setting LastLayer to 0 here stops OnStart from later applying the configured show
            // layer over this one.
            if (LastLayer == null) {
                SetLayer(0);
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                int maxlayer = 0;
                if (initialLayers != null) {
                    foreach (var pair in initialLayers) {
                        if (pair.Value > maxlayer) {
                            maxlayer = pair.Value;
                        }
                    }
                }
                LastLayer = layer - maxlayer;
                base.SetLayer(LastLayer ?? 0);
            });
        }

        /// <summary>
        /// Offsets pos by half a cell toward the gravity side. With CellSize 1, Side_Top gives pos
        /// + (0, 0.5, 0). Any other value returns pos unchanged.
        /// </summary>
        public Vector3 GetPositionByGravity(Vector3 pos, ESide gravity) {
            switch (gravity) {
                case ESide.Side_Top: return pos + Vector3.up * GameSingletonBase<LevelDisplayController>.Inst.CellSize * 0.5f;
                case ESide.Side_Right: return pos + Vector3.right * GameSingletonBase<LevelDisplayController>.Inst.CellSize *0.5f;
                case ESide.Side_Bottom: return pos + Vector3.down * GameSingletonBase<LevelDisplayController>.Inst.CellSize * 0.5f;
                case ESide.Side_Left: return pos + Vector3.left * GameSingletonBase<LevelDisplayController>.Inst.CellSize * 0.5f;
                default: return pos;
            }
        }

        /// <summary>
        /// Z rotation per gravity side is Top 180, Right 90 and Left 270. Side_Bottom and any other
        /// value stay at 0.
        /// </summary>
        public Quaternion GetRotationByGravity(ESide gravity) {
            float z = 0;
            switch (gravity) {
                case ESide.Side_Top: z = 180f; break;
                case ESide.Side_Right: z = 90f; break;
                case ESide.Side_Left: z = 270f; break;
            }
            return Quaternion.Euler(0, 0, z);
        }

        public virtual void OnDropEnd() {
            // The direction comes from the step between the previous and current cell when there
            // is a previous cell, and otherwise from the current cell's gravity. Nothing plays if
            // Match3Config has no animation name for that direction.
            var direction = eDropEndDriection.None;
            if(ChipOwner.LastCell != null) {
                direction = PositionUtils.GetDropEndDriection(ChipOwner.LastCell, ChipOwner.Cell);
            }
            else {
                direction = PositionUtils.GetDropEndDriection(ChipOwner.Cell.Gravity);
            }
            if(Match3Config.DropEndAnimNames.TryGetValue(direction, out var animName)) {
                AnimController.DoUnityAnim(animName);
            }
        }

        public virtual void PlayIdleAnim() {
            if (IsRecycle) {
                return;
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance s) {
                var animName = DisplayChipExtends.GetIdleAnimName(this);
                if (!string.IsNullOrEmpty(animName)) {
                    AnimController.DoAnim(animName, true);
                }
            });
        }

        public virtual void PlayFireAnim() {
            if (IsRecycle) {
                return;
            }
            // The one-shot fire animation is queued with PlayIdleAnim after it, so the chip
            // returns to its looping idle when the animation ends. An empty name skips both.
            m_spine.AddLoadedCallBack(delegate (SpineInstance s) {
                var animName = DisplayChipExtends.GetFireAnimName(this);
                if (!string.IsNullOrEmpty(animName)) {
                    var queue = AccquireActionQueue(false, true);
                    queue.PushAnim(animName, false);
                    queue.PushAction(PlayIdleAnim);
                }
            });
        }

        /// <summary>
        /// Tilts -10 degrees at once, then tweens to +10 over 0.5 s, looping forever as a yoyo. The
        /// tween carries the id swapTip.
        /// </summary>
        protected void PlayRotateSwapTipAnim(Transform transform) {
            transform.Rotate(new Vector3(0f, 0f, -10));
            transform.DORotate(new Vector3(0, 0, 10), 0.5f, RotateMode.Fast).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetId("swapTip");
        }

        public virtual void PlayRotateSwapTipAnim() {
            PlayRotateSwapTipAnim(transform);
        }

        public virtual void StopSwapTipAnim() {

        }

        public virtual void OnBombAffect(Position bombPos) {
            // Unity's overloaded equality makes this == null true once the component is destroyed,
            // so calls arriving on a destroyed view exit here.
            if(this == null || ChipOwner.Destroyed) {
                return;
            }
            if(ChipOwner.Cell.State == eCellState.Filled) {
                // Snapping to the cell position first makes the punch start from the cell's
                // resting position rather than wherever the chip currently is.
                MoveController.ImmediatelyMoveTo(GameSingletonBase<LevelDisplayController>.Inst.GetPos(ChipOwner.Cell.Pos));
                // The punch points from the bomb's position toward the chip.
                var dir = transform.position - GameSingletonBase<LevelDisplayController>.Inst.GetPos(bombPos);
                dir.Normalize();
                transform.DOPunchPosition(dir* Match3Config.BombAffectDistance, Match3Config.BombAffectDuration, Match3Config.BombAffectVibrato);
            }
        }

        public virtual void OnRocketAffect(Position rocketPos) {
            if (this == null || ChipOwner.Destroyed) {
                return;
            }
            if (ChipOwner.Cell.State == eCellState.Filled) {
                MoveController.ImmediatelyMoveTo(GameSingletonBase<LevelDisplayController>.Inst.GetPos(ChipOwner.Cell.Pos));
                // Each axis gives +1, -1 or 0 by comparing grid coordinates with the rocket's, and
                // z is fixed at 1 before normalizing. A chip left of the rocket and in the same
                // row gets (1, 0, 1) normalized, about (0.71, 0, 0.71).
                var x = ChipOwner.Cell.Pos.X < rocketPos.X ? 1 : 
                    ChipOwner.Cell.Pos.X > rocketPos.X ? -1 : 0;
                var y = ChipOwner.Cell.Pos.Y < rocketPos.Y ? 1 :
                    ChipOwner.Cell.Pos.Y > rocketPos.Y ? -1 : 0;
                var dir = new Vector3(x, y, 1).normalized;
                transform.DOPunchPosition(dir * Match3Config.RocketAffectDistance, Match3Config.RocketAffectDuration, Match3Config.RocketAffectVibrato);
            }
        }

        public virtual void OnKiteAffect(Position kitePos) {
            if (this == null || ChipOwner.Destroyed) {
                return;
            }
            if (ChipOwner.Cell.State == eCellState.Filled) {
                MoveController.ImmediatelyMoveTo(GameSingletonBase<LevelDisplayController>.Inst.GetPos(ChipOwner.Cell.Pos));
                // As in OnBombAffect, the punch points from the kite's position toward the chip.
                var dir = transform.position - GameSingletonBase<LevelDisplayController>.Inst.GetPos(kitePos);
                dir.Normalize();
                transform.DOPunchPosition(dir* Match3Config.KiteAffectDistance, Match3Config.KiteAffectDuration, Match3Config.KiteAffectVibrato);
            }
        }

        public string LastSkin { get; private set; } = null;

        public void SetSkin(string name) {
            if (IsRecycle) {
                return;
            }
            // LastSkin records the request immediately. Calling SetToSetupPose after the skin
            // change resets bones and slots to the new skin's setup state.
            LastSkin = name;
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                spine.SetSkin(name);
                spine.SpineAnimation.Skeleton.SetToSetupPose();
            });
        }

        public void SetFlipX(bool flipX) {
            if (IsRecycle) {
                return;
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                spine.SpineAnimation.skeleton.flipX = flipX;
            });
        }

        public void SetFlipY(bool flipY) {
            if (IsRecycle) {
                return;
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                spine.SpineAnimation.skeleton.flipY = flipY;
            });
        }

        public void ShowChip() {
            if (IsRecycle) {
                return;
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                // ShowChip and HideChip toggle visibility by switching the spine instance's layer
                // between the chessboard layer and 0.
                spine.layer = GameSingletonBase<Spawner>.Inst.Layer_ChessBoard;
            });
        }

        public void HideChip() {
            if (IsRecycle) {
                return;
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                spine.layer = 0;
            });
        }

        public virtual void SetMask(ICell cell) {
            if (IsRecycle) {
                return;
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                // A null cell leaves pb null, and passing null to SetPropertyBlock clears the
                // renderer overrides. Otherwise _Mask holds the cell's rectangle as (minX, minY,
                // maxX, maxY); for example, a cell centre of (2, 3) with CellSize 1 gives (1.5,
                // 2.5, 2.5, 3.5).
                MaterialPropertyBlock pb = null;
                if (cell != null) {
                    var pos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);
                    var radius = GameSingletonBase<LevelDisplayController>.Inst.CellSize / 2f;
                    pb = new MaterialPropertyBlock();
                    pb.SetVector("_Mask", new Vector4(pos.x - radius, pos.y - radius, pos.x + radius, pos.y + radius));
                }
                // Every child renderer gets the same block, replacing any block set earlier by
                // SetIgnoreMask or SetMask.
                var renders = m_spine.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renders.Length; i++) {
                    renders[i].SetPropertyBlock(pb);
                }
            });
        }

        public void SetIgnoreMask(bool ignoreMask) {
            if (IsRecycle) {
                return;
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                MaterialPropertyBlock pb = null;
                // Passing false leaves pb null, which clears the renderers' property blocks.
                if (ignoreMask) {
                    pb = new MaterialPropertyBlock();
                    pb.SetFloat("_IgnoreMask", 10000);
                }
                var renders = m_spine.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renders.Length; i++) {
                    renders[i].SetPropertyBlock(pb);
                }
            });
        }

        public void SetAlpha(float a) {
            if (IsRecycle) {
                return;
            }
            m_spine.AddLoadedCallBack(delegate (SpineInstance spine) {
                _SetAlpha(a);
            });
        }

        /// <summary>
        /// Writes alpha directly with no recycle check. The fades use it as their DOTween setter.
        /// </summary>
        void _SetAlpha(float a) {
            m_spine.SpineAnimation.skeleton.A = a;
        }

        public virtual void FadeOut(float duration, System.Action cb = null) {
            // When SpineAnimation is null this does nothing and never calls cb. The getter always
            // reports 1, so alpha tweens from 1 to 0 over duration. DOTween.Kill(transform) in
            // OnRecycle stops the tween without raising onComplete.
            if (m_spine.SpineAnimation != null) {
                _SetAlpha(1f);
                var tweener = DOTween.To(() => 1, _SetAlpha, 0, duration).SetTarget(transform);
                if (cb != null) {
                    tweener.onComplete += () => { cb(); };
                }
            }
        }

        /// <summary>
        /// Mirrors FadeOut: alpha starts at 0 and tweens to 1.
        /// </summary>
        public virtual void FadeIn(float duration, System.Action cb = null) {
            if (m_spine.SpineAnimation != null) {
                _SetAlpha(0);
                var tweener = DOTween.To(() => 0, _SetAlpha, 1f, duration).SetTarget(transform);
                if (cb != null) {
                    tweener.onComplete += () => { cb(); };
                }
            }
        }
    }
}
