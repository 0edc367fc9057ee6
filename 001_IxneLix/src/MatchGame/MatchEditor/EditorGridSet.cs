/*
 * Runs the level editor's chessboard view: it pans and zooms three stacked layers (content, grid,
 * cameras), converts pointer positions into cell coordinates and hands pointer events to the
 * current EditorBrush or to cell picking. Each OnGUI pass draws the brush hover rectangles and
 * runs the callbacks registered through AddGL. SetEdges rebuilds the spine-based border pieces,
 * which are cached per ESpineType in m_edges_data. It works by marking every cached piece stale,
 * reusing or replacing pieces that are still needed, and finally returning the stale ones to
 * SpineManager's cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using IxneLix.Common;
using UnityEngine.EventSystems;

namespace MatchGame.MatchEditor
{
	/// <summary>
	/// Singleton panel that receives Unity UI pointer, drag and scroll events over the chessboard
	/// area.
	/// </summary>
	public class EditorGridSet : MonoBehaviourSingle<EditorGridSet>
	,IPointerExitHandler
	,IScrollHandler
	,IBeginDragHandler
	,IDragHandler
	,IEndDragHandler
	,IPointerEnterHandler
	,IPointerDownHandler
	,IPointerUpHandler
	{
		/// <summary>
		/// Chessboard rect; every screen-to-local conversion and the visible-area tests use it.
		/// </summary>
		private RectTransform _rectTransform = null;//网格集合面板的Transform
		/// <summary>
		/// Content, grid and cameras layers always share one anchoredPosition and localScale, so
		/// the three move as one board.
		/// </summary>
		private RectTransform _contentTransform = null;
		private RectTransform _gridTransform =null; //网格点组件
		private RectTransform _camerasTransform =null;

        private Canvas canva_root; //canvas组件

		/// <summary>
		/// Pan offset handed to the rulers; it mirrors the grid's anchoredPosition.
		/// </summary>
		private Vector2 m_offset = Vector2.zero; //网格的偏移位置
		/// <summary>
		/// Zoom; x and y are kept in [0.4, 1] by OnScroll.
		/// </summary>
		private Vector3 m_scale = Vector3.one; //网格的缩放

		private List<UIVertex	> m_vertexs = new List<UIVertex>(); //存放绘制网格线的坐标点集合

		private RulerMgr rule_top = null; //顶部标尺组件
		private RulerMgr rule_left = null; //左侧部标尺组件
		private Image _brushArea = null; //笔刷线范围

		/// <summary>
		/// Stays true from a pan or view reset until OnEndDrag, so the rulers are refreshed every
		/// frame in between.
		/// </summary>
		private bool _updateOffset = false; //标记偏移位置是否改变
		private bool _updateScale = false; //标记偏移缩放是否改变

		private bool _updateBrushRange= false; //标记是否需要更新笔刷范围
		/// <summary>
		/// True while the cursor is inside the chessboard; DrawBrushArea only colours cells when it
		/// is set.
		/// </summary>
		private bool _updateBrushColoed = false; //标记是否需要更新笔刷范围颜色

		private Material m_Glmat;

        /// <summary>
        /// Starting pan position: minus half a cell on both axes.
        /// </summary>
        private Vector2 m_chessboradCenter;

		/// <summary>
		/// Callbacks run on every OnGUI pass; as a HashSet, adding the same delegate twice keeps
		/// one entry.
		/// </summary>
		private HashSet<System.Action> _actions = new HashSet<System.Action>();

		/// <summary>
		/// Border spine pieces currently shown, grouped by type; each entry is keyed by its corner
		/// position within the board.
		/// </summary>
		protected Dictionary<ESpineType, List<EdgesData>> m_edges_data = new Dictionary<ESpineType, List<EdgesData>>();

		#region System Function

		/// <summary>
		/// Layer sizes must be set before RestChesBoradViewCenter, since the reset only moves and
		/// scales the layers.
		/// </summary>
		void Start()
		{
			
			_rectTransform = (RectTransform)transform.Find("root/chessboard");
			_contentTransform = (RectTransform)transform.Find("root/chessboard/content");
			_gridTransform = (RectTransform)transform.Find("root/chessboard/grid");

			_camerasTransform = (RectTransform) transform.Find("root/chessboard/cameras");

			rule_top = (RulerMgr)transform.Find("root/rule/rule_top").GetComponent<RulerMgr>();
			rule_left = (RulerMgr)transform.Find("root/rule/rule_left").GetComponent<RulerMgr>();
			_brushArea = tran.Find("root/chessboard/grid/brush").GetComponent<Image>();

			// Square side in panel units is board size in cells times cell size; for example, 10
			// cells of 64 units give 640 by 640.
			int poolSize = DisplayResolution.GameViewUtils.Instance.chessboard_Size * DisplayResolution.GameViewUtils.Instance._EditorGridSize;
			Vector2 tmpSizedelta = new Vector2(poolSize,poolSize);

			_contentTransform.sizeDelta = tmpSizedelta;
			_gridTransform.sizeDelta = tmpSizedelta;

			_camerasTransform.sizeDelta = tmpSizedelta;

			m_scale = Vector3.one;

			m_chessboradCenter = Vector2.zero - new Vector2( DisplayResolution.GameViewUtils.Instance._EditorGridSize/2,DisplayResolution.GameViewUtils.Instance._EditorGridSize/2);

			RestChesBoradViewCenter();
		}


		/// <summary>
		/// Ratio of the screen size to the root CanvasScaler reference resolution; the root canvas
		/// is looked up once and then cached.
		/// </summary>
		public Vector2 GetViewScale()
		{
			if (canva_root == null)
			{
				canva_root = GetComponentInParent<Canvas>().rootCanvas;
			}
			float x_scale = Screen.width / canva_root.GetComponent<CanvasScaler>().referenceResolution.x;
			float y_scale = Screen.height / canva_root.GetComponent<CanvasScaler>().referenceResolution.y;
			return new Vector2(x_scale,y_scale);
		}

		/// <summary>
		/// Pushes zoom and pan to the rulers only on frames where either changed.
		/// </summary>
		void Update()
		{
			if (_updateOffset || _updateScale)
			{
				UpdateRule(m_scale, m_offset);
				_updateScale = false;
			}
		}

      

		/// <summary>
		/// OnGUI can run several times per frame, so brush drawing and the AddGL callbacks also run
		/// once per GUI event.
		/// </summary>
		void OnGUI()
		{
            

            if (EditorBrush.Current != null)
			{
                _updateBrushColoed = IsCursorInView(Input.mousePosition);
				Vector2 mpos_tmp = GetPosInPanel(Input.mousePosition);
				EditorBrush.Current.DrawArea(mpos_tmp);
			}

			if (EditorBrush.Current == null || EditorBrush.Current.BrushType != EChipType.CT_Background)
			{
				// The brush range image is shown only for background brushes; any other brush, or
				// no brush, hides it.
				_brushArea.gameObject.SetActive(false);
			}


			foreach (Action action in _actions)
			{
				action();
			}

		}
		#endregion

		/// <summary>
		/// Strict comparisons, so a point exactly on the chessboard border counts as outside.
		/// </summary>
		bool IsCursorInView(Vector2 mousPos)
		{
			Vector2 mpos_tmp;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, mousPos, DisplayResolution.GameViewUtils.Instance.UI_Camera, out mpos_tmp);
			if (mpos_tmp.x > _rectTransform.rect.min.x)
			{
				if (mpos_tmp.y > _rectTransform.rect.min.y)
				{
					if (mpos_tmp.x < _rectTransform.rect.max.x)
					{
						if (mpos_tmp.y < _rectTransform.rect.max.y)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
		}

		/// <summary>
		/// Middle button pans the board; any other button is passed to the current brush as a drag
		/// on the cell under the pointer.
		/// </summary>
		public void OnDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Middle)
			{
				_updateOffset = true;
				_contentTransform.anchoredPosition = _contentTransform.anchoredPosition += eventData.delta;

				// Pan is limited to ±40000 units times the zoom, so at zoom 0.5 the limit is
				// ±20000.
				float p_x = Mathf.Clamp(_contentTransform.anchoredPosition.x, -40000f * m_scale.y, 40000f * m_scale.y);
				float p_y = Mathf.Clamp(_contentTransform.anchoredPosition.y, -40000f * m_scale.y, 40000f * m_scale.y);

				_contentTransform.anchoredPosition = new Vector2(p_x, p_y);

				// Grid and cameras copy the clamped content position to stay aligned with it.
				_gridTransform.anchoredPosition = _contentTransform.anchoredPosition;

				_camerasTransform.anchoredPosition = _contentTransform.anchoredPosition;
				m_offset = _gridTransform.anchoredPosition;
			}
			else
			{
				Vector2 mpos_tmp = Vector2.zero;
				mpos_tmp = GetPosInPanel(eventData.position);
				if (EditorBrush.Current != null)
				{
					// Cell coordinates are floored values from GetPosInPanel, so the int casts
					// drop nothing.
					EditorBrush.Current.MouseUpdate(eventData.button, (int)mpos_tmp.x, (int)mpos_tmp.y, eventData.position);
				}
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			_updateOffset = false;
		}

		/// <summary>
		/// In cell-choosing state, a press picks a cell and is not given to the current brush.
		/// </summary>
		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			Vector2 mpos_tmp = GetPosInPanel(eventData.position);
			if(EditorStateMgr.Instance.GetCurrentStateType()==EditorStateType.choose_cell){
	          EditorBrush.ChooseCell(eventData.button, (int)mpos_tmp.x, (int)mpos_tmp.y, eventData.position);
			}
			else if (EditorBrush.Current != null)
			{
				EditorBrush.Current.MouseDown(eventData.button, (int)mpos_tmp.x, (int)mpos_tmp.y, eventData.position);
			}

		}

		public void OnPointerUp(PointerEventData eventData)
		{
			Vector2 mpos_tmp = Vector2.zero;
			mpos_tmp = GetPosInPanel(eventData.position);
			if (EditorBrush.Current != null)
			{
				EditorBrush.Current.MouseUp(eventData.button, (int)mpos_tmp.x, (int)mpos_tmp.y, eventData.position);
			}
		}



        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
		{
			// Entering the board only shows the range image when the current brush is a background
			// brush.
			_updateBrushRange = true;
			if (EditorBrush.Current != null && EditorBrush.Current.BrushType == EChipType.CT_Background)
			{
				_brushArea.gameObject.SetActive(true);
			}
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			_updateBrushRange = false;
			_brushArea.gameObject.SetActive(false);
		}



		/// <summary>
		/// Each scroll step changes zoom by 0.1 and the result is clamped; a zoom of 1.0 with
		/// scrollDelta.y of -2 becomes 0.8, and any further zoom-in stays at 1.
		/// </summary>
		public void OnScroll(PointerEventData eventData)
		{
			_updateScale = true;
			m_scale = m_scale + new Vector3(eventData.scrollDelta.y, eventData.scrollDelta.y, 0) * 0.1f;
			m_scale.x = Mathf.Clamp(m_scale.x, 0.4f, 1f);
			m_scale.y = Mathf.Clamp(m_scale.y, 0.4f, 1f);

			
			// Scale is applied to all three layers together so cells, grid lines and cameras keep
			// matching.
			_contentTransform.localScale = m_scale;
			_gridTransform.localScale = _contentTransform.localScale;
			_camerasTransform.localScale = _contentTransform.localScale;

		}



		//将屏幕坐标计算到当前网格面板的坐标
		public Vector2 GetMousePosInPanel(Vector2 ScreenPos)
		{
			// Returns the raw local point in the chessboard rect, without removing pan or zoom,
			// unlike GetPosInPanel.
			Vector2 mpos_tmp;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, ScreenPos, DisplayResolution.GameViewUtils.Instance.UI_Camera, out mpos_tmp);
			return mpos_tmp;
		}

		//返回鼠标点击点的网格坐标
		public Vector2 GetPosInPanel(Vector2 ScreenPos)
		{
			Vector2 mpos_tmp;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, ScreenPos, DisplayResolution.GameViewUtils.Instance.UI_Camera, out mpos_tmp);

			// Pan is removed before dividing by zoom times cell size, because anchoredPosition is
			// not affected by the content's own scale.
			mpos_tmp -= _contentTransform.anchoredPosition;
			mpos_tmp /= (DisplayResolution.GameViewUtils.Instance._EditorGridSize * m_scale.x);

			Vector2 mpos = Vector2.zero;
			// Flooring, not truncation, maps points just left of or below the origin to -1. With
			// 64-unit cells, zoom 1, no pan and a local point of (200, -10), the result is (3.125,
			// -0.156), which becomes cell (3, -1).
			mpos.x = Mathf.FloorToInt(mpos_tmp.x);
			mpos.y = Mathf.FloorToInt(mpos_tmp.y);
			return mpos;
		}

        /// <summary>
        /// Returns the centre of a cell in grid-layer units. With 64-unit cells, cell (2, 3) gives
        /// (128 + 32, 192 + 32) = (160, 224). The half size uses integer division.
        /// </summary>
        public Vector2 GetRealPosInPanel(float gridX, float gridY)
        {
            return new Vector2(gridX, gridY) * DisplayResolution.GameViewUtils.Instance._EditorGridSize + new Vector2(DisplayResolution.GameViewUtils.Instance._EditorGridSize/2, DisplayResolution.GameViewUtils.Instance._EditorGridSize/2);
        }



		private void UpdateRule(Vector2 p_scaler, Vector2 p_offset)
		{
			rule_top.UpdateRuler(p_scaler, p_offset);
			rule_left.UpdateRuler(p_scaler, p_offset);
		}

		/// <summary>
		/// Puts the board back at its starting pan with zoom 1, and sets both flags so the rulers
		/// refresh.
		/// </summary>
		public void RestChesBoradViewCenter()
		{
			_contentTransform.anchoredPosition = m_chessboradCenter;
			_contentTransform.localScale = Vector3.one;
			_gridTransform.anchoredPosition = _contentTransform.anchoredPosition;
			_gridTransform.localScale = _contentTransform.localScale;

			_camerasTransform.anchoredPosition = _contentTransform.anchoredPosition;
			_camerasTransform.localScale = _contentTransform.localScale;

			m_offset = _gridTransform.anchoredPosition;

			m_scale = _gridTransform.localScale;

			_updateOffset = true;
			_updateScale = true;
		}

		/// <summary>
		/// 在指定网格位置绘制刷子范围
		/// </summary>
		/// <param name="gridIndex">网格坐标</param>
		public void DrawBrushArea(Vector2 gridIndex, PBChip _chip=null, int width = 1, int height = 1)
		{
			// Bottom-left corner of the starting cell: the cell centre minus half a cell.
			Vector2 localPos = GetRealPosInPanel((int)gridIndex.x, (int)gridIndex.y) - new Vector2(DisplayResolution.GameViewUtils.Instance._EditorGridSize/2, DisplayResolution.GameViewUtils.Instance._EditorGridSize/2);
			Vector2 localw_h = localPos + new Vector2(DisplayResolution.GameViewUtils.Instance._EditorGridSize, DisplayResolution.GameViewUtils.Instance._EditorGridSize);

            //按照锚点和宽高设置画第一个刷子线的范围
			_brushArea.rectTransform.anchoredPosition = localPos;
            // The range image covers width by height cells, starting from that corner.
            _brushArea.rectTransform.sizeDelta = new Vector2(width * DisplayResolution.GameViewUtils.Instance._EditorGridSize, height * DisplayResolution.GameViewUtils.Instance._EditorGridSize);


			// The per-cell colour boxes are drawn only when a chip is given and the cursor is on
			// the board.
			if (_chip != null && _updateBrushColoed)
			{
				//为当前笔刷范围内的每个格子设置提示框颜色
				for (int i = 0; i < width; i++)
				{
					for (int j = 0; j < height; j++)
					{
						localPos = GetRealPosInPanel((int)gridIndex.x + i, (int)gridIndex.y + j) - new Vector2(DisplayResolution.GameViewUtils.Instance._EditorGridSize/2, DisplayResolution.GameViewUtils.Instance._EditorGridSize/2);
						localw_h = localPos + new Vector2(DisplayResolution.GameViewUtils.Instance._EditorGridSize, DisplayResolution.GameViewUtils.Instance._EditorGridSize);

                        //由局部坐标转为屏幕坐标
						localPos = _gridTransform.TransformPoint(localPos);
						localw_h = _gridTransform.TransformPoint(localw_h);
						localPos = RectTransformUtility.WorldToScreenPoint(DisplayResolution.GameViewUtils.Instance.UI_Camera, localPos);
						localw_h = RectTransformUtility.WorldToScreenPoint(DisplayResolution.GameViewUtils.Instance.UI_Camera, localw_h);

						//计算屏幕坐标的长宽
						Vector2 reLoc = localw_h - localPos;

						// The rect runs from the bottom-left screen point, with the screen-space
						// difference between the two corners as its size.
						Rect rectx = new Rect(localPos, reLoc);
						Color ColorArea = GetBrushAreaColor((int)gridIndex.x + i, (int)gridIndex.y + j, _chip);

                        //绘制当前的提示框
						EditorDrawUtils.DrawRect(rectx, ColorArea);
					}
				}
			}
		}



		/// <summary>
		/// 绘制墙边缘笔刷线
		/// </summary>
		/// <param name="lineDir">Line dir.</param>
		public void DrawLine(int lineDir, Vector2 gridIndx)
		{
			// lineDir picks a cell side: 0 is the top, 1 is the right, 2 is the bottom and 3 is
			// the left. Any other value leaves all four points at zero.
			int gridSize = DisplayResolution.GameViewUtils.Instance._EditorGridSize;
			Vector2 pos_loacal = MonoBehaviourSingle<EditorGridSet>.Instance.GetRealPosInPanel(gridIndx.x, gridIndx.y);
			// pos_loacal becomes the bottom-left corner of the cell.
			pos_loacal.x -= gridSize * 0.5f;
			pos_loacal.y -= gridSize * 0.5f;

			//以下是线的四个顶点
			Vector3 pos_A = new Vector3();
			Vector3 pos_B = new Vector3();
			Vector3 pos_C = new Vector3();
			Vector3 pos_D = new Vector3();

			float width = DisplayResolution.GameViewUtils.Instance._wallBrushWidth;

			switch (lineDir)
			{
				case 0:
					// Top side: A and B lie half the wall width above the top edge, and C and D
					// one width below them, so the band is centred on the edge.
					pos_A.x = pos_loacal.x;
					pos_A.y = pos_loacal.y + gridSize;
					pos_A.y += width * 0.5f;

					pos_C = pos_A;
					pos_C.y -= width;

					pos_B.x = pos_loacal.x + gridSize;
					pos_B.y = pos_loacal.y + gridSize;
					pos_B.y += width * 0.5f;

					pos_D = pos_B;
					pos_D.y -= width;
					break;
				case 1:
					// Right side, running from the top-right corner to the bottom-right corner,
					// centred on x equal to the right edge.
					pos_A.x = pos_loacal.x + gridSize;
					pos_A.y = pos_loacal.y + gridSize;
					pos_A.x += width * 0.5f;

					pos_C = pos_A;
					pos_C.x -= width;

					pos_B.x = pos_loacal.x + gridSize;
					pos_B.y = pos_loacal.y;
					pos_B.x += width * 0.5f;

					pos_D = pos_B;
					pos_D.x -= width;
					break;
				case 2:
					// Bottom side, centred on the bottom edge, with C and D raised by the width.
					pos_A.x = pos_loacal.x;
					pos_A.y = pos_loacal.y;
					pos_A.y -= width * 0.5f;

					pos_C = pos_A;
					pos_C.y += width;

					pos_B.x = pos_loacal.x + gridSize;
					pos_B.y = pos_loacal.y;
					pos_B.y -= width * 0.5f;

					pos_D = pos_B;
					pos_D.y += width;
					break;
				case 3:
					// Left side, running from the bottom-left corner to the top-left corner,
					// centred on the left edge.
					pos_A.x = pos_loacal.x;
					pos_A.y = pos_loacal.y;
					pos_A.x -= width * 0.5f;

					pos_C = pos_A;
					pos_C.x += width;

					pos_B.x = pos_loacal.x;
					pos_B.y = pos_loacal.y + gridSize;
					pos_B.x -= width * 0.5f;

					pos_D = pos_B;
					pos_D.x += width;
					break;
				default:
					break;
			}
			// All four corners are converted to screen points before drawing, the same way as in
			// DrawBrushArea.
			pos_A = _gridTransform.TransformPoint(pos_A);
			pos_B = _gridTransform.TransformPoint(pos_B);

			pos_A = RectTransformUtility.WorldToScreenPoint(DisplayResolution.GameViewUtils.Instance.UI_Camera, pos_A);
			pos_B = RectTransformUtility.WorldToScreenPoint(DisplayResolution.GameViewUtils.Instance.UI_Camera, pos_B);

			pos_C = _gridTransform.TransformPoint(pos_C);
			pos_C = RectTransformUtility.WorldToScreenPoint(DisplayResolution.GameViewUtils.Instance.UI_Camera, pos_C);
			pos_D = _gridTransform.TransformPoint(pos_D);
			pos_D = RectTransformUtility.WorldToScreenPoint(DisplayResolution.GameViewUtils.Instance.UI_Camera, pos_D);
			EditorDrawUtils.DrawRect(pos_A, pos_B, pos_C, pos_D);

		}

		/// <summary>
		/// Registers a callback for OnGUI; RemoveGL must be given the same delegate instance to
		/// take it out.
		/// </summary>
		public void AddGL(Action antion)
		{
			_actions.Add(antion);
		}

		public void RemoveGL(Action antion)
		{
			_actions.Remove(antion);
		}

		#region Private Function
        /// <summary>
        /// Red when the cell does not exist, when JustCheckLayer refuses the chip, when a layer
        /// already holds this chip, or when the cell belongs to a master cell; otherwise green.
        /// </summary>
        private Color GetBrushAreaColor(int x, int y, PBChip chip)
		{
            Cell cell = EditorLevelDataMgr.Instance.GetBoardCell(x, y);
			bool flag = false;
			if (cell != null)
			{
				foreach (PBCellLayer layer in cell.cell_layers)
				{
					if (layer.chip_id == chip.chip_id)
					{
						flag = true;
						break;
					}
				}
			}
			if (cell == null || !cell.JustCheckLayer(chip) || flag || (cell.mastercell != null))
            {
				return DisplayResolution.GameViewUtils.Instance.UI_Color.red;
			}
			else
			{
				return DisplayResolution.GameViewUtils.Instance.UI_Color.green;
			}
		}

		/// 查找特定名称的物体
		/// 以transform为根节点
		/// 名称为childName
		/// 如果找到了，返回GameObject对象
		/// 没有找到返回null
		GameObject FindChild(Transform transform,string childName)
		{
			//child 为 root的子节点
			var child = transform.Find(childName);
			//找到
			if(child)
			{
				// Depth-first search: direct children are checked by name before descending into
				// each child in turn, so a shallower match wins.
				return child.gameObject;
			}
			GameObject find = null;
			for(int i = 0; i < transform.childCount; ++i)
			{
				child = transform.GetChild(i);
				find = FindChild(child,childName);
				if(find)
				{
					return find;
				}
			}
			return null;
		}

		/// <summary>
		/// 加入缓存 防止激活未开启的spine
		/// </summary>
		private void InsertEdgesData(Dictionary<ESpineType, List<EdgesData>> p_edges_data, ESpineType p_type, EdgesData p_data)
        {
			// Keeps at most one entry per position for each type: a second entry at a taken
			// position is dropped, and the first insert for a type creates its list.
			List<EdgesData> list = null;
            if (p_edges_data.TryGetValue(p_type, out list))
            {
				bool has = false;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].m_pos.Equal(p_data.m_pos))
					{
						has=true;
						break;
					}
				}
				if (!has)
				{
					p_edges_data[p_type].Add(p_data);
				}
			}
            else
            {
				list = new List<EdgesData>();
				list.Add(p_data);
				p_edges_data.Add(p_type, list);
			}
		}

		/// <summary>
		/// 存在同名
		/// </summary>
		/// <returns> 1同名 0重名 -1不存在</returns>
		private int HaveEdgesName(ESpineType p_type, string p_name, Pos p_pos, out EdgesData p_out)
        {
			p_out = null;
			List<EdgesData> list = null;
			// Only the first entry at the given position is examined.
			if (m_edges_data.TryGetValue(p_type, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (p_pos.Equal(list[i].m_pos))
					{
						if (list[i].m_name == p_name)
						{
							return 1;
						}
						else
						{
							p_out = list[i];
							return 0;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Hands every spine of the type back to SpineManager's cache and empties the list; a
		/// missing type gets an empty list.
		/// </summary>
		private void ClearEdgesData(ESpineType p_type)
		{
			List<EdgesData> list = null;
			if (m_edges_data.TryGetValue(p_type, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					SpineManager.Instance.AddCache(list[i].m_spine);
				}
				list.Clear();
			}
            else
            {
				list = new List<EdgesData>();
				m_edges_data.Add(p_type, list);
            }
		}

		public void ClearEdgesAll()
		{
			ClearEdgesData(ESpineType.FoamSet);
			ClearEdgesData(ESpineType.JellySet);
			ClearEdgesData(ESpineType.RedCarpetSet);
			ClearEdgesData(ESpineType.Edge);
		}

        /// <summary>
        /// Rebuilds the border pieces of one type for the whole board from the cells returned by
        /// EditorLevelDataMgr.
        /// </summary>
        public void SetEdges(PBChip chip, ESpineType p_type, string root)
        {
			int width;
			int height;
			int x;
			int y;
			GameObject _root = getEdgesRoot(root, out width, out height, out x, out y);
			if (_root != null)
			{
				// Every cached piece starts as stale; pieces that are reused or newly made are
				// flagged again, and RemoveMoreData drops the rest.
				ClearFlag( p_type);
				// Loops over lattice corners, (width + 1) by (height + 1), not over cells, so the
				// outer edges on every side are covered.
				for (int i = 0; i < width + 1; i++)
				{
					for (int j = 0; j < height + 1; j++)
					{
						int flag = 0;
						// Four-bit mask of the cells touching the corner: 1 is upper-left, 2 is
						// upper-right, 4 is lower-right and 8 is lower-left. Edge counts any
						// existing cell; the other types count only cells with a layer of this
						// chip.
						if (p_type == ESpineType.Edge)
						{
							if (EditorLevelDataMgr.Instance.GetBoardCell(i + x - 1, j + y)!=null)
							{
								flag |= 0x00000001;
							}
							if (EditorLevelDataMgr.Instance.GetBoardCell(i + x, j + y)!=null)
							{
								flag |= 0x00000002;
							}
							if (EditorLevelDataMgr.Instance.GetBoardCell(i + x, j + y - 1)!=null)
							{
								flag |= 0x00000004;
							}
							if (EditorLevelDataMgr.Instance.GetBoardCell(i + x - 1, j + y - 1)!=null)
							{
								flag |= 0x00000008;
							}
						} 
						else
                        {
							Cell cell = EditorLevelDataMgr.Instance.GetBoardCell(i + x - 1, j + y);
							if (cell != null && cell.cell_layers.Find(c => c.chip_id == chip.chip_id) != null)
							{
								flag |= 0x00000001;
							}
							cell = EditorLevelDataMgr.Instance.GetBoardCell(i + x, j + y);
							if (cell != null && cell.cell_layers.Find(c => c.chip_id == chip.chip_id) != null)
							{
								flag |= 0x00000002;
							}
							cell = EditorLevelDataMgr.Instance.GetBoardCell(i + x, j + y - 1);
							if (cell != null && cell.cell_layers.Find(c => c.chip_id == chip.chip_id) != null)
							{
								flag |= 0x00000004;
							}
							cell = EditorLevelDataMgr.Instance.GetBoardCell(i + x - 1, j + y - 1);
							if (cell != null && cell.cell_layers.Find(c => c.chip_id == chip.chip_id) != null)
							{
								flag |= 0x00000008;
							}
						}
						int max = 0x0F;

						// Spine asset is the chip's first grade resource; the skin name comes from
						// the mask.
						string white_skin = chip.grade_resource[0];
						string name = string.Empty;
						switch (p_type)
						{
							case (ESpineType.Edge):
								name = string.Format("{0}", flag);
								break;
							case (ESpineType.RedCarpetSet):
								name = string.Format("redcarpet_path_set_{0}", flag);
								break;
							case (ESpineType.FoamSet):
								name = string.Format("foam_set_{0}", flag);
								break;
						}
						
						// Masks 0 (no cell touches) and 15 (all four cells touch) need no border
						// piece and are skipped.
						if (flag > 0 && flag < max)
						{
                            // Pos is relative to the board offset, not an absolute cell
                            // coordinate.
                            Pos pos = new Pos(i, j);

							EdgesData edges_data;
							int id = HaveEdgesName(p_type, name, pos, out edges_data);
							//存在同名
							if (id == 1)
                            {
								SetEdgesFlag(pos, p_type);
								continue;
							}
							//重名
							else if (id == 0)
							{
								SpineManager.Instance.AddCache(edges_data.m_spine);
								// The old piece has to leave the list first, because
								// InsertEdgesData ignores a second entry at the same position.
								m_edges_data[p_type].Remove(edges_data);

							}
							
							SpineInstance _spine = (SpineManager.Instance).GetSpineInstance(white_skin, p_type, LayerMask.NameToLayer("ChessBoard"));
							_spine.SetSkin(name);
							_spine.SetOrder(SingletonBase<EditorChipResourceMgr>.Instance.GetOrderLayer(chip.chip_id) + 1);

							_spine.SetParent(_root.transform);
							var wsize = (DisplayResolution.GameViewUtils.Instance.FinalyChipSize/ DisplayResolution.GameViewUtils.Instance._EditorGridSize);
							Vector3 scale = new Vector3(wsize.x, wsize.y, wsize.z);
							_spine.SetScale(scale);
							// Evaluates to (i − 0.5, j − 0.5, 1) in cell units under the root.
							// Since the root sits at the centre of the offset cell, corner (0, 0)
							// lands on that cell's bottom-left corner.
							_spine.SetLocalPostion((new Vector3((float)i, (float)j, 1) + new Vector3((float)(i - 1), (float)(j - 1), 1)) * 0.5f);
							EdgesData temp = new EdgesData();
							temp.m_pos = pos;
							temp.m_spine = _spine;
							temp.m_name = name;
							temp.m_flag = true;
							InsertEdgesData(m_edges_data, p_type, temp);
						}
					}
				}
				// Pieces still unflagged were not needed for the current board and go back to the
				// cache.
				RemoveMoreData(p_type);
			}
		}

		private void SetEdgesFlag(Pos p_pos, ESpineType p_type)
        {
			List<EdgesData> list = null;
			if (m_edges_data.TryGetValue(p_type, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (p_pos.Equal(list[i].m_pos))
					{
						list[i].m_flag = true;
						return;
					}
				}
			}
		}


        /// <summary>
        /// Marks every cached piece of a type as unused before a rebuild.
        /// </summary>
        private void ClearFlag(ESpineType p_type)
        {
			List<EdgesData> list = null;
			if (m_edges_data.TryGetValue(p_type, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					list[i].m_flag =false;
				}
			}
		}

		private void RemoveMoreData(ESpineType p_type)
        {
			List<EdgesData> list = null;
			if (m_edges_data.TryGetValue(p_type, out list))
			{
				// Walks backwards so removing items does not skip the next one.
				for (int i = list.Count -1 ; i >= 0; i--)
				{
					if (!list[i].m_flag)
					{
						SpineManager.Instance.AddCache(list[i].m_spine);
						list.Remove(list[i]);
					}
				}
			}
		}

		/// <summary>
		/// 获取边框类的父节点
		/// </summary>
		public GameObject getEdgesRoot(string root_name, out int chessboardwidth, out int chessboardheight, out int offset_x, out int offset_y)
		{
			// Ranges are recalculated before the offset and size are read. When the board has no
			// cells, null is returned, but the out values are still set.
			EditorLevelDataMgr.Instance.AutoCaculatRange();

			offset_x = EditorLevelDataMgr.Instance.CurrentLevel.level_chessboard.offset_x;
			offset_y = EditorLevelDataMgr.Instance.CurrentLevel.level_chessboard.offset_y;
			chessboardwidth = EditorLevelDataMgr.Instance.CurrentLevel.level_chessboard.width;
			chessboardheight = EditorLevelDataMgr.Instance.CurrentLevel.level_chessboard.height;

			if (EditorLevelDataMgr.Instance.CurrentLevel.level_chessboard.level_cells.Count <= 0)
			{
				return null;
			}

			// Reuses a root with this name anywhere under content, or creates one.
			GameObject _root = FindChild(_contentTransform.transform, root_name);


            if (_root == null)
			{
				_root = new GameObject(root_name);
			}
			_root.transform.SetParent(_contentTransform.transform);
			// The root is scaled by the cell size, so one local unit under it equals one cell.
			_root.transform.localScale = new Vector3(DisplayResolution.GameViewUtils.Instance._EditorGridSize, DisplayResolution.GameViewUtils.Instance._EditorGridSize, 1);
			EditorLevelDataMgr.Instance.CurrentLevel.level_chessboard.AutoCaculatio();
			// The root origin is the centre of the cell at the board offset.
			Vector3 pos = GetRealPosInPanel(offset_x, offset_y);
			_root.transform.localPosition = new Vector3(pos.x, pos.y, 1);
			
			return _root;
		}


		/// <summary>
		/// Packs the chessboard rect in world space as (minX, maxX, minY, maxY), not as (x, y,
		/// width, height).
		/// </summary>
		public Vector4 GetChessBoardRectWorldPos()
		{
			Vector3 v1 = _rectTransform.TransformPoint(_rectTransform.rect.min);
			Vector3 v2 = _rectTransform.TransformPoint(_rectTransform.rect.max);
			Vector4 rect = new Vector4(v1.x,  v2.x,v1.y,v2.y);
			return rect;
		}
		#endregion

	}
}
