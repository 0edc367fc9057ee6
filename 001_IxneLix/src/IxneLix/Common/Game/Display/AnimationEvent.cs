/*
 * Forwards RaiseEvent and RaiseFloatEvent calls, such as those from Unity animation events, to
 * subscribers of OnEvent and OnFloatEvent, and does nothing when there are none.
 */
using System;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
public class AnimationEvent : MonoBehaviour
{
    public event System.Action OnEvent;
	public event Action<float> OnFloatEvent;
	public void RaiseEvent()
    {
        if (OnEvent != null)
            OnEvent();
    }

	public void RaiseFloatEvent(float param)
    {
        if (OnFloatEvent != null)
            OnFloatEvent(param);
    }

}
}
