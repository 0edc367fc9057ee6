/*
 * A loading window that can close only after a fixed 1.5-second show period. Two static flags,
 * shared by every instance, record whether that period has passed and whether a close was asked
 * for early. TryClose closes the window at once if the period is over; otherwise it stores the
 * request, and the Show coroutine carries it out when the wait ends. OnClose clears both flags and
 * pushes event 20121.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using IxneLix.Common.ClientEvents;
using UnityEngine.UI;

namespace IxneLix.UI
{
    public class LoadingUI : UIBase
    {
        public PlayableDirector fadeOut;
        public PlayableDirector fadeIn;
        public static LoadingUI Insatnce;

        public GameObject ui;

        private static bool  _isLoaded;
        private static bool _waitClose;

        private const float FadeOutTime = 1.5f;

        public override void OnOpen()
        {
            base.OnOpen();
            // If a close was requested before this open, the window closes straight away instead
            // of running Show.
            if (!_waitClose)
            {
                StartCoroutine(Show());
            }
            else
            {
                CloseWindow();
            }
        }

        public override void OnClose()
        {
            base.OnClose();
            _isLoaded = false;
            _waitClose = false;

            ClientEventHelper.PushEvent(20121);
        }

        /// <summary>
        /// Can be called at any time: before Show has set _isLoaded, the close is only recorded and
        /// Show performs it after the wait.
        /// </summary>
        public static void TryClose()
        {
            if (_isLoaded)
            {
                UIManager.Instance.CloseUI(EUIIDs.LoadingUI);
            }
            else
            {
                _waitClose = true;
            }
        }

        private void FadeIn()
        {
            fadeIn.Play();
        }

        private void FadeOut()
        {
            Image img = ui.GetComponent<Image>();
            img.CrossFadeAlpha(0.6f, FadeOutTime, true);
            Image[] imgs = transform.Find("RightBottom/Loading").GetComponentsInChildren<Image>();
            foreach (var _img in imgs)
            {
                _img.CrossFadeAlpha(0, FadeOutTime, true);
            }
        }

        private void Reset()
        {
            Image img = ui.GetComponent<Image>();
            Image[] imgs = transform.Find("RightBottom/Loading").GetComponentsInChildren<Image>();
            foreach (var _img in imgs)
            {
                _img.color = new Color(1, 1, 1, 1);
            }
        }

        private IEnumerator Show()
        {
            // Both flags are cleared on entry, so a close request made before this show began is
            // dropped.
            _isLoaded = false;
            _waitClose = false;
            Reset();
            // After the wait, posts the Wwise STOP_ALL_FADE event and marks loading done. A close
            // requested during the wait is then done through TryClose.
            yield return new WaitForSeconds(FadeOutTime);
            WwiseInterface.PostEvent(AK.EVENTS.STOP_ALL_FADE);
            _isLoaded = true;

            if (_waitClose)
                TryClose();
        }
    }
}
