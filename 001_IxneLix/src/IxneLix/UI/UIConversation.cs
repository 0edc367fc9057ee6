/*
 * The dialogue panel of a story (ConversationNode, AsideNode): a speaker name on a coloured plate and the
 * line typed out by a UITypewriterEffect. A click on the panel while the line types shows all of it; the
 * next click hands on to the node. The skip button closes the panel and skips the rest of the graph
 * (AurorNodeMgr.Skip). View: "img_name$" (children "Blue", "Purple", "Green": the plates), "img_name$/txt_name$"
 * (Text), "txt_content$" (LocalizationText with UITypewriterEffect), "btn_next$" and "btn_skip$" (Buttons).
 */
using System;
using IxneLix.AurorNode;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
    public class UIConversation : UIBase
    {
        private const float DefaultCharsPerSecond = 20f;

        private GameObject _nameRoot;
        private Text _txtName;
        private LocalizationText _txtContent;
        private UITypewriterEffect _typewriter;
        private Action _onEnd;
        private int _graphId;

        protected override void Awake()
        {
            base.Awake();
            _nameRoot = transform.Find("img_name$").gameObject;
            _txtName = transform.Find("img_name$/txt_name$").GetComponent<Text>();
            _txtContent = transform.Find("txt_content$").GetComponent<LocalizationText>();
            _typewriter = _txtContent.GetComponent<UITypewriterEffect>();
            transform.Find("btn_next$").GetComponent<Button>().onClick.AddListener(OnClickNext);
            transform.Find("btn_skip$").GetComponent<Button>().onClick.AddListener(OnClickSkip);
        }

        /// <summary>
        /// Characters a second; 0 or less for the default speed.
        /// </summary>
        public void SetCharactersSpeed(int speed)
        {
            _typewriter.charsPerSecond = speed > 0 ? speed : DefaultCharsPerSecond;
        }

        public void ShowText(string key, string name, ENameBG nameBG, int graphId, Action onEnd)
        {
            _onEnd = onEnd;
            _graphId = graphId;
            _nameRoot.SetActive(!string.IsNullOrEmpty(name));
            if (!string.IsNullOrEmpty(name))
            {
                _txtName.text = PlayerData.GetInstance().ReplacePlayerName(name);
                for (int i = 0; i < _nameRoot.transform.childCount; i++)
                {
                    Transform plate = _nameRoot.transform.GetChild(i);
                    if (plate != _txtName.transform)
                    {
                        plate.gameObject.SetActive(plate.name == nameBG.ToString());
                    }
                }
            }
            _txtContent.SetKey(key);
            if (string.IsNullOrEmpty(_txtContent.text))
            {
                Debug.LogWarning("Conversation text missing: key " + key + ", graph " + graphId);
            }
            _txtContent.text = PlayerData.GetInstance().ReplacePlayerName(_txtContent.text);
        }

        private void OnClickNext()
        {
            if (_typewriter.IsPlaying)
            {
                _typewriter.Stop();
                return;
            }
            if (_onEnd != null)
            {
                Action onEnd = _onEnd;
                _onEnd = null;
                onEnd();
            }
        }

        private void OnClickSkip()
        {
            _onEnd = null;
            CloseWindow();
            AurorNodeMgr.GetInstance().Skip(_graphId);
        }
    }
}
