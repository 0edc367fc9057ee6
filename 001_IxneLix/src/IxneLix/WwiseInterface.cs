/*
 * The client's entry to the Wwise sound engine: posts sound events by id or by name, keeps one
 * background music playing, and stops all sound unless a caller has asked to keep it once.
 */
using UnityEngine;

namespace IxneLix
{
    public static class WwiseInterface
    {
        /// <summary>
        /// Set to false to keep the sound playing through the next StopAllSound, which then sets it
        /// back to true.
        /// </summary>
        public static bool ShouldStopSound = true;

        private static uint _currentBgm;

        public static uint PostEvent(uint eventId)
        {
            return AkSoundEngine.PostEvent(eventId, null);
        }

        /// <summary>
        /// Posts the event on the object that makes the sound.
        /// </summary>
        public static uint PostEvent(uint eventId, GameObject soundObject)
        {
            return AkSoundEngine.PostEvent(eventId, soundObject);
        }

        /// <summary>
        /// An empty name (a record with no sound) posts nothing.
        /// </summary>
        public static uint PostEventByName(string eventName)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return AkSoundEngine.AK_INVALID_PLAYING_ID;
            }
            return AkSoundEngine.PostEvent(eventName, null);
        }

        /// <summary>
        /// Does nothing while the same music is already playing.
        /// </summary>
        public static void PlayBgm(uint bgmEventId)
        {
            if (_currentBgm == bgmEventId)
            {
                return;
            }
            _currentBgm = bgmEventId;
            PostEvent(bgmEventId);
        }

        public static void StopAllSound()
        {
            if (!ShouldStopSound)
            {
                ShouldStopSound = true;
                return;
            }
            AkSoundEngine.StopAll();
            _currentBgm = 0;
        }
    }
}
