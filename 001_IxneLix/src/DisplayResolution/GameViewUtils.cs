/*
 * Holds fixed display sizes and board dimensions for a portrait or landscape layout, plus
 * editor-view settings on the singleton instance. One static flag, Portrait, chooses between the
 * two layouts. Every layout-dependent static getter reads that flag on each call, so changing it
 * switches the width, height, row/column counts, default name and scene name together. The editor
 * display size stays 1920x1080 in both modes. GetScale, GetLeftPoint and GetRightEndPoint combine
 * that fixed editor size with the grid size from EditorUIConfig.
 */
using UnityEngine;
using DG.Tweening;

namespace DisplayResolution
{
	public class GameViewUtils : SingletonBase<GameViewUtils>
	{
		public const float chip_size = 1.2f;
        public static string cell_side_root = "Edge";
        public static string redcarpet_root = "Redcarpet_Side";
        public static string foamset_root = "Foam_Side";
        public static string jelly_root = "Jelly_Side";

		private static readonly int S_Landscape_width = 1920;
		private static readonly int S_Landscape_height = 1080;

		private static readonly int S_Portrait_width = 1080;
		private static readonly int S_Portrait_height = 1920;

		private static readonly int S_Landscape_row = 9;
		private static readonly int S_Landscape_column = 12;


		private static readonly int S_Portrait_row = 12;
		private static readonly int S_Portrait_column = 9;

		private static readonly string S_Portrait_DefaultName = "default_portrait";
		private static readonly string S_Landscape_DefaultName = "default_landscape";

		/// <summary>
		/// Static and shared by every caller; the default false means the landscape values are used
		/// until Portrait is set.
		/// </summary>
		private static bool m_portrait = false;

		public Camera UI_Camera;
		public int _EditorGridSize = 80;

		public EditorColorConf UI_Color = new EditorColorConf();
        public Vector2 init_cameraSize = new Vector2(9f,5f);

		public float _wallBrushWidth = 10f;

        public int chessboard_Size = 2000;

        public Vector3 FinalyChipSize
        {
            // Square in x and y with z at 0; with the default _EditorGridSize of 80 and a
            // gridRatio of 1 this gives (80, 80, 0).
            get { return new Vector3(MatchGame.MatchEditor.EditorUIConfig.gridRatio*_EditorGridSize, MatchGame.MatchEditor.EditorUIConfig.gridRatio * _EditorGridSize, 0); }
        }

		
		public static bool Portrait
		{
			get { return GameViewUtils.m_portrait; }
			set { GameViewUtils.m_portrait = value; }
		}

		public static string DefaultName
		{
			get{ 
				if (Portrait)
				{
					return S_Portrait_DefaultName;
				}
				return S_Landscape_DefaultName;
			}
		}


		public static int GameDisplayWidth
		{
			get
			{
				if (Portrait)
				{
					return S_Portrait_width;
				}
				return S_Landscape_width;
			}
		}

		public static int GameDisplayHeigth
		{
			get
			{
				if (Portrait)
				{
					return S_Portrait_height;
				}
				return S_Landscape_height;
			}
		}

		/// <summary>
		/// Always the landscape width, even when Portrait is true, because the editor view does not
		/// rotate.
		/// </summary>
		public static int EditorDisplayWidth
		{
			get
			{
				return S_Landscape_width;
			}
		}

		public static int EditorDisplayHeigth
		{
			get
			{
				return S_Landscape_height;
			}
		}


		public static int DisplayRow
		{
			get
			{
				if (Portrait)
				{
					return S_Portrait_row;
				}
				return S_Landscape_row;
			}
		}

		public static int DisplayColumn
		{
			get
			{
				if (Portrait)
				{
					return S_Portrait_column;
				}
				return S_Landscape_column;
			}
		}

		public static string GameSceneName
		{
			get
			{
				if (Portrait)
				{
					return "Portrait_Game";
				}
				return "Landscape_Game";
			}
		}


		/// <summary>
		/// The editor size is fixed at 1920x1080, so width is never less than height and the height
		/// branch runs. For example, a 2160-pixel-tall screen gives 2160 / 1080 = 2.
		/// </summary>
		public static float GetScale()
		{
			float scale = 0;
			if (EditorDisplayWidth < EditorDisplayHeigth)
			{
				scale = (float)UnityEngine.Screen.width / (float)EditorDisplayWidth;
			}
			else
			{
				scale = (float)UnityEngine.Screen.height / (float)EditorDisplayHeigth;
			}
			return scale;
		}

		public static float GetLeftPoint()
		{
            // Screen centre minus half the board width plus half a cell, which is the centre of
            // the leftmost column. For example, 12 landscape columns with GridSize 80 give 960 -
            // 480 + 40 = 520.
            float offest = (EditorDisplayWidth / 2 - DisplayColumn * MatchGame.MatchEditor.EditorUIConfig.Inst.GridSize / 2f + (MatchGame.MatchEditor.EditorUIConfig.Inst.GridSize / 2f));
			return offest;
		}

		public static float GetRightEndPoint()
		{
            // With the same numbers this gives 960 + 480 + 40 = 1480, half a cell past the board's
            // right edge at 1440.
            float offest = (EditorDisplayWidth / 2 + DisplayColumn * MatchGame.MatchEditor.EditorUIConfig.Inst.GridSize / 2f + (MatchGame.MatchEditor.EditorUIConfig.Inst.GridSize / 2f));
			return offest;
		}


        public void SetDisplaySize(int width,int height)
        {
        
        }

        private Vector2Int m_old = Vector2Int.zero;
        /// <summary>
        /// Returns true only when both stored dimensions equal the current Screen size; m_old
        /// starts at (0, 0).
        /// </summary>
        public bool GetDeffDisplaySet()
        {
            if (m_old.x == Screen.width && m_old.y == Screen.height)
            {
                return true;
            }
            else
            {
                return false;
            }

        }


	}

}
