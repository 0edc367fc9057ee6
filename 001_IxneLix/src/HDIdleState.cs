/*
 * Idle home-design state: Enter and Exit add nothing, and a change request sets m_Switched and is
 * accepted as in the base.
 */
using IxneLix.Common.ClientEvents;

public class HDIdleState : HDState
{
    private bool m_Switched;

    public HDIdleState()
    {
        StateType = EHDStateType.Idle;
    }

    public override void Enter(object para)
    {
        base.Enter(para);
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override bool CheckChange(EHDStateType next)
    {
        m_Switched = true;
        return base.CheckChange(next);
    }
}
