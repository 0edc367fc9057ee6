/*
 * A door toggle and a no-door toggle edit the shared m_havedoor flag on EditorLevelDataMgr. Start
 * copies the flag into the toggles, and every on-event writes have_toggle's state back to the
 * flag.
 */
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;
namespace MatchGame.MatchEditor
{
    public class EditorMailBoxPanel : UIBase
    {
        private Toggle have_toggle;
        private Toggle no_toggle;
        void Awake()
        {
            have_toggle = transform.Find("bg/door").GetComponent<Toggle>();
            no_toggle = transform.Find("bg/no").GetComponent<Toggle>();
            have_toggle.onValueChanged.AddListener(OnToggleValueChange);
            no_toggle.onValueChanged.AddListener(OnToggleValueChange);
        }

        void Start()
        {
            if (SingletonBase<EditorLevelDataMgr>.GetInstance().m_havedoor)
            {
                have_toggle.isOn = true;
                no_toggle.isOn = false;
            }
            else
            {
                have_toggle.isOn = false;
                no_toggle.isOn = true;
            }
            // Called directly with true so the flag is written even if setting isOn raised no
            // change event.
            OnToggleValueChange(true);
        }

        private void OnToggleValueChange(bool have)
        {
            // Events where a toggle turns off are ignored. Whichever toggle turned on, the flag is
            // taken from have_toggle.
            if (have)
            {
                if (have_toggle.isOn)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().m_havedoor = true;
                }
                else
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().m_havedoor = false;
                }
            }
        }
    }
}
