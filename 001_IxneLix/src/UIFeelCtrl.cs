/*
 * Shows the favorability level and experience bar for the map id that SceneMgr gives for the
 * current milestone's scene. On enable, and on each event 500024, it reads level and experience
 * from PlayerData. It first draws the bar one point below the stored value, or at need minus one
 * right after a level-up, then tweens the slider to the real ratio over half a second. FillAnim
 * writes the final level and numbers when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Common.Task;
using IxneLix.Common.Game;
using IxneLix.Common.Config;
using DG.Tweening;

public class UIFeelCtrl : MonoBehaviour
{

    public Image m_Icon;
    public Slider m_FillSlider;
    public Text m_FillText;

    public Text m_LvText;
    public GameObject m_GiftIcon;

    bool m_Upgraded = false;
    int m_CurExp;
    int m_NeedExp;
    int m_Lv;


    /// <summary>
    /// Registered on enable and removed on disable, so the bar refreshes only while the object is
    /// active.
    /// </summary>
    protected void OnEnable()
    {
        //监听好感度经验更新
        MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(500024, _FeelUpdateWhenEnable);
        InitPanel();
    }
    protected void OnDisable()
    {
        MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(500024, _FeelUpdateWhenEnable);
    }
    private void _FeelUpdateWhenEnable(ClientEvent eve)
    {
        InitPanel();
    }

    private void InitPanel()
    {
        int sceneID = MilestoneManager.GetInstance().GetCurMileStone().GetSceneId();
        int mapID = SceneMgr.Instance.GetNpcId(sceneID);
        PBMap map = PBMapsMgr.GetInstance().Get(mapID);

        m_Lv = PlayerData.GetInstance().GetFavorabilityLevel(mapID);
        int exp = PlayerData.GetInstance().GetFavorability(mapID);
        m_CurExp = exp;
        // Zero experience is treated as a fresh level-up: the level text shows the previous level
        // until FillAnim runs. At level 0 with no experience, the method returns before drawing
        // anything.
        m_Upgraded = exp == 0;
        if (exp == 0 && m_Lv == 0)
            return;


        // The gift icon shows when the map's levels list contains the next level.
        m_GiftIcon.SetActive(map.levels.Contains(m_Lv + 1));
        if (m_LvText != null)
        {
            if (m_Upgraded)
            {
                m_LvText.text = (m_Lv - 1).ToString();
            }
            else
            {
                m_LvText.text = m_Lv.ToString();
            }
        }

        m_NeedExp = PlayerData.GetInstance().GetNeedFavorability(mapID);

        // Example: 5 of 10 first shows 4/10 at 0.4, then tweens to 0.5, and FillAnim writes 5/10.
        // After a level-up to level 3 with 12 needed, it shows level 2 and 11/12, then tweens to 0
        // and ends at level 3 with 0/12.
        if (m_Upgraded)
        {
            exp = m_NeedExp - 1;
        }
        else
        {
            exp = exp - 1;
        }

        if (m_FillSlider != null)
        {
            m_FillSlider.value = (float)exp / m_NeedExp;
        }
        if (m_FillText != null)
        {
            m_FillText.text = string.Format("{0}/{1}", exp, m_NeedExp);
        }
        if (m_Icon != null)
        {
            GetComponentInParent<IxneLix.UI.UIImageCounter>().LoadImage(m_Icon, map.icon);
        }

        Tweener tweener = m_FillSlider.DOValue((float)m_CurExp / m_NeedExp, 0.5f);
        tweener.onComplete = delegate ()
        {
            FillAnim();
        };
    }

    //经验条动画
    private void FillAnim()
    {
        if (m_LvText != null)
        {
            m_LvText.text = m_Lv.ToString();
        }
        if (m_FillSlider != null)
        {
            m_FillSlider.value = (float)m_CurExp / m_NeedExp;
        }
        if (m_FillText != null)
        {
            m_FillText.text = string.Format("{0}/{1}", m_CurExp, m_NeedExp);
        }
    }

}
