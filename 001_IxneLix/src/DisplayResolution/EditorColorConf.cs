/*
 * Holds four editor colors: translucent green and red at 0.2 alpha, plus cameraSelect at full
 * alpha and cameraUnSelect at half alpha.
 */
using UnityEngine;

namespace DisplayResolution
{
    public class EditorColorConf
    {
        public Color green;
        public Color red;
        public Color cameraSelect;
        public Color cameraUnSelect;

        public EditorColorConf()
        {
            green = new Color(0f, 1f, 0f, 0.2f);
            red = new Color(1f, 0f, 0f, 0.2f);
            cameraSelect = new Color(0f, 1f, 0.54f, 1f);
            cameraUnSelect = new Color(0f, 0.8f, 0.5f, 0.5f);
        }
    }
}
