/*
 * Flies a collected goal piece from its current local position to a target point in UI space, as a
 * pooled Spine model, as a trail particle, or as this object itself. Play picks the branch from
 * ChipId: a nonzero id loads a model or particle and moves in a straight eased line, while zero
 * follows a Bezier-derived path. For a Spine model, load callbacks set the skin, sorting layer and
 * mask override. The first event of the model's flystart animation then starts the move and a fly
 * animation stretched to the move time. The static LastLayer and
 * FSMManager.Inst.GoalCollectFlyCount are shared by all instances: Play raises the count, the
 * tween's completion lowers it, and a zero count restarts layering. The release methods restore
 * the pooled objects' state before handing them back to their caches.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using IxneLix.Common;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using Spine.Unity;
using Spine.Unity.Modules;
using Spine;
using Animation = Spine.Animation;
using Position = IxneLix.Common.Game.Position;

namespace IxneLix.UI
{
    public class UICollectGoalAnimation : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances: GetLastLayer hands out -9999, -9998 and so on during a run of
        /// overlapping flights, so each later flight sorts above the earlier ones.
        /// </summary>
        private static int LastLayer = -10000;

        #region private fields

        /// <summary>
        /// Seconds for the one-cell gravity slide that collection chips make while flystart plays.
        /// </summary>
        public float DropDownDuration = 0.2f;
        private Tween _Tween;
        private Vector3[] _Vectors;

        private SpineInstance _Spine;
        private bool _NeedStartDropDown;
        private Vector3 _ShadowLocalPosition;
        private SkeletonPartsRenderer _Shadow;
        private string _SkinName;
        ParticleInstance _Particle;

        /// <summary>
        /// Original sortingOrder of each renderer under the current model, captured on the first
        /// SetLayer call so offsets never add up and SetLayer(0) restores them; cleared when the
        /// model is released.
        /// </summary>
        private Dictionary<Renderer, int> _InitialLayers;

        #endregion

        #region public fields

        /// <summary>
        /// Speed, PosUnit and BaseDuration set the flight time in GetDuration; EaseCurve shapes
        /// only the straight move used when ChipId is nonzero.
        /// </summary>
        public float Speed;
        public AnimationCurve EaseCurve;
        public float PosUnit;
        public float BaseDuration;

        /// <summary>
        /// Target local position; InitSpine shifts it by the model's display offset, so set it
        /// before Play and expect it to change.
        /// </summary>
        [NonSerialized] public Vector3 EndPos;
        /// <summary>
        /// Start delay, applied only to the straight move used when ChipId is nonzero.
        /// </summary>
        [NonSerialized] public float Delay;
        [NonSerialized] public System.Action CompleteCallback;
        [NonSerialized] public uint ChipId = 0;
        [NonSerialized] public int CellPosX = 0;
        [NonSerialized] public int CellPosY = 0;

        #endregion

        #region private methods

        /// <summary>
        /// Offsets each renderer's sorting order from its captured original, so a renderer at 5
        /// given layer -9999 gets -9994. Does nothing if no model is loaded or the model has no
        /// renderers.
        /// </summary>
        public void SetLayer(int layer)
        {
            if (_Spine == null)
            {
                return;
            }

            if (_InitialLayers == null)
            {
                var renderers = _Spine.GetComponentsInChildren<Renderer>();
                if (renderers != null && renderers.Length > 0)
                {
                    _InitialLayers = new Dictionary<Renderer, int>();
                    for (var i = 0; i < renderers.Length; i++)
                    {
                        _InitialLayers.Add(renderers[i], renderers[i].sortingOrder);
                    }
                }
            }

            if (_InitialLayers == null)
            {
                return;
            }

            foreach (var pair in _InitialLayers)
            {
                // Renderers destroyed since capture compare equal to null in Unity and are
                // skipped.
                if (pair.Key != null)
                {
                    pair.Key.sortingOrder = pair.Value + layer;
                }
            }
        }

        /// <summary>
        /// Sets _IgnoreMask to 10000 on every renderer of the model through a property block,
        /// leaving the shared materials unchanged; passing false sets a null block, which clears
        /// the override.
        /// </summary>
        public void SetIgnoreMask(bool ignoreMask)
        {
            MaterialPropertyBlock block = null;
            if (ignoreMask)
            {
                block = new MaterialPropertyBlock();
                block.SetFloat("_IgnoreMask", 10000);
            }

            var renderers = _Spine.GetComponentsInChildren<Renderer>();
            for (var i = 0; i < renderers.Length; i++)
            {
                renderers[i].SetPropertyBlock(block);
            }
        }

        /// <summary>
        /// Restarts the counter when no goal flight is active, then returns the next value.
        /// InitSpine runs before Play raises the count, so the first flight of a run gets -9999.
        /// </summary>
        private int GetLastLayer()
        {
            if (FSMManager.Inst.GoalCollectFlyCount == 0)
            {
                LastLayer = -10000;
            }
            LastLayer++;
            return LastLayer;
        }

        private void InitSpine()
        {
            ReleaseSpine();
            PBChip chipData = PBChipsManager.GetInstance().GetChipData(ChipId);
            // Collection chips also slide one cell along gravity while flystart plays.
            _NeedStartDropDown = chipData.chip_type == EChipType.CT_Collection;
            string modelName = chipData.grade_resource[0];
            // Color chips take their model from chip id 1's resource.
            if (chipData.chip_type == EChipType.CT_Color)
            {
                modelName = PBChipsManager.GetInstance().GetChipData(1U).grade_resource[0];
            }
            var spineInstance = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(modelName, ESpineType.Other, LayerMask.NameToLayer("UI"));
            _Spine = spineInstance;
            _SkinName = string.Empty;
            // The model's goal skin is used if it exists, else the chip's own skin field, else the
            // helper's grade-0 skin name; if no skin is found, the model keeps its current skin.
            spineInstance.AddLoadedCallBack((s =>
            {
                var skin = _Spine.AnimaData.FindSkin("goal");
                if (skin == null)
                {
                    if (!string.IsNullOrEmpty(chipData.skin))
                    {
                        skin = _Spine.AnimaData.FindSkin(chipData.skin);
                    }
                    else
                    {
                        var skinName = DisplayBlockHelper.GetSkinName(chipData, 0);
                        if (!string.IsNullOrEmpty(skinName))
                        {
                            skin = _Spine.AnimaData.FindSkin(skinName);
                        }
                    }
                }
                else
                {
                    // Remembers the pooled model's current skin so ReleaseSpine can put it back
                    // after the goal skin is applied.
                    _SkinName = _Spine.GetCurrentSkinName();
                }
                if (skin != null)
                {
                    _Spine.SpineAnimation.skeleton.SetSkin(skin);
                    _Spine.Stop();
                }
            }));
            // The layer is taken now rather than inside the callback, so the sort order follows
            // the order of Play calls, not the order in which models finish loading.
            int layer = GetLastLayer();
            spineInstance.AddLoadedCallBack((s =>
            {
                SetLayer(layer);
                SetIgnoreMask(true);
                // The first separated parts renderer is treated as the shadow and pulled to the
                // model origin; its offset is kept so release can restore it.
                var renderSeparator = s.GetComponentInChildren<SkeletonRenderSeparator>();
                if (renderSeparator != null && renderSeparator.partsRenderers.Count > 0)
                {
                    _Shadow = renderSeparator.partsRenderers[0];
                    _ShadowLocalPosition = _Shadow.transform.localPosition;
                    _Shadow.transform.localPosition = Vector3.zero;
                }
            }));
            spineInstance.SetParent(transform);
            spineInstance.SetLocalPostion((DisplayBlockHelper.GetNewPosition(chipData, Vector3.zero)));
            spineInstance.SetScale(Vector3.one);
            spineInstance.SetRotation(Quaternion.identity);
            // The model sits at the chip's display offset inside this object, so the end point is
            // moved back by that offset, scaled by this object's x scale, to land the model itself
            // on the target.
            EndPos -= DisplayBlockHelper.GetNewPosition(chipData, Vector3.zero) * this.transform.localScale.x;
        }

        /// <summary>
        /// Undoes everything InitSpine and its callbacks changed, then returns the model to the
        /// Spine cache. SetLayer and SetIgnoreMask read _Spine, so they must run before it is
        /// cleared, and _InitialLayers is dropped so the next model captures its own orders.
        /// </summary>
        private void ReleaseSpine()
        {
            if (_Spine != null)
            {
                var arr = _Spine.GetComponentsInChildren<SpineAnimationParticle>();
                for (int i = 0; i < arr.Length; i++)
                {
                    arr[i].OnRecycle();
                }
                SetLayer(0);
                SetIgnoreMask(false);
                if (!string.IsNullOrEmpty(_SkinName))
                {
                    _Spine.SetSkin(_SkinName);
                    _Spine.Stop();
                }
                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(_Spine);
                _Spine = null;
                _InitialLayers = null;
            }
            if (_Shadow != null)
            {
                _Shadow.transform.localPosition = _ShadowLocalPosition;
                _Shadow = null;
                _ShadowLocalPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Fox chips fly as a trail particle instead of a model; the return value tells Play which
        /// branch to take.
        /// </summary>
        private bool InitParticle()
        {
            var data = PBChipsManager.GetInstance().GetChipData(ChipId);
            if (data != null && data.chip_type == EChipType.CT_Fox)
            {
                _Particle = MonoBehaviourSingle<ParticleManager>.instance.GetParticleInstance("vfx_mailbox_trail", EParticleType.Other, LayerMask.NameToLayer("UI"));
                _Particle.SetParent(this.transform);
                _Particle.SetLocalPositon(Vector3.zero);
                _Particle.SetScale(Vector3.one);
                _Particle.SetRotation(Quaternion.identity);
                return true;
            }
            return false;
        }
        private void ReleaseParticle()
        {
            if (_Particle != null)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(_Particle);
                _Particle = null;
            }
        }
        /// <summary>
        /// Kill(false) stops the tween without running onComplete, so the release happens here
        /// instead.
        /// </summary>
        void OnDestroy()
        {
            if (_Tween != null)
            {
                _Tween.Kill(false);
                _Tween = null;
            }
            ReleaseSpine();
            ReleaseParticle();
        }

        /// <summary>
        /// A chip flight uses a straight two-point path; otherwise the path is a quadratic Bezier
        /// whose control point sits 0.3 of the distance off the midpoint, perpendicular to the
        /// line. From (0,0) to (10,0), AB is (-10,0), which rotated by 90 degrees normalizes to
        /// (0,-1), so the control point is (5,-3).
        /// </summary>
        private Vector3[] GetVectors()
        {
            var start = this.transform.localPosition;
            if (ChipId > 0)
            {
                return new Vector3[] { start, EndPos };
            }
            var AB = start - EndPos;
            var ACDirection = (Quaternion.Euler(0, 0, 90) * AB).normalized;
            var c = Vector3.Lerp(start, EndPos, 0.5f) + ACDirection * AB.magnitude * 0.3f;
            return BezierUtils.GetBeizerList(start, c, EndPos, 20);
        }

        /// <summary>
        /// Path length in PosUnit-scaled units divided by Speed, plus a fixed base: one segment of
        /// 10 with PosUnit 1, Speed 20 and BaseDuration 0.3 takes 0.8 s. A path of fewer than two
        /// points gives just BaseDuration.
        /// </summary>
        private float GetDuration(Vector3[] vectors)
        {
            float distance = 0;
            for (int i = 0; i < vectors.Length - 1; i++)
            {
                distance += Vector3.Distance(vectors[i] * PosUnit, vectors[i + 1] * PosUnit);
            }
            return distance / Speed + BaseDuration;
        }
        /// <summary>
        /// Starts the move tween and returns its duration, so the caller can stretch the fly
        /// animation to match.
        /// </summary>
        private float PlayMoveAnim()
        {
            float time = GetDuration(_Vectors);
            if (ChipId > 0)
            {
                _Tween = transform.DOLocalMove(EndPos, time);
                _Tween.SetEase(EaseCurve);
                _Tween.SetDelay(Delay);
            }
            else
            {
                // Zero-id flights follow the sampled points as a Catmull-Rom path and are tilted
                // 10 degrees; Delay and EaseCurve are not applied here.
                _Tween = transform.DOLocalPath(_Vectors, time, PathType.CatmullRom, PathMode.TopDown2D, 10);
                this.transform.localRotation = Quaternion.Euler(0, 0, 10);
            }
            _Tween.onComplete = () =>
            {
                ReleaseSpine();
                ReleaseParticle();
                if (CompleteCallback != null)
                    CompleteCallback();
                _Tween = null;
                // Only nonzero-id flights were counted in Play, so only they decrement the count.
                if (ChipId > 0)
                {
                    FSMManager.Inst.GoalCollectFlyCount--;
                }
            };
            return time;
        }

        /// <summary>
        /// Calls cb at the first Spine event of flystart, or at once if the model has no flystart
        /// animation; the handler clears both callbacks so cb runs only once.
        /// </summary>
        private void PlayFlyStartAnim(System.Action cb)
        {
            var anim = _Spine.GetAnimationByName("flystart");
            if (anim == null)
            {
                cb();
            }
            else
            {
                _Spine.SetEventCallback((trackEntry, e) =>
                {
                    _Spine.SetEventCallback(null);
                    _Spine.SetCompleteCallBack(null);
                    cb();
                });
                _Spine.Play("flystart", false);
            }
            // Runs alongside flystart and does not wait for cb: a collection chip slides to the
            // next cell along its cell's gravity, if there is one.
            if (_NeedStartDropDown)
            {
                var cell = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.GetCell(new Position(CellPosX, CellPosY), true);
                Position nextPos;
                if (GravityHelper.GetStraightFlowNext(cell.Pos, cell.Gravity, out nextPos))
                {
                    var nextPosition = GameSingletonBase<LevelDisplayController>.Inst.GetUIPos(nextPos);
                    transform.DOLocalMove(nextPosition, DropDownDuration);
                }
            }
        }
        /// <summary>
        /// Plays fly once, scaled to last the whole move: a 0.5 s fly over a 1 s move gets
        /// TimeScale 0.5. The 1 s mix smooths the switch from flystart.
        /// </summary>
        private void PlayFlyAnim(float duration)
        {
            var anim = _Spine.GetAnimationByName("fly");

            if (anim != null)
            {
                _Spine.AnimaState.Data.SetMix("flystart", "fly", 1f);
                var trackEntry = _Spine.AnimaState.SetAnimation(0, anim, false);
                trackEntry.TimeScale = anim.Duration / duration;
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Entry point; set ChipId, EndPos, Delay and CompleteCallback before calling it.
        /// </summary>
        public void Play()
        {
            _Vectors = GetVectors();
            // Stops any tween still running on this transform, such as an earlier flight or
            // drop-down.
            transform.DOKill();
            if (ChipId > 0)
            {
                if (InitParticle())
                {
                    PlayMoveAnim();
                }
                else
                {
                    InitSpine();
                    // InitSpine shifted EndPos, so the path, and with it the duration, is rebuilt.
                    _Vectors = GetVectors();
                    // The move waits for the model to load and for flystart's event, so Delay
                    // counts from that point.
                    _Spine.AddLoadedCallBack((s) =>
                    {
                        PlayFlyStartAnim(() =>
                        {
                            float time = PlayMoveAnim();
                            PlayFlyAnim(time);
                        });
                    });
                }
                // Counted as soon as the flight starts, including while the model loads; the move
                // tween's completion undoes this.
                FSMManager.Inst.GoalCollectFlyCount++;
            }
            else
            {
                // No model is loaded here; if this object has a SkeletonGraphic, it plays fly on
                // track 1, stretched to the move time.
                float time = PlayMoveAnim();
                var ske = this.transform.GetComponent<SkeletonGraphic>();
                if (ske != null)
                {
                    var anim = ske.SkeletonData.FindAnimation("fly");
                    if (anim != null)
                    {
                        var trackEntry = ske.AnimationState.SetAnimation(1, anim, false);
                        trackEntry.TimeScale = anim.Duration / time;
                    }
                }
            }
        }
        #endregion
    }
}
