/*
 * Wake home-design state: entering pauses the node manager, hides the actors smoothly and closes
 * the NPC bubble; Update and Exit add nothing to the base.
 */
using IxneLix.SceneResLoad;
using IxneLix.AurorNode;
using IxneLix.UI;

public class HDWakeState : HDState
{
    public HDWakeState()
    {
        StateType = EHDStateType.Wake;
    }

    public override void Enter(object para)
    {
        base.Enter(para);
        SingletonBase<AurorNodeMgr>.GetInstance().Pause();
        CharacterMgr.GetInstance().HideActorsSmooth();
        UIManager.Instance.CloseUI(EUIIDs.UINpcBubble);
    }

    public override void Update(float delta)
    {
        base.Update(delta);
    }

    public override void Exit()
    {
        base.Exit();
    }
}
