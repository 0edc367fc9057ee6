/*
 * Draws the numbered labels of one editor ruler, horizontal when rulerPos is Top. UpdateRuler
 * copies the grid's zoom and pan onto the inner Image. GetContentIndex then works out which grid
 * cells lie under the ruler, and UpdatText places one label at each cell's centre. Labels come
 * from a pool that starts with the template Text and grows by cloning it; surplus labels are
 * hidden, never destroyed.
 */
using DisplayResolution;
using IxneLix.Common.ClientEvents;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class RulerMgr : MonoBehaviour
    {
 
        private RectTransform _rectTransform;
        private RectTransform _imageRectTransform;
        private Text num_text;
        public eRulerPos rulerPos;

        private System.Collections.Generic.List<Text> text_pool = new System.Collections.Generic.List<Text>();
        private System.Collections.Generic.List<Text> Left_text = new System.Collections.Generic.List<Text>();

 
        private void Start()
        {
            num_text = transform.Find("Image/Text").GetComponent<Text>();
            _rectTransform = transform.GetComponent<RectTransform>();
            _imageRectTransform = transform.Find("Image").GetComponent<RectTransform>();
            text_pool.Clear();
            text_pool.Add(num_text);
            // Draws the initial labels at unit zoom and zero offset.
            UpdateRuler(Vector3.one,Vector2.zero);
        }
        private Text RulerFactory()
        {
            Text txet = Instantiate(num_text, _imageRectTransform).GetComponent<Text>();
            return txet;
        }
        /// <summary>
        /// Converts the offset between ruler and image into grid cells of size grid*scale and takes
        /// the cell under the ruler origin. Labelling starts half the label count before that cell,
        /// so labels cover both sides. Example with grid 100, scale 1, width 800, ruler at 0, image
        /// at -250: 2.5 cells floors to 2, count is 8+6 = 14, head is 2-7 = -5, and the offset is
        /// -500+50 = -450, the centre of cell -5.
        /// </summary>
        public void GetContentIndex()
        {

            float p_scale = 1;
            Vector3 vector3 = Vector3.zero;
            int textHead = -1;
            // Six more labels than whole cells fit, so cells cut by the edges are labelled too.
            int textCount = GetCount() + 6;
            float p_offset = 0.0f;
            if (rulerPos == eRulerPos.Top)
            {
                p_scale = _imageRectTransform.localScale.x;
                vector3 = _rectTransform.anchoredPosition - _imageRectTransform.anchoredPosition;
                vector3 /=(SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * p_scale);
                textHead = Mathf.FloorToInt(vector3.x);
                textHead -= textCount / 2;

                p_offset = textHead * SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * p_scale;
                p_offset += SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * p_scale / 2;
 

            }
            else
            {
                p_scale = _imageRectTransform.localScale.y;
                vector3 = _rectTransform.anchoredPosition - _imageRectTransform.anchoredPosition;
                vector3 /= (SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * p_scale);
                textHead = Mathf.FloorToInt(vector3.y);
                textHead -= textCount / 2;

                p_offset = textHead * SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * p_scale;
                p_offset += SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * p_scale/2;
           
            }
            UpdatText(textHead, textCount, p_offset,p_scale);
        }
        /// <summary>
        /// Label i shows head + i. distance is divided by p_scale because the labels are children
        /// of the scaled image. Continuing the example, label 0 sits at -450 and reads -5, and
        /// label 1 sits at -350 and reads -4.
        /// </summary>
        void UpdatText(int head,int count,float p_offset,float p_scale)
        {
            for (int i = 0; i < count; i++)
            {
                if(i > text_pool.Count-1)
                {
                    Text text = RulerFactory();
                    text_pool.Add(text);
                }
                int m_value = head + i;
                float distance =(p_offset + i* (SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * p_scale))/p_scale;
               
                text_pool[i].gameObject.SetActive(true);
                if (rulerPos == eRulerPos.Top)
                {
                    text_pool[i].rectTransform.anchoredPosition = new Vector2(distance,0);
                }
                else
                {
                    text_pool[i].rectTransform.anchoredPosition = new Vector2(0,distance);
                }

    
                text_pool[i].text = m_value.ToString();
            }

            for (int i = count; i < text_pool.Count; i++)
            {

                text_pool[i].gameObject.SetActive(false);
            }
          

        }


        private int  GetCount()
        {
            if (rulerPos == eRulerPos.Top)
            {
                // Whole cells that fit across the ruler at the current zoom, truncated toward
                // zero.
                return (int)(_rectTransform.rect.width / (SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * _imageRectTransform.localScale.x));
            }else if (rulerPos == eRulerPos.Left)
            {
                return (int)(_rectTransform.rect.height / (SingletonBase<GameViewUtils>.GetInstance()._EditorGridSize * _imageRectTransform.localScale.y));
            }

            // Any other rulerPos yields -1, which leaves five labels.
            return -1;
        }

        /// <summary>
        /// The Left ruler takes its zoom from scale.x and its pan from offset.y; other rulerPos
        /// values only relabel.
        /// </summary>
        public void UpdateRuler(Vector2 scale,Vector2 offset)
        {
            if (rulerPos == eRulerPos.Top)
            {
                _imageRectTransform.localScale = new Vector3(scale.x,1,1);
                _imageRectTransform.anchoredPosition = new Vector2(offset.x,0);
            }
            else if (rulerPos == eRulerPos.Left)
            {
                _imageRectTransform.localScale = new Vector3(1, scale.x, 1);
                _imageRectTransform.anchoredPosition = new Vector2(0, offset.y);
            }
            GetContentIndex();
        }
    }
}
