/*
 * Pauses and resumes the running node graphs for a panel that covers the scene (the task cards, the
 * decoration choice). Pausing also raises CloseBubble, so an open speech bubble (UINpcBubble) closes.
 */
using System;

namespace IxneLix.AurorNode
{
    public class AurorNodeCtrl : SingletonBase<AurorNodeCtrl>
    {
        public static event Action CloseBubble;

        public void PauseGraph()
        {
            AurorNodeMgr.GetInstance().Pause();
            if (CloseBubble != null)
            {
                CloseBubble();
            }
        }

        public void ResumeGraph()
        {
            AurorNodeMgr.GetInstance().Resume();
        }
    }
}
