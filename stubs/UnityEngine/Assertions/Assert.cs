// Stand-in for Unity's UnityEngine.Assertions: the namespace that LevelGoal imports (nothing in it is called).
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
