/*
 * Runs the home-design state machine. The constructor registers the Idle, Wake and Select states,
 * enters Idle, and listens for event 500031. Each change asks the current state's CheckChange,
 * calls its Exit, enters the new state, and pushes event 500030 with the state as an int. OnUpdate
 * passes frame time to the current state.
 */
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;


public enum EHDStateType
{
    Reset = 0,
    Idle,
    Wake,
    Select,
}

public class HomeDesignMgr
{
    private HDState m_CurState;
    private Dictionary<EHDStateType, HDState> m_HDStateMap;

    public HomeDesignMgr()
    {
        m_HDStateMap = new Dictionary<EHDStateType, HDState>();

        m_HDStateMap.Add(EHDStateType.Idle, new HDIdleState());
        m_HDStateMap.Add(EHDStateType.Wake, new HDWakeState());
        m_HDStateMap.Add(EHDStateType.Select, new HDSelectState ());
        ChangeState(EHDStateType.Idle, null);

        ClientEventHelper.RegisterEvent(500031, AskChangeState);
    }

    private void AskChangeState(ClientEvent eve)
    {
        // Params: [0] is the state number as a double, optional [1] is an int taskID for Select,
        // and optional [2] is the Enter argument. Example: {3.0, 12} sets taskID 12 and enters
        // Select with null, which shows the actors.
        var key = (double)eve.GetParams()[0];
        if (eve.GetParams().Length > 1)
        {
            (m_HDStateMap[EHDStateType.Select] as HDSelectState).taskID = (int)eve.GetParams()[1];
        }
        object para = null;
        if (eve.GetParams().Length > 2)
        {
            para = eve.GetParams()[2];
        }
        ChangeState((EHDStateType)(int)key, para);
    }

    public void ChangeState(EHDStateType state, object para)
    {
        if (m_CurState != null)
        {
            if (!m_CurState.CheckChange(state))
            {
                return;
            }
            m_CurState.Exit();
        }
        m_CurState = m_HDStateMap[state];
        m_CurState.Enter(para);
        ClientEventHelper.PushEvent(500030, new object[] { (int)state });
    }

    public void OnUpdate(float delta)
    {
        if (m_CurState != null)
        {
            m_CurState.Update(delta);
        }
    }

    public void Clear()
    {
        m_HDStateMap.Clear();
    }
}
