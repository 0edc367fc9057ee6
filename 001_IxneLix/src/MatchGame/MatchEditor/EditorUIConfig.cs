/*
 * Scene-held singleton of editor layout settings. Awake publishes the instance and scales
 * GridSize, and OnDestroy clears it, so Inst is null before Awake and after destruction. Fields
 * marked NonSerialized start from their code values, not inspector values.
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorUIConfig : MonoBehaviour
    {
        private static EditorUIConfig _inst = null;

        public static EditorUIConfig Inst
        {
            get
            {
                return _inst;
            }
        }

        /// <summary>
        /// Board art is one unit a cell: a cell's chip art is scaled by this times the grid cell size.
        /// </summary>
        public static float gridRatio = 1f;

        public Color LineColor;
        public Camera Camera;

        [System.NonSerialized]
        public int UpperRulerHeight = 40;
        [System.NonSerialized]
        public int LeftRulerWidth = 60;

       [System.NonSerialized]
        public int RowCount = 10;
        [System.NonSerialized]
        public int ColumnCount = 19;

        [System.NonSerialized]
        public float GridSize = 84;
        [System.NonSerialized]
        public float GridSizeInMenu = 50;

        [System.NonSerialized]
        public float ChipResSpriteSize = 135;
        [System.NonSerialized]
        public float GridZoomSpeed = 1.3f;
        [Range(0.2f, 3.0f)]
        public float ChipScale = 0.9f;//chip小图标比例

        //编辑器相机里观测区域
        [System.NonSerialized]
        public int CameraColumnCount = 13;
        [System.NonSerialized]
        public int CameraRowCount = 10;
        [System.NonSerialized]
        public int MaxTargetCount = 3;

        void Awake()
        {
            _inst = this;
            // Awake runs once per instance, so the scale is applied once to the 84 default; a
            // scale of 1.5 gives a 126-pixel cell.
            GridSize *= DisplayResolution.GameViewUtils.GetScale();
        }

        void OnDestroy()
        {
            _inst = null;
        }
    }
}
