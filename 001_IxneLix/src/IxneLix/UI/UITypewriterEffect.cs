/*
 * Types the text of its Text component out a few characters at a time: whenever the text is set anew it
 * starts again from nothing, shows charsPerSecond characters a second, and invokes onEnd once all of it shows.
 * Stop shows the whole text at once and ends without onEnd.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IxneLix.UI
{
    public class UITypewriterEffect : MonoBehaviour
    {
        public float charsPerSecond = 20f;

        public UnityEvent onEnd = new UnityEvent();

        private Text _text;
        private string _fullText = "";
        private string _shownText = "";
        private float _shownCount;
        private bool _isPlaying;

        public bool IsPlaying
        {
            get { return _isPlaying; }
        }

        public void Stop()
        {
            if (_isPlaying)
            {
                _isPlaying = false;
                Show(_fullText);
            }
        }

        private void Awake()
        {
            _text = GetComponent<Text>();
        }

        private void Update()
        {
            if (_text == null)
            {
                return;
            }
            if (_text.text != _shownText)
            {
                _fullText = _text.text ?? "";
                _shownCount = 0f;
                _isPlaying = true;
                Show("");
            }
            if (!_isPlaying)
            {
                return;
            }
            _shownCount += charsPerSecond * Time.deltaTime;
            int count = Mathf.Min((int)_shownCount, _fullText.Length);
            Show(_fullText.Substring(0, count));
            if (count >= _fullText.Length)
            {
                _isPlaying = false;
                onEnd.Invoke();
            }
        }

        private void Show(string text)
        {
            _shownText = text;
            _text.text = text;
        }
    }
}
