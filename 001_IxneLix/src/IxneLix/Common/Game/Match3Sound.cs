/*
 * Maps game moments such as swaps, combos, bonus triggers, chip landings, and winning or failing a
 * level to Wwise sound events, posting each through WwiseInterface. Members are static and keep no
 * state apart from the combo table. Kite start and hit post their sound on a given GameObject, the
 * other calls post without one, and chip destruction uses an event name stored on the chip's own
 * data.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public static class Match3Sound
    {
        /// <summary>
        /// isSuccess picks between the swap sound and the swap-back sound.
        /// </summary>
        public static void PlaySwap(bool isSuccess)
        {
            if (isSuccess)
            {
                WwiseInterface.PostEvent(AK.EVENTS.SE_CHANGE_DO);
            }
            else
            {
                WwiseInterface.PostEvent(AK.EVENTS.SE_CHANGE_UNDO);
            }
        }

        /// <summary>
        /// Index 0 holds the first combo sound; the array is public and mutable, and PlayCombo
        /// reads its length on each call, so changing the array changes where combo sounds stop
        /// rising.
        /// </summary>
        public static uint[] ComboEventIds = new uint[] {
                AK.EVENTS.SE_ELEMENT_COMBO1,AK.EVENTS.SE_ELEMENT_COMBO2,AK.EVENTS.SE_ELEMENT_COMBO3,AK.EVENTS.SE_ELEMENT_COMBO4,AK.EVENTS.SE_ELEMENT_COMBO5,AK.EVENTS.SE_ELEMENT_COMBO6,AK.EVENTS.SE_ELEMENT_COMBO7
            };
        /// <summary>
        /// 只用于棋盘上的消除.从1开始计数
        /// </summary>
        /// <param name="seq"></param>
        public static void PlayCombo(int seq)
        {
            // Clamps to the last entry when seq exceeds the table: with seven entries, seq 3 plays
            // index 2, seq 7 plays index 6, and seq 12 also plays index 6. seq below 1 gives a
            // negative index and throws IndexOutOfRangeException, so counting must start at 1.
            uint eventId = ComboEventIds[seq > ComboEventIds.Length ? ComboEventIds.Length - 1 : seq - 1];
            WwiseInterface.PostEvent(eventId);
        }
        public static void PlayDestroyColorChip()
        {
        }

        public static void PlayChipDropEnd()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_JEWEL_LANDING);
        }

        public static void PlaySelect()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SELECT);
        }

        public static void PlayMatchGenerateBonus()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_CREATED);
        }

        public static void PlayTriggerBomb()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_BOOM);
        }

        public static void PlayTriggerRocket()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_MISSILE);
        }

        /// <summary>
        /// Posting on the given GameObject ties the sound to that object, unlike the calls that
        /// pass none.
        /// </summary>
        public static void PlayKiteStart(GameObject go)
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_PLANE_START, go);
        }

        public static void PlayKiteFly(GameObject go)
        {
        }
        public static void PlayKiteHit(GameObject go)
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_PLANE_HIT, go);
        }

        public static void PlayRainbowStart()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_5_START);
        }

        public static void PlayRainbowEnd()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_5_DIE);
        }

        public static void PlayRainbowRainbow()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_55);
        }

        public static void PlayBombRocket()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_BOOM_MISSILE);
        }

        public static void PlayBombBomb()
        {
            WwiseInterface.PostEvent(AK.EVENTS.SE_SKILL_BOOM_BOOM);
        }

        public static void PlayReshuffle()
        {
        }

        public static void PlayGoalCompleted(bool isAllCompleted)
        {
        }

        public static void PlayGameFail()
        {
            WwiseInterface.PostEvent(AK.EVENTS.BGM_FAIL);
        }

        public static void PlayGameSuccess()
        {
            WwiseInterface.PostEvent(AK.EVENTS.BGM_SUCCESS);
        }

        /// <summary>
        /// Reuses the bonus-created sound instead of a sound of its own.
        /// </summary>
        public static void PlayStepFly()
        {
            PlayMatchGenerateBonus();
        }

        public static void PlayAwardGold(int gold)
        {
        }

        /// <summary>
        /// Nothing is posted when the chip data has no destroy event name; chipData itself must not
        /// be null, since its field is read first.
        /// </summary>
        public static void PlayDestroyChip(PBChip chipData)
        {
            if (!string.IsNullOrEmpty(chipData.destroy_event_id))
            {
                WwiseInterface.PostEventByName(chipData.destroy_event_id);
            }
        }
    }
}
