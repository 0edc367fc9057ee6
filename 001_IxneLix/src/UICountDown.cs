/*
 * Every frame, shows the game manager's countdown in seconds on this object's Text. At zero it
 * shows "Full", above an hour it shows whole hours, and otherwise it shows mm:ss. When the player
 * has infinite HP, times above ten minutes show as whole minutes instead.
 */
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Game;

public class UICountDown : MonoBehaviour
{
    private Text m_Text;

    public UICountDown()
    {
    }

    private void Awake()
    {
        m_Text = GetComponent<Text>();
    }

    private void Update()
    {
        SetText(AppFacade.Instance.GameManager.GetCountDownTime());
    }

    private float _lastTimer = -1f;
    private void SetText(float timer)
    {
        if (_lastTimer == timer)
            return;
        if (timer == 0f)
        {
            m_Text.text = "Full";
            return;
        }
        if (timer > 3600)
        {
            // Rounds up, so 3700 s gives 1.03, which shows as "2 hours".
            m_Text.text = string.Format("{0} hours", Mathf.CeilToInt(timer / 3600));
            return;
        }
        if (SingletonBase<IxneLix.Common.Game.PlayerData>.GetInstance().HaveInfiniteHP())
        {
            if (timer > 600)
            {
                m_Text.text = string.Format("{0} mins", Mathf.CeilToInt(timer / 60));
                return;
            }
            // For example, 125 s gives 125/60 = 2 and 125%60 = 5, so it shows "02:05".
            m_Text.text = string.Format("{0:D2}:{1:D2}", (int)timer / 60, (int)timer % 60);
            return;
        }
        m_Text.text = string.Format("{0:D2}:{1:D2}", (int)timer / 60, (int)timer % 60);
        return;
    }
}
