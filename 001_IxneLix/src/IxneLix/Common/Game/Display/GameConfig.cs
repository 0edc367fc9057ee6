/*
 * Holds animation assets assigned in the Inspector for the board display and publishes them
 * through the static Instance, which Awake sets and OnDestroy clears. Awake also builds
 * AnimationDicts, one name-to-clip lookup. It merges drop-end clips keyed by their clip names with
 * reshuffle and gravity clips keyed by a prefix plus the integer value of their side.
 * GetReshuffleAnimName and GetGravityAnimName build those same keys, so a caller such as the
 * gravity tip animation can ask for a clip by side.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    [System.Serializable]
    public class SwapAnimations
    {
        public AnimationClip LeftToRightAnimation;
        public AnimationClip RightToLeftAnimation;
        public AnimationClip TopToBottomAnimation;
        public AnimationClip BottomToTopAnimation;
    }

    public class GameConfig : MonoBehaviour
    {
        public static GameConfig Instance { get; private set; }

        [Header("飞机")]
        public AnimationCurve KiteFlyCurve;
        [Header("重置动画")]
        public List<ReshuffleAnimation> ReshuffleAnimations;
        [Header("掉落结束动画")]
        public List<AnimationClip> DropEndAnimations;
        [System.NonSerialized]
        public Dictionary<string, AnimationClip> AnimationDicts;
        [Header("特技触发震动动画")]
        public Animation ShakeAnimation;
        [Header("重力动画")]
        public List<GravityAnimation> GravityAnimations;

        [Header("彩球彩球交换动画")]
        public SwapAnimations RainbowRainbowSwapAnimations;

        void Awake()
        {
            Instance = this;
            InitializeAnimationDicts();
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void InitializeAnimationDicts()
        {
            AnimationDicts = new Dictionary<string, AnimationClip>();

            for (int i = 0; i < DropEndAnimations.Count; i++)
            {
                string name = DropEndAnimations[i].name;
                // Dictionary.Add throws on a repeated key, so two drop-end clips with the same
                // name, or two reshuffle or two gravity entries with the same Side, abort the rest
                // of the build.
                AnimationDicts.Add(name, DropEndAnimations[i]);
            }

            for (int i = 0; i < ReshuffleAnimations.Count; i++)
            {
                string shuffleName = GetReshuffleAnimName(ReshuffleAnimations[i].Side);
                AnimationDicts.Add(shuffleName, ReshuffleAnimations[i].Animation);
            }

            for (int i = 0; i < GravityAnimations.Count; i++)
            {
                string gravityName = GetGravityAnimName(GravityAnimations[i].Side);
                AnimationDicts.Add(gravityName, GravityAnimations[i].Animation);
            }
        }

        public string GetReshuffleAnimName(ESide side)
        {
            // A side whose integer value is 2 yields "reshuffle_2"; the prefix keeps these keys
            // apart from the gravity key for the same side.
            return "reshuffle_" + (int)side;
        }

        public string GetGravityAnimName(ESide side)
        {
            return "gravity_" + (int)side;
        }
    }
}
