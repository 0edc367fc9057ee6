/*
 * Declares ITimerBehaviour, a single TimerUpdate callback for objects driven by a timer.
 */
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.UI;

namespace LuaFramework
{
    public interface ITimerBehaviour
    {
        void TimerUpdate();
    }
}
