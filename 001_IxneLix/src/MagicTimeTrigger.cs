/*
 * ActiveMagicTime opens UI 10004. Awake sets UIMagicTimePanel's static exit callback to this
 * instance's DeactiveMagicTime, so the last trigger to wake is the one that callback points to.
 */
using IxneLix.UI;
using UnityEngine;

public class MagicTimeTrigger : MonoBehaviour
{
    private void Awake()
    {
        UIMagicTimePanel.OnMagicTimeExit = DeactiveMagicTime;
    }

    public void ActiveMagicTime()
    {
        UIManager.Instance.OpenUI(10004);
    }

    public void DeactiveMagicTime()
    {
    }
}
