/*
 * Fills a dropdown with the editor's background list, loads the chosen texture into the parent's
 * "background" RawImage and records the name on the current level. Dropdown picks and the
 * OnLevelLoaded event both go through SetBackGround, which stores the name in m_cur_bg before an
 * asynchronous texture load. The load callback then writes that name to the level and moves the
 * dropdown to the matching entry. Start fills b_g, so it must run before either path.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Resource;
using System.Collections.Generic;
using System.Linq;

namespace MatchGame.MatchEditor
{
    public class BackGroundSelect : MonoBehaviour
    {
        private Dropdown backgrounds;
        private RawImage image;
        List<PBLevelBackground> b_g;
        private List<Dropdown.OptionData> data = new List<Dropdown.OptionData>();
        /// <summary>
        /// Carries the requested name across the asynchronous load; the callback reads whatever
        /// name was stored last.
        /// </summary>
        private string m_cur_bg = string.Empty;

        private void Start()
        {
            backgrounds = transform.Find("Dropdown").GetComponent<Dropdown>();
            image = transform.parent.Find("background").GetComponent<RawImage>();
            backgrounds.ClearOptions();
            b_g = SingletonBase<EditorChipResourceMgr>.GetInstance().m_chip_editordefin.backgrounds;
            for (int i = 0; i < b_g.Count; i++)
            {
                // Option text is "index:name", for example "2:forest"; OnTextureLoadComplete
                // rebuilds this exact format to find the entry again.
                string str = string.Format("{0}:{1}", i, b_g[i].name);
                Dropdown.OptionData opd = new Dropdown.OptionData(str);
                data.Add(opd);
            }
            backgrounds.AddOptions(data);
            // The listener ignores the passed index and reads backgrounds.value instead.
            backgrounds.onValueChanged.AddListener((a) => {
                this.OnBackSelect(backgrounds);
            });

            ClientEventManager.instance.RegisterEvent(ClientEvent.OnLevelLoaded, OnLevelLoaed);
        }

        private void OnBackSelect(Dropdown value)
        {
            string spName = b_g[value.value].name;
            SetBackGround(spName);
        }

        private void OnLevelLoaed(ClientEvent eve)
        {
            string curBackgroundName = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_background;
            if (string.IsNullOrEmpty(curBackgroundName))
            {
                // A null or empty level background falls back to the first entry, which requires
                // b_g to be non-empty.
                curBackgroundName = b_g[0].name;
            }
            SetBackGround(curBackgroundName);

            SingletonBase<EditorTutorialMgr>.GetInstance().RestTutorialData();
        }

        private void SetBackGround(string spName)
        {
            m_cur_bg = spName;

            UIResMgr.GetInstance().LoadTexture(spName, OnTextureLoadComplete);
        }

        private void OnTextureLoadComplete(Texture tex)
        {
            // On a failed load, the level field and dropdown stay as they were, though m_cur_bg
            // already holds the new name.
            if (tex == null)
            {
                Debug.LogError("the background picture was not be find");
                return;
            }
            image.texture = tex;
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_background = m_cur_bg;
            // Assigning a different index raises onValueChanged, which loads the same background
            // again through OnBackSelect.
            for (var i = 0; i < backgrounds.options.Count; i++)
            {
                if (backgrounds.options[i].text == string.Format("{0}:{1}", i, m_cur_bg))
                {
                    backgrounds.value = i;
                    break;
                }
            }
        }

        private void OnDestroy()
        {
            ClientEventManager.instance.UnRegisterEvent(ClientEvent.OnLevelLoaded, OnLevelLoaed, true);
        }
    }
}
