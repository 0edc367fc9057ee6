// Stand-in for Unity's UnityEngine.Android: the namespace that CheatEngine imports (nothing in it is called).
namespace UnityEngine.Android
{
    public struct Permission
    {
    }
}
