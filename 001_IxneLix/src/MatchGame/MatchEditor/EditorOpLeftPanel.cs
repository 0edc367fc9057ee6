/*
 * Runs the editor's left toolbar, which handles login, entering the game, statistics and saving,
 * and rebuilds the editor board when level data finishes loading. When UI_LEVEL_DATA_LOAD_END
 * fires, OnLoadEnd clears the loaded data, pushes a board reset and starts one DrawLayer coroutine
 * per cell. Each coroutine places that cell's chips in stages with short waits between them, then
 * increments m_drawlayerorder. Update calls ResetPathData once that counter reaches the cell
 * count. Running a level goes through PassCheckForSaveLevel, then LevelManager.SaveLevel, then
 * RunLevel; Start's event registration is undone in OnDestroy, which also stops any unfinished
 * coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using DisplayResolution;
using UnityEngine.UI;
using IxneLix.Common;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    //save,about,run
    public class EditorOpLeftPanel : UIBase
    {
        private const string m_RootPath = "Levels/";
        /// <summary>
        /// Counts DrawLayer coroutines that have reached their end. Update compares it with
        /// m_totleCellCount and sets it back to 0 after the reset.
        /// </summary>
        private int m_drawlayerorder = 0;
        /// <summary>
        /// Holds the cell count of the last loaded board. While it is 0, Update never resets path
        /// data, so a board with no cells triggers no reset.
        /// </summary>
        private int m_totleCellCount = 0;
        private byte[] m_LevelCapture;
        
        private Button LoginButton;
        private Button EnterButton;
        private Button DetailsButton;
        private Button infoBtn;
        private Button saveBtn;
        
        /// <summary>
        /// The child paths under ControlBtns must exist on this panel. If Find returns null, the
        /// GetComponent call on it throws.
        /// </summary>
        void Start()
        {
            ClientEventManager eventManager = MonoBehaviourSingle<ClientEventManager>.instance;

            LoginButton = transform.Find("ControlBtns/login").GetComponent<Button>();
            EnterButton = transform.Find("ControlBtns/enter_game").GetComponent<Button>();
            
            infoBtn = transform.Find("ControlBtns/info").GetComponent<Button>();
            saveBtn = transform.Find("ControlBtns/save").GetComponent<Button>();
            
            // The info button pushes BEFORE_DELETE_LEVEL first and only then opens the statistics
            // panel.
            infoBtn.onClick.AddListener(() =>
            {
                MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(ClientEventType.BEFORE_DELETE_LEVEL);
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI("EditorStatisticsPanel");
            });
            LoginButton.onClick.AddListener(() =>
            {
                OnLogin();
            });

            EnterButton.onClick.AddListener(() =>
            {
                OnEnterGame();
            });
            
            saveBtn.onClick.AddListener(() =>
            {
                SaveLevelData();
            });
            
            // OnDestroy must unregister this same OnLoadEnd handler, or the event manager keeps a
            // reference to this destroyed panel.
            eventManager.RegisterEvent(ClientEventType.UI_LEVEL_DATA_LOAD_END, OnLoadEnd);
        }

        void Update()
        {
            // Fires once per load: with 40 cells, the 40th finished coroutine makes the counter
            // 40, ResetPathData runs, and the counter returns to 0, so later frames skip this
            // branch.
            if (m_totleCellCount > 0 && m_drawlayerorder >= m_totleCellCount)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().ResetPathData();
                m_drawlayerorder = 0;
            }
        }

        void OnDestroy()
        {
            ClientEventManager eventManager = MonoBehaviourSingle<ClientEventManager>.instance;

            eventManager.UnRegisterEvent(ClientEventType.UI_LEVEL_DATA_LOAD_END, OnLoadEnd);
            StopAllCoroutines();
        }

        /// <summary>
        /// Returns false and shows a tip when EventCount reports no chips of ID 0. Otherwise it
        /// fills derived data and asks EditorLevelDataMgr whether the level can run. On failure,
        /// is_err picks the plain tip; any other failure uses the tip overload that takes 1007 and
        /// the save type.
        /// </summary>
        public bool PassCheckForSaveLevel(ESaveType P_SaveType)
        {
            if (SingletonBase<EventCount>.GetInstance().GetCountByChipID(0) <= 0)
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("Can't find Cell!!!");
                return false;
            }

            // FillData must run before CheckRunGame so the check sees the freshly computed range,
            // camera data and birth-point cells.
            FillData();
            string err;
            bool is_err;
            bool flag = CheckRunGame(out err, out is_err);

            if (!flag) 
            {
                if (is_err)
                {
                    SingletonBase<EditorUIMgr>.GetInstance().ShowTip(err);
                }
                else
                {
                    SingletonBase<EditorUIMgr>.GetInstance().ShowTip(err, 1007, P_SaveType);
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Recomputes the board range, then the camera data, then hands the current cells and
        /// default birth pattern to UtilLayer. The camera step follows the range step.
        /// </summary>
        private void FillData()
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().AutoCaculatRange();
            SingletonBase<EditorLevelDataMgr>.GetInstance().SetCameraData();
            SingletonBase<UtilLayer>.GetInstance().SetCellsFromBirthPoint(SingletonBase<EditorLevelDataMgr>.GetInstance().ListCells, SingletonBase<EditorLevelDataMgr>.GetInstance().DefaultBirthPattern);
        }

        #region 棋盘数据载入完毕
        /// <summary>
        /// Expects parameter 0 of the event to be a LevelChessBoard. StartCoroutine runs each
        /// DrawLayer up to its first yield at once, so every cell's initial chip is placed before
        /// the SetEdge calls below. All later stages run in the following frames.
        /// </summary>
        void OnLoadEnd(ClientEvent eve)
        {
            SingletonBase<EditorLevelDataMgr>.GetInstance().ClearLoadedData();
            var chessBoard = eve.GetParameter<LevelChessBoard>(0);
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(ClientEventType.UI_EDITOR_RESET_BOARD);
            // Set before any coroutine starts so that Update compares finished coroutines against
            // the new board's total rather than the previous one.
            m_totleCellCount = chessBoard.level_cells.Count;
            
            for (int c = 0; c < chessBoard.level_cells.Count; ++c)
            {
                StartCoroutine(DrawLayer(chessBoard.level_cells[c]));
            }
            
            PBChip t_backgroupd_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Background);
            PBChip t_foam_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Foam);
            PBChip t_red_carpet_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpetPath);
            PBChip t_jelly_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Jelly);
            // Edges are built for the background chip under the cell side root and for the foam
            // chip under the foam root.
            UtilLayer.SetEdge(t_backgroupd_chip, ESpineType.Edge, GameViewUtils.cell_side_root);
            UtilLayer.SetEdge(t_foam_chip, ESpineType.FoamSet, GameViewUtils.foamset_root);
        }

        /// <summary>
        /// Loads one cell in stages: initial chip, a 0.5 s wait, the UI_EDITOR_ADD_CELL event, then
        /// birth point, collection point, teleporter, conveyor link and extra layers. Each stage
        /// records the chip's group index in filled_layers_id without duplicates.
        /// </summary>
        IEnumerator DrawLayer(Cell p_cell)
        {
            PBChip cell_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(p_cell.init_chip_id);
            if (cell_chip != null) 
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().LoadPlace(p_cell.cell_pos.x, p_cell.cell_pos.y, cell_chip, p_cell);
                // Keeps filled_layers_id free of duplicates. A group index already present is not
                // added again.
                if (!p_cell.filled_layers_id.Contains((int)cell_chip.group_index))
                {
                    p_cell.filled_layers_id.Add((int)cell_chip.group_index);
                }
            }

            // Every cell coroutine started in the same frame waits here together, so all cells
            // reach the add-cell event at about the same time.
            yield return new WaitForSeconds(0.5f);
            
            // The event payload is ordered x, y, gravity_side. Listeners read it in that order.
            List<object> t_obj = new List<object>();
            t_obj.Add(p_cell.cell_pos.x);
            t_obj.Add(p_cell.cell_pos.y);
            t_obj.Add(p_cell.gravity_side);
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(ClientEventType.UI_EDITOR_ADD_CELL, t_obj.ToArray());

            if (p_cell.birth_point != null) 
            {
                PBChip birthPointChip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(p_cell.birth_point.pattern_type);
                if (birthPointChip != null)
                {
                    // The birth-point manager's brush type and pattern index are written before
                    // LoadPlace. They keep the values of the last cell loaded with a birth point.
                    SingletonBase<EditorBrithPointMgr>.GetInstance()._currentBrushType = birthPointChip.chip_type;
                    SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index = (int)p_cell.birth_point.pattern_id;
                    SingletonBase<EditorLevelDataMgr>.GetInstance().LoadPlace(p_cell.cell_pos.x, p_cell.cell_pos.y, birthPointChip, p_cell);
                    
                    if (!p_cell.filled_layers_id.Contains((int)birthPointChip.group_index))
                    {
                        p_cell.filled_layers_id.Add((int)birthPointChip.group_index);
                    }
                }
            }
            yield return new WaitForSeconds(0.01f);
            if (p_cell.collection_point)
            {
                PBChip collectPointChip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_CollectionEntry);
                if (collectPointChip != null)
                {
                    SingletonBase<EditorLevelDataMgr>.GetInstance().LoadPlace(p_cell.cell_pos.x, p_cell.cell_pos.y, collectPointChip, p_cell);
                    if (!p_cell.filled_layers_id.Contains((int)collectPointChip.group_index))
                    {
                        p_cell.filled_layers_id.Add((int)collectPointChip.group_index);
                    }
                }
            }
            yield return new WaitForSeconds(0.01f);
            // Places a temporary PortalIn chip on this cell, carrying only a type and group index.
            // If that succeeds, the same object is retyped as PortalOut and placed at the
            // teleporter target. Both placements must succeed before SetPortal links the two
            // cells.
            if (p_cell.teleporter != null)
            {
                PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                PBChip t_temp_chip = new PBChip();
                t_temp_chip.chip_type = EChipType.CT_PortalIn;
                t_temp_chip.group_index = t_chip.group_index;
                if (SingletonBase<EditorLevelDataMgr>.GetInstance().Place(p_cell.cell_pos.x, p_cell.cell_pos.y, t_temp_chip, true))
                {
                    t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalOut);
                        
                    t_temp_chip.chip_type = EChipType.CT_PortalOut;
                    t_temp_chip.group_index = t_chip.group_index;
                    
                    if (SingletonBase<EditorLevelDataMgr>.GetInstance().Place(p_cell.teleporter.x, p_cell.teleporter.y, t_temp_chip, true))
                    {
                        SingletonBase<EditorLevelDataMgr>.GetInstance().SetPortal(p_cell.cell_pos, p_cell.teleporter);
                    }
                    else
                    {
                        // The temporary chip currently holds PortalOut values, so it is switched
                        // back to PortalIn before Remove. The entrance placed above is then taken
                        // off, and no entrance is left without an exit.
                        t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                        t_temp_chip.chip_type = EChipType.CT_PortalIn;
                        t_temp_chip.group_index = t_chip.group_index;
                        SingletonBase<EditorLevelDataMgr>.GetInstance().Remove(p_cell.cell_pos.x, p_cell.cell_pos.y, t_temp_chip);
                    }
                }
            }
            yield return new WaitForSeconds(0.01f);
            // Links this cell to BeltTranslatePos using the conveyor-link chip.
            if (p_cell.BeltTranslatePos != null)
            {
                PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_ConveyorBeltLink);
                SingletonBase<EditorLevelDataMgr>.GetInstance().PlaceLink(p_cell.cell_pos, p_cell.BeltTranslatePos, t_chip);
            }
            yield return new WaitForSeconds(0.01f);
            if (p_cell.cell_layers != null)
            {
                for (int index = 0; index < p_cell.cell_layers.Count; index++)
                {
                    PBChip t_layer_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(p_cell.cell_layers[index].chip_id);
                    if (t_layer_chip != null)
                    {
                        // A wall layer becomes one LoadWall call per side whose grade is not -1,
                        // and the side number is its list position. Grades [-1, 2, -1, 1] give
                        // walls on sides 1 (grade 2) and 3 (grade 1).
                        if (t_layer_chip.chip_type == EChipType.CT_Wall)
                        {
                            var sides = p_cell.cell_layers[index].sides;
                            if (sides != null)
                            {
                                for (int i = 0; i < sides.Count; i++)
                                {
                                    if (sides[i].grade != -1)
                                    {
                                        SingletonBase<EditorLevelDataMgr>.GetInstance().LoadWall(p_cell.cell_pos.x, p_cell.cell_pos.y, i, sides[i].grade);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For init-group or init-random chips, the random-chip manager's brush
                            // and pattern index are set from this layer before LoadPlace.
                            if (t_layer_chip.chip_type == EChipType.CT_InitGroup || t_layer_chip.chip_type == EChipType.CT_InitRandom)
                            {
                                SingletonBase<EditorRandomChipManager>.GetInstance()._currentBrushType = t_layer_chip.chip_type;
                                SingletonBase<EditorRandomChipManager>.GetInstance()._select_index = (int) p_cell.cell_layers[index].birth_pattern_id;
                            }
                            SingletonBase<EditorLevelDataMgr>.GetInstance().LoadPlace(p_cell.cell_pos.x, p_cell.cell_pos.y, t_layer_chip, p_cell);
                            // A 1x2 case also marks its group on the cell at y+1, and a 2x1 case
                            // below marks it on the cell at x+1. If no such neighbour exists,
                            // nothing is marked.
                            if (t_layer_chip.chip_type == EChipType.CT_Case1x2)
                            {
                                //获取此格子相邻
                                Cell t_nextcell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(p_cell.cell_pos.x, p_cell.cell_pos.y + 1);
                                if (t_nextcell != null)
                                {
                                    if (!t_nextcell.filled_layers_id.Contains((int)t_layer_chip.group_index))
                                    {
                                        t_nextcell.filled_layers_id.Add((int)t_layer_chip.group_index);
                                    }
                                }
                            }

                            if (t_layer_chip.chip_type == EChipType.CT_Case2x1)
                            {
                                //获取此格子相邻
                                Cell t_nextcell = SingletonBase<EditorLevelDataMgr>.GetInstance().GetBoardCell(p_cell.cell_pos.x + 1, p_cell.cell_pos.y);
                                if (t_nextcell != null)
                                {
                                    if (!t_nextcell.filled_layers_id.Contains((int)t_layer_chip.group_index))
                                    {
                                        t_nextcell.filled_layers_id.Add((int)t_layer_chip.group_index);
                                    }
                                }
                            }
                            // The group index is recorded only for non-wall layers. Wall layers
                            // never add to filled_layers_id.
                            if (!p_cell.filled_layers_id.Contains((int)t_layer_chip.group_index))
                            {
                                p_cell.filled_layers_id.Add((int)t_layer_chip.group_index);
                            }

                            // Only non-wall layers wait between placements.
                            yield return new WaitForSeconds(0.01f);
                        }
                    }
                }
            }
            // Incremented only after every stage has run. Update relies on this count to know when
            // all cells are loaded.
            m_drawlayerorder++;
            // Yielding an int behaves like yielding null in Unity, so the coroutine ends one frame
            // later.
            yield return 1;
        }
        #endregion

        #region 运行
        /// <summary>
        /// Forwards to EditorLevelDataMgr. is_err separates plain errors from the case shown with
        /// the save-type tip.
        /// </summary>
        public bool CheckRunGame(out string p_err, out bool is_err)
        {
            return SingletonBase<EditorLevelDataMgr>.GetInstance().CheckLevelDataRunable(out p_err, out is_err);
        }

        /// <summary>
        /// An empty or null username opens the login panel. Any other username goes straight to the
        /// level list.
        /// </summary>
        public void OnLogin()
        {
            if (string.IsNullOrEmpty(IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().GetUsername()))
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UILoginPanel");
            }
            else
            {
                OnOpenLevelFromList();
            }
        }

        /// <summary>
        /// The first time, the panel syncs with LevelManager and shows the list only if the
        /// callback reports success. Only then is has_open_panel set, so a failed sync is tried
        /// again on the next click. Later clicks open the list without syncing.
        /// </summary>
        public void OnOpenLevelFromList()
        {
            if (!IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().has_open_panel)
            {
                IxneLix.Common.Utility.MonoBehaviourSingle<LevelManager>.GetInstance().Sync(delegate(bool ok)
                {
                    if (ok)
                    {
                        SingletonBase<EditorUIMgr>.GetInstance().ShowUI("LevelListPanel");
                        MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(ClientEventType.BEFORE_DELETE_LEVEL);
                        MonoBehaviourSingle<LevelManager>.GetInstance().has_open_panel = true;
                    }
                });
            }
            else
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowUI("LevelListPanel");
            }
        }


        public void OnPreLevel()
        {
            MonoBehaviourSingle<LevelManager>.GetInstance().SetPreLevel();
        }

        public void OnNextLevel()
        {
            MonoBehaviourSingle<LevelManager>.GetInstance().SetNextLevel();
        }

        public void OnNewLevel()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UINewLevelPanel");
        }

        public void OnShowReplayUI()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowUI("UIReplayPanel");
        }

        /// <summary>
        /// The level is saved only after the run check passes, and it is run only after being
        /// saved. A failed check returns before either step.
        /// </summary>
        public void OnEnterGame()
        {
            if (!PassCheckForSaveLevel(ESaveType.ESave_Run)) return;
            MonoBehaviourSingle<LevelManager>.GetInstance().SaveLevel();
            RunLevel();
        }

        /// <summary>
        /// Pushes BEFORE_DELETE_LEVEL, clears event counts, and passes the editor's current level
        /// to GlobalProfileData. It then sets the game display size and loads the Portrait_Game
        /// scene, so the level data is stored before the scene changes.
        /// </summary>
        public void RunLevel()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(ClientEventType.BEFORE_DELETE_LEVEL);
            SingletonBase<EventCount>.GetInstance().Clear();
            SingletonBase<GlobalProfileData>.GetInstance().SetLevelData(SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel);
            SingletonBase<GameViewUtils>.GetInstance().SetDisplaySize(GameViewUtils.GameDisplayWidth, GameViewUtils.GameDisplayHeigth);
            SceneMgr.Instance.LoadScene("Portrait_Game");
        }
        #endregion

        #region 保存
        /// <summary>
        /// Calls WithOutUnlockLevel only when LevelManager grants edit permission. Otherwise it
        /// shows a lock tip and saves nothing.
        /// </summary>
        public void SaveLevelData()
        {
            if (MonoBehaviourSingle<LevelManager>.GetInstance().HasEditPermission())
            {
                MonoBehaviourSingle<LevelManager>.GetInstance().WithOutUnlockLevel();
            }
            else
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("current level mask be lock", true);
            }
        }
        #endregion
    }
}
