// Where a running graph is: started, or ended.
namespace IxneLix.AurorNode
{
    public enum RoadmapState
    {
        Start,
        Complete,
    }
}
