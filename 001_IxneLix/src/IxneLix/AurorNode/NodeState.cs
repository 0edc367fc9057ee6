// Where a node is: running (Exec called), or done (its output fired).
namespace IxneLix.AurorNode
{
    public enum NodeState
    {
        Execute,
        Complete,
    }
}
