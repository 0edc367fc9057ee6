/*
 * Lets the designer pick 8 or 9 for the level data manager's m_Collect_Apples with two toggles,
 * and closes through the button. Each toggle's listener ignores the new bool and writes its own
 * number whenever its value changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorCaseSetPanel : UIBase
    {

        private Button enter_btn;


        private Toggle number8;
        private Toggle number9;

        void Start()
        {
            number8 = transform.Find("bg/num/Toggle_1").GetComponent<Toggle>();
            number9 = transform.Find("bg/num/Toggle_2").GetComponent<Toggle>();

            enter_btn = transform.Find("bg/Button").GetComponent<Button>();
            enter_btn.onClick.AddListener(OnEnterClick);


            int m_num = SingletonBase<EditorLevelDataMgr>.GetInstance().m_Collect_Apples;


            number8.onValueChanged.AddListener((bool a) =>
            {
                OnNumberChanged(8);
            }
                );

            number9.onValueChanged.AddListener(
                (bool a) =>
                {
                    OnNumberChanged(9);
                }
                );

            // Setting isOn here fires the listeners already attached, so switching the other
            // toggle off writes its number. The explicit call afterwards restores the stored
            // value. A stored value other than 8 or 9 leaves both toggles as built.
            if (m_num == 8)
            {
                number8.isOn = true;
                number9.isOn = false;
                OnNumberChanged(8);
            }

            if (m_num == 9)
            {
                number8.isOn = false;
                number9.isOn = true;
                OnNumberChanged(9);
            }
        }

        void Update()
        {
          
        }

        void OnEnterClick()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UICaseSetPanel");
        }

        void OnNumberChanged(int num)
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().m_Collect_Apples = num;
        }
    }
}
