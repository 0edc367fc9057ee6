/*
 * Edits the three star score thresholds of the level open in the editor. Start finds three input
 * fields and shows star_scores[0..2] in them; when an edit ends, the field is mapped to index 0, 1
 * or 2, and text that parses to a non-negative int is written back into star_scores while other
 * text is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class StarScoreSettingPanel : UIBase
    {

        private InputField m_input_1;
        private InputField m_input_2;
        private InputField m_input_3;
        private Button close_btn;
        

        void Start()
        {
            m_input_1 = transform.Find("bg/input_1").GetComponent<InputField>();
            m_input_2 = transform.Find("bg/input_2").GetComponent<InputField>();
            m_input_3 = transform.Find("bg/input_3").GetComponent<InputField>();
            close_btn = transform.Find("bg/close_btn").GetComponent<Button>();



            m_input_1.onEndEdit.AddListener((string a) =>
            {
                OnScoreChange(m_input_1);

            });     
            m_input_2.onEndEdit.AddListener((string a) =>
            {
                OnScoreChange(m_input_2);

            });     
            m_input_3.onEndEdit.AddListener((string a) =>
            {
                OnScoreChange(m_input_3);

            });            
             
            
            
            
            close_btn.onClick.AddListener(OnClose);
            SetDisplayData();
        }

        /// <summary>
        /// mat stays -1 only for a field other than the three, which SetScoreData then rejects.
        /// </summary>
        private void OnScoreChange(InputField input)
        {
            int mat=-1;
            int score=-1;

            if (input == m_input_1)
            {
                mat = 0;
            }
            else if(input==m_input_2)
            {
                mat = 1;
            }
            else if (input==m_input_3)
            {
                mat = 2;
            }

            // Non-numeric or overflowing text leaves the stored score unchanged while the field
            // keeps the typed text.
            if (!int.TryParse(input.text, out score))
            {
                return;
            }
            SetScoreData(mat,score);
        }

        

        private void SetScoreData(int index,int score)
        {
            // The index must lie within star_scores; out of range shows an editor tip and returns.
            if (index<0||index>EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.star_scores.Count-1)
            {
                EditorUIMgr.GetInstance().ShowTip("The resource path does not contain this image", true);
                return;
            }


            if (score < 0)
            {
                return;
            }

            // Negative scores were rejected above, so the cast to uint keeps the value.
            EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.star_scores[index] = (uint)score;
        }

        /// <summary>
        /// Needs star_scores to hold at least three entries; fewer throws on the index.
        /// </summary>
        private void SetDisplayData()
        {
            m_input_1.text = EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.star_scores[0].ToString();
            m_input_2.text = EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.star_scores[1].ToString();
            m_input_3.text = EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.star_scores[2].ToString();
        }
        
        private void OnClose()
        {
            EditorUIMgr.GetInstance().HideUI("UIScorePanel");
        }
    }
}
