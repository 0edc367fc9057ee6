// Stand-in for Unity's Screen: the size of the (imagined) device screen; the host or SetResolution sets it.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
        }
    }
}
