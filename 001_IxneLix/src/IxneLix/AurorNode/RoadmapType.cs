// What started a graph: a task's story, a finished milestone, the task cards, a scene dialogue, a character's idle action, a decoration.
namespace IxneLix.AurorNode
{
    public enum RoadmapType
    {
        Scenario,
        CompleteMilestone,
        Marshals,
        SceneDialog,
        CharAction,
        Decorate,
    }
}
