/// <summary>
/// Base home-design state whose hooks do nothing and whose CheckChange accepts any change.
/// </summary>
public class HDState
{
    public EHDStateType StateType { get; protected set; }
    public virtual void Enter(object para) { }
    public virtual void Update(float delta) { }
    public virtual void Exit() { }

    public virtual bool CheckChange(EHDStateType next)
    {
        return true;
    }
}
