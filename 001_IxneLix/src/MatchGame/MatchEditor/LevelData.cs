/*
 * Holds one editable match-3 level in memory and converts it to and from a PBLevelSetting message,
 * which is stored as XML under the streaming assets folder. Loading runs Load, then LoadFromPb and
 * then GetChessBoard: scalar fields and lists are taken from the message, cells are rebuilt as
 * Cell objects, two-cell case chips are linked to their neighbour, a LevelLoad event carries the
 * board out, and cameras are registered with CameraMgr. Saving runs SaveToPB and then
 * SaveToLocalFile and does the reverse, rebuilding the drop table and copying every Cell back into
 * a PBCell. LevelChessBoard owns the cell list and can derive its bounding box. Cell keeps the
 * layers stacked on one grid position and the editor's rules for placing and removing chips on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DefaultNamespace;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Match3;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MatchGame.MatchEditor
{
    public class LevelData
    {
        public string Folder;
        public string FullPath;
        private string m_LevelId;
        private int m_level_num;
        private string m_level_name;
        private PBLevelGoal m_level_goal;
        private string m_level_background;

        public List<PBCameraInfo> level_cameraData;
        public List<PBSeed> level_seeds;
        public PBBirthPattern level_bp;
        public List<PBBirthPattern> level_weight_bp;
        public List<PBBirthPattern> level_order_bp;
        public List<PBBirthPatternGroup> pattern_group;
        public LevelChessBoard level_chessboard;
        public List<PBHero> level_heros;
        /// <summary>
        /// Filled from pb.drop_table on load, but SaveToPB builds the saved drop table from
        /// level_bp, level_weight_bp and level_order_bp rather than from this list.
        /// </summary>
        public List<PBBirthPattern> level_droptable;
        public Dictionary<Cell, Cell> level_portaldata;
        public ECellwallDir wall_dir;
        /// <summary>
        /// Written to seed_info.seed_num on save; on load it is replaced only when the message has
        /// seed_info, so otherwise it keeps 30 or the last loaded value.
        /// </summary>
        public uint seed_num = 30;
        public PBTutorial tutorial;

        /// <summary>
        /// Builds a level that can be saved straight away: 30 steps, collect 10 of chip 1, star
        /// scores 100/300/500, one seed of value 0, and a birth pattern offering chips 1 to 6.
        /// m_level_goal is created before the three setters because they write into it.
        /// </summary>
        public LevelData()
        {
            Folder = string.Empty;
            FullPath = string.Empty;
            m_LevelId = string.Empty;
            m_level_num = -1;
            m_level_name = string.Empty;
            m_level_background = string.Empty;
            m_level_goal = new PBLevelGoal();
            // ELevelLimit.none is not limit_seconds, so this takes the steps branch, and the zero
            // count makes it store the default of 30 steps.
            SetLevelGoalData(ELevelLimit.none, 0);
            SetCollectionData(null);
            SetScoresData(null);
            level_cameraData = new List<PBCameraInfo>();
            level_seeds = new List<PBSeed>();
            PBSeed seed = new PBSeed();
            seed.seed = 0;
            seed.seed_name = "defaule";
            level_seeds.Add(seed);
            // This becomes drop_table[0] on save. Its six chips all carry weight 100.
            level_bp = new PBBirthPattern();
            {
                level_bp.pattern_id = 0;
                level_bp.pattern_type = EChipType.CT_BirthPoint;
                {
                    PBChipInfo chipinfo = new PBChipInfo();
                    chipinfo.chip_id = 1;
                    chipinfo.weight = 100;
                    level_bp.chips.Add(chipinfo);

                    chipinfo = new PBChipInfo();
                    chipinfo.chip_id = 2;
                    chipinfo.weight = 100;
                    level_bp.chips.Add(chipinfo);
                    
                    chipinfo = new PBChipInfo();
                    chipinfo.chip_id = 3;
                    chipinfo.weight = 100;
                    level_bp.chips.Add(chipinfo);
                    
                    chipinfo = new PBChipInfo();
                    chipinfo.chip_id = 4;
                    chipinfo.weight = 100;
                    level_bp.chips.Add(chipinfo);
                    
                    chipinfo = new PBChipInfo();
                    chipinfo.chip_id = 5;
                    chipinfo.weight = 100;
                    level_bp.chips.Add(chipinfo);
                    
                    chipinfo = new PBChipInfo();
                    chipinfo.chip_id = 6;
                    chipinfo.weight = 100;
                    level_bp.chips.Add(chipinfo);
                }
            }

            level_weight_bp = new List<PBBirthPattern>();
            level_order_bp = new List<PBBirthPattern>();
            pattern_group = new List<PBBirthPatternGroup>();
            level_chessboard = new LevelChessBoard();
            level_heros = new List<PBHero>();
            level_droptable = new List<PBBirthPattern>();
            level_portaldata = new Dictionary<Cell, Cell>();
        }

        public string LevelId
        {
            get { return m_LevelId; }
            set { m_LevelId = value; }
        }

        public int level_num
        {
            get { return m_level_num; }
            set { m_level_num = value; }
        }

        public string level_name
        {
            get { return m_level_name; }
            set { m_level_name = value; }
        }

        public PBLevelGoal level_goal
        {
            get { return m_level_goal; }
            set { m_level_goal = value; }
        }

        public string level_background
        {
            get { return m_level_background; }
            set { m_level_background = value; }
        }


        /// <summary>
        /// Returns the birth_pattern list of the first group whose type is CT_Henhouse. If no such
        /// group exists, it creates an empty one and appends it, so a plain lookup can still add a
        /// group to pattern_group. The list returned is the stored one, so adding patterns to it
        /// changes what SaveToPB writes. It throws if pattern_group is null.
        /// </summary>
        public List<PBBirthPattern> GetHenhouseBirthPatternList()
        {
            for (int i = 0; i < pattern_group.Count; i++)
            {
                if (pattern_group[i].birth_type == EChipType.CT_Henhouse)
                {
                    return pattern_group[i].birth_pattern;
                }
            }

            PBBirthPatternGroup patternGroup = new PBBirthPatternGroup();
            patternGroup.birth_type = EChipType.CT_Henhouse;
            patternGroup.birth_pattern = new List<PBBirthPattern>();
            pattern_group.Add(patternGroup);
            return patternGroup.birth_pattern;
        }

        /// <summary>
        /// Empties the lists in place rather than replacing them. After LoadFromPb these lists are
        /// the loaded message's own lists, so that message is emptied as well.
        /// </summary>
        public void Clear()
        {
            if (level_cameraData != null)
            {
                level_cameraData.Clear();
            }

            if (level_seeds != null)
            {
                level_seeds.Clear();
            }

            if (level_weight_bp != null)
            {
                level_weight_bp.Clear();
            }

            if (level_order_bp != null)
            {
                level_order_bp.Clear();
            }

            if (pattern_group != null)
            {
                pattern_group.Clear();
            }

            // level_bp must be assigned again before SaveToPB, which adds it as drop_table[0].
            // LoadFromPb does this.
            level_bp = null;
            if (level_chessboard != null)
            {
                level_chessboard.Clear();
            }

            if (level_heros != null)
            {
                level_heros.Clear();
            }

            // Resets CameraMgr so the AddNewCamera calls of the next LoadFromPb do not add to
            // cameras from the previous level.
            CameraMgr.GetInstance().Clear();
        }

        /// <summary>
        /// Any type other than limit_seconds, none included, writes limit_steps, and only one of
        /// the two limits is written. A count of 0 gives 30. A negative count wraps in the uint
        /// cast, so -1 becomes 4294967295.
        /// </summary>
        public void SetLevelGoalData(ELevelLimit p_type, int p_num)
        {
            if (p_type == ELevelLimit.limit_seconds)
            {
                if (p_num == 0)
                {
                    m_level_goal.limit_seconds = 30;
                }
                else
                {
                    m_level_goal.limit_seconds = (uint)p_num;
                }
            }
            else
            {
                if (p_num == 0)
                {
                    m_level_goal.limit_steps = 30;
                }
                else
                {
                    m_level_goal.limit_steps = (uint)p_num;
                }
            }
        }

        /// <summary>
        /// A null or empty list gives the default goal of 10 of chip 1. Otherwise the caller's list
        /// is stored as it is, not copied.
        /// </summary>
        public void SetCollectionData(List<PBCollection> p_collections)
        {
            if (p_collections != null && p_collections.Count > 0)
            {
                m_level_goal.collections = p_collections;
            }else{
                List<PBCollection> collections = new List<PBCollection>();
                PBCollection p_collection = new PBCollection();
                p_collection.chip_id = 1;
                p_collection.number = 10;
                collections.Add(p_collection);
                m_level_goal.collections = collections;
            }
        }

        /// <summary>
        /// A null or empty list gives the default thresholds 100, 300 and 500. Otherwise the
        /// caller's list is stored by reference.
        /// </summary>
        public void SetScoresData(List<uint> p_scores)
        {
            if (p_scores != null && p_scores.Count > 0)
            {
                m_level_goal.star_scores = p_scores;
            }
            else
            {
                List<uint> scores = new List<uint>();
                scores.Add(100);
                scores.Add(300);
                scores.Add(500);
                m_level_goal.star_scores = scores;
            }
        }

        /// <summary>
        /// Assigns m_level_goal from a loaded message rather than returning anything. A null goal
        /// is replaced by the same defaults the constructor uses.
        /// </summary>
        private void GetLevelGoalData(PBLevelGoal p_goal)
        {
            if (p_goal == null)
            {
                // The new goal has to exist first, because level_goal reads m_level_goal and the
                // following lines write through it.
                m_level_goal = new PBLevelGoal();
                level_goal.limit_steps = 30;
                List<PBCollection> collections = new List<PBCollection>();
                PBCollection p_collection = new PBCollection();
                p_collection.chip_id = 1;
                p_collection.number = 10;
                collections.Add(p_collection);
                level_goal.collections = collections;
                List<uint> scores = new List<uint>();
                scores.Add(100);
                scores.Add(300);
                scores.Add(500);
                level_goal.star_scores = scores;
            }
            else
            {
                m_level_goal = p_goal;
            }
        }


        /// <summary>
        /// A non-null levelId replaces the stored id before the message is built; null keeps the
        /// current id. Goal, heroes, seeds, cameras, tutorial and pattern_group are assigned by
        /// reference, so the message and this object share them.
        /// </summary>
        public PBLevelSetting SaveToPB(string levelId = null)
        {
            if (levelId != null)
            {
                m_LevelId = levelId;
            }

            PBLevelSetting pbconfig = new PBLevelSetting();
            pbconfig.level_id = m_LevelId;
            // The unset level_num of -1 wraps to 4294967295 here.
            pbconfig.level_num = (uint)level_num;
            pbconfig.level_name = level_name;
            pbconfig.background = level_background;
            pbconfig.level_goal = m_level_goal;

            if (pbconfig.hero == null)
            {
                pbconfig.hero = new PBLevelHero();
            }
            pbconfig.hero.heroes = level_heros;

            pbconfig.seed_info = new PBSeedInfo();
            pbconfig.seed_info.seed_num = seed_num;
            // alternative_seed is assigned only when there is at least one seed; otherwise it
            // keeps whatever the new PBSeedInfo holds.
            if (level_seeds != null && level_seeds.Count > 0)
            {
                pbconfig.seed_info.alternative_seed = level_seeds;
            }

            pbconfig.cameras = level_cameraData;
            pbconfig.tutorial = tutorial;
            // Fixed order: the birth point first, then the weighted patterns, then the looping
            // patterns. One weighted and two looping patterns give four entries. LoadFromPb relies
            // on index 0 being the birth point.
            pbconfig.drop_table = new List<PBBirthPattern>();
            pbconfig.drop_table.Add(level_bp);

            for (int i = 0; i < level_weight_bp.Count; i++)
            {
                pbconfig.drop_table.Add(level_weight_bp[i]);
            }

            for (int i = 0; i < level_order_bp.Count; i++)
            {
                pbconfig.drop_table.Add(level_order_bp[i]);
            }
            
            pbconfig.pattern_group = pattern_group;
            
            pbconfig.chess_board = new PBChessBoard();
            pbconfig.chess_board.width = level_chessboard.width;
            pbconfig.chess_board.height = level_chessboard.height;
            pbconfig.chess_board.offset_x = level_chessboard.offset_x;
            pbconfig.chess_board.offset_y = level_chessboard.offset_y;
            pbconfig.chess_board.falling_init = level_chessboard.falling_init;
            // Runs on the editor cells before they are copied, so whatever it sets on level_cells
            // is included in the saved cells.
            UtilLayer.GetInstance().SetCellsFromBirthPoint(level_chessboard.level_cells, level_bp, false);
            pbconfig.chess_board.cells = new List<PBCell>();
            // Copies each field into a new PBCell. mastercell, drop_pos and filled_layers_id are
            // not written, and cell_layers is shared by reference.
            foreach (var cell in level_chessboard.level_cells)
            {
                PBCell cell_item = new PBCell();
                cell_item.init_chip_id = cell.init_chip_id;
                cell_item.cell_layer = cell.cell_layers;
                cell_item.gravity_side = cell.gravity_side;
                cell_item.pos = cell.cell_pos;
                cell_item.birth_point = cell.birth_point;
                cell_item.collection_point = cell.collection_point;
                cell_item.teleporter = cell.teleporter;
                cell_item.right_wall = cell.right_wall;
                cell_item.bottom_wall = cell.bottom_wall;
                cell_item.drop_point = cell.drop_point;
                cell_item.BeltTranslatePos = cell.BeltTranslatePos;
                pbconfig.chess_board.cells.Add(cell_item);
            }

            return pbconfig;
        }

        /// <summary>
        /// The message is built, and the LevelSave event pushed, before anything touches the disk.
        /// </summary>
        public void SaveToLocalFile(string p_path, string level_id)
        {
            PBLevelSetting pbconfig = SaveToPB(level_id);

            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(ClientEventManager.EventType.LevelSave);

            // Plain concatenation, so p_path needs separators on both sides: "/Levels/" with id
            // "L1" gives <streamingAssets>/Levels/L1.
            string savepath = string.Format("{0}{1}", Application.streamingAssetsPath, p_path);
            if (!System.IO.Directory.Exists(savepath))
            {
                System.IO.Directory.CreateDirectory(savepath);
            }

            string fullpath = string.Format("{0}{1}{2}", Application.streamingAssetsPath, p_path, level_id);
            if (System.IO.File.Exists(fullpath))
            {
            }

            // Records the last saved folder and name in static fields of UtilLayer.
            UtilLayer.g_level_path = p_path;
            UtilLayer.g_level_name = level_id;
            PBUtility.SavePbToXmlFile(pbconfig, fullpath);
        }

        /// <summary>
        /// Adopts the message's lists by reference. pb.drop_table must be non-null with at least
        /// one entry, because index 0 is read without a check.
        /// </summary>
        public void LoadFromPb(PBLevelSetting pb)
        {
            LevelId = pb.level_id;
            level_num = (int)pb.level_num;
            level_name = pb.level_name;
            level_background = pb.background;
            GetLevelGoalData(pb.level_goal);
            level_droptable = pb.drop_table;
            level_cameraData = pb.cameras;
            tutorial = pb.tutorial;
            if (pb.hero != null)
            {
                level_heros = pb.hero.heroes;
            }

            if (pb.seed_info != null)
            {
                seed_num = pb.seed_info.seed_num;
            }
            if (pb.seed_info != null && pb.seed_info.alternative_seed != null)
            {
                level_seeds = pb.seed_info.alternative_seed;
            }

            // Entries after index 0 are sorted by pattern_type, and types other than weighted or
            // looping are not put in either list. Both lists are appended to, so loading into an
            // object that already has patterns adds to them unless Clear ran first.
            level_bp = pb.drop_table[0];
            if (pb.drop_table != null && pb.drop_table.Count > 1)
            {
                for (int i = 1; i < pb.drop_table.Count; i++)
                {
                    if (pb.drop_table[i].pattern_type == EChipType.CT_BirthPointWeight)
                    {
                        level_weight_bp.Add(pb.drop_table[i]);
                    }
                    else if (pb.drop_table[i].pattern_type == EChipType.CT_BirthPointLoop)
                    {
                        level_order_bp.Add(pb.drop_table[i]);
                    }
                }
            }

            pattern_group = pb.pattern_group;

            // Runs after the drop table and pattern groups are set. GetChessBoard appends to the
            // existing cell list.
            GetChessBoard(pb.chess_board);

            // Each camera is registered as max x, max y, min x, min y.
            if (level_cameraData != null && level_cameraData.Count > 0)
            {
                for (int i = 0; i < level_cameraData.Count; i++)
                {
                    CameraMgr.GetInstance().AddNewCamera(level_cameraData[i].pos_max.x, level_cameraData[i].pos_max.y,
                        level_cameraData[i].pos_min.x, level_cameraData[i].pos_min.y);
                }
            }
        }

        /// <summary>
        /// Copies the board size and offsets, converts every PBCell, then makes a second pass that
        /// needs every cell present, because it looks up neighbours by position.
        /// </summary>
        void GetChessBoard(PBChessBoard pb)
        {
            level_chessboard.width = pb.width;
            level_chessboard.height = pb.height;
            level_chessboard.offset_x = pb.offset_x;
            level_chessboard.offset_y = pb.offset_y;
            level_chessboard.falling_init = pb.falling_init;
            for (int i = 0; i < pb.cells.Count; i++)
            {
                Cell cell = GetPBCell(pb.cells[i]);
                level_chessboard.level_cells.Add(cell);
            }

            for (int i = 0; i < level_chessboard.level_cells.Count; i++)
            {
                Cell cell = level_chessboard.level_cells[i];
                foreach (var cell_layer in cell.cell_layers)
                {
                    // Every layer's chip_id must resolve to a chip, since the result is
                    // dereferenced.
                    PBChip chip = EditorChipResourceMgr.GetInstance().GetChipByID(cell_layer.chip_id);
                    if (chip.chip_type == EChipType.CT_Case1x2)
                    {
                        // A 1x2 case at (3,4) makes the cell at (3,5) point back to (3,4) through
                        // mastercell. That neighbour cell must exist. The break links only the
                        // first case layer of a cell.
                        PBCellPos masterpos = new PBCellPos()
                            {x = cell.cell_pos.x, y = cell.cell_pos.y + 1};
                        Cell mastercell = Utils.GetCell(level_chessboard.level_cells, masterpos);
                        mastercell.mastercell = cell;
                        break;
                    }
                    else if (chip.chip_type == EChipType.CT_Case2x1)
                    {
                        // A 2x1 case links the cell to its right instead, so (3,4) is linked from
                        // (4,4).
                        PBCellPos masterpos = new PBCellPos()
                            {x = cell.cell_pos.x + 1, y = cell.cell_pos.y};
                        Cell mastercell = Utils.GetCell(level_chessboard.level_cells, masterpos);
                        mastercell.mastercell = cell;
                        break;
                    }
                }
            }

            // Pushed after the case links are in place, so listeners get a board with mastercell
            // set.
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(ClientEventManager.EventType.LevelLoad,
                true, 0f,
                level_chessboard);
        }

        /// <summary>
        /// Builds an editor Cell from a PBCell with an empty filled_layers_id. mastercell stays
        /// null until the second pass in GetChessBoard. The layer list is shared with the message.
        /// </summary>
        Cell GetPBCell(PBCell p_cell)
        {
            Cell cell = new Cell();
            cell.filled_layers_id = new List<int>();
            cell.cell_pos = p_cell.pos;
            cell.gravity_side = p_cell.gravity_side;
            cell.init_chip_id = p_cell.init_chip_id;
            cell.birth_point = p_cell.birth_point;
            cell.teleporter = p_cell.teleporter;
            cell.collection_point = p_cell.collection_point;
            cell.right_wall = p_cell.right_wall;
            cell.bottom_wall = p_cell.bottom_wall;
            cell.cell_layers = p_cell.cell_layer;
            cell.BeltTranslatePos = p_cell.BeltTranslatePos;
            return cell;
        }

        /// <summary>
        /// If the loader returns null, nothing in this object changes.
        /// </summary>
        public void Load(string loadfilepath)
        {
            PBLevelSetting saveconfig =
                PBUtility.LoadPbFromXmlFile<PBLevelSetting>(loadfilepath);

            if (saveconfig != null)
            {
                LoadFromPb(saveconfig);
            }
        }
    }


    /// <summary>
    /// Editor-side board: the cell list plus a size and offset that AutoCaculatio can derive from
    /// the cell positions.
    /// </summary>
    public class LevelChessBoard
    {
        public int width;
        public int height;
        public int offset_x;
        public int offset_y;
        public int max_x;
        public int max_y;
        public int min_x;
        public int min_y;
        public ESide level_defaultgravityside;
        /// <summary>
        /// The constructor sets this to false, so a new board starts with false despite the
        /// initializer.
        /// </summary>
        public bool falling_init = true;
        public List<Cell> level_cells = new List<Cell>();

        public LevelChessBoard()
        {
            falling_init = false;
            level_cells = new List<Cell>();
        }

        /// <summary>
        /// Turns the bounding box of the cell positions into size and offset. Cells with x from 2
        /// to 5 and y from -1 to 3 give width 4, height 5 and offset (2,-1). It needs at least one
        /// cell.
        /// </summary>
        public void AutoCaculatio()
        {
            HandleCellList();
            width = max_x - min_x + 1;
            height = max_y - min_y + 1;

            offset_x = min_x;
            offset_y = min_y;
        }

        void HandleCellList()
        {
            // Starts the bounds at the first cell so there is no sentinel value. An empty list
            // throws here.
            min_x = max_x = level_cells[0].cell_pos.x;
            min_y = max_y = level_cells[0].cell_pos.y;

            for (int i = 0; i < level_cells.Count; i++)
            {
                if (min_x > level_cells[i].cell_pos.x)
                {
                    min_x = level_cells[i].cell_pos.x;
                }

                if (max_x < level_cells[i].cell_pos.x)
                {
                    max_x = level_cells[i].cell_pos.x;
                }

                if (min_y > level_cells[i].cell_pos.y)
                {
                    min_y = level_cells[i].cell_pos.y;
                }

                if (max_y < level_cells[i].cell_pos.y)
                {
                    max_y = level_cells[i].cell_pos.y;
                }
            }
        }

        /// <summary>
        /// Logs every cell's position relative to the offset; with offset_x 2, a cell at x 5 prints
        /// x:3.
        /// </summary>
        void PrintCell()
        {
            var all = string.Empty;
            for (int i = 0; i < level_cells.Count; i++)
            {
                all += string.Format("cell{0} x:{1}, y:{2}", i, (level_cells[i].cell_pos.x - offset_x),
                    (level_cells[i].cell_pos.y - offset_y));
                all += "    ";
            }

            Debug.LogError(all);
        }

        /// <summary>
        /// Clears each cell before emptying the list. That nulls each cell's position and empties
        /// its layer list, and after a load those lists belong to the message too.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < level_cells.Count; i++)
            {
                level_cells[i].Clear();
            }

            level_cells.Clear();
        }
    }

    /// <summary>
    /// One grid position: its stacked chip layers, gravity, walls, birth or collection role and
    /// links to other cells.
    /// </summary>
    public class Cell
    {
        public uint init_chip_id;
        public List<PBCellLayer> cell_layers;
        public PBCellPos cell_pos;
        public ESide gravity_side;
        public PBBirthPattern birth_point;
        public PBCellPos teleporter;
        public bool collection_point;

        public bool right_wall;
        public bool bottom_wall;

        public List<PBBirthPattern> drop_point;
        public List<PBCellPos> drop_pos;
        /// <summary>
        /// Set on the cell covered by a two-cell case and points back to the cell that holds the
        /// case chip.
        /// </summary>
        public Cell mastercell;
        public PBCellPos BeltTranslatePos;

        /// <summary>
        /// group_index values of the chips placed here, each recorded at most once by CheckLayers.
        /// IsFill decides which further groups may join.
        /// </summary>
        public List<int> filled_layers_id;
        public Cell()
        {
            cell_layers = new List<PBCellLayer>();
            gravity_side = ESide.Side_Bottom;
            filled_layers_id = new List<int>();
        }

        /// <summary>
        /// Resets gravity to bottom, clears the position, teleporter and birth point, empties both
        /// lists and drops the flags. Other fields keep their values.
        /// </summary>
        public void Clear()
        {
            gravity_side = ESide.Side_Bottom;
            if (teleporter != null)
            {
                teleporter = null;
            }

            if (birth_point != null)
            {
                birth_point = null;
            }

            if (cell_pos != null)
            {
                cell_pos = null;
            }

            if (cell_layers != null)
            {
                cell_layers.Clear();
            }

            if (filled_layers_id != null)
            {
                filled_layers_id.Clear();
            }

            collection_point = false;
            right_wall = false;
            bottom_wall = false;
        }

        /// <summary>
        /// True when any layer's chip_id is in the block id list from EditorChipResourceMgr. A null
        /// or empty layer list gives false.
        /// </summary>
        public bool IsBlock()
        {
            List<uint> blocks = EditorChipResourceMgr.GetInstance().GetBlockChipIds();
            if (cell_layers != null && cell_layers.Count > 0)
            {
                for (int i = 0; i < cell_layers.Count; i++)
                {
                    for (int j = 0; j < blocks.Count; j++)
                    {
                        if (cell_layers[i].chip_id == blocks[j])
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            return false;
        }

        public List<PBCellLayer> GetLayers()
        {
            return cell_layers;
        }

        /// <summary>
        /// An empty list always accepts the first chip. Otherwise UtilLayer.IsFill must accept the
        /// new group against those already recorded. On success the group is added once, so placing
        /// two chips of one group records it only once.
        /// </summary>
        public bool CheckLayers(PBChip chip)
        {
            if (filled_layers_id.Count > 0 &&
                !UtilLayer.GetInstance().IsFill(filled_layers_id, (int)chip.group_index))
            {
                return false;
            }

            if (!filled_layers_id.Contains((int)chip.group_index))
            {
                filled_layers_id.Add((int)chip.group_index);
            }

            return true;
        }

        /// <summary>
        /// Same test as CheckLayers, but it records nothing, so it can be used to ask whether a
        /// chip would fit.
        /// </summary>
        public bool JustCheckLayer(PBChip chip)
        {
            if (filled_layers_id.Count > 0 &&
                !UtilLayer.GetInstance().IsFill(filled_layers_id, (int)chip.group_index))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// List.Remove removes only the first match, which is enough because CheckLayers never
        /// stores a group twice.
        /// </summary>
        public void RemoveLayers(PBChip chip)
        {
            filled_layers_id.Remove((int)chip.group_index);
        }

        public void RemoveLayersByID(int p_layer_id)
        {
            filled_layers_id.Remove(p_layer_id);
        }

        public PBCellPos GetCellPos()
        {
            return cell_pos;
        }

        /// <summary>
        /// Grade of the first layer with this chip id. An absent chip also gives 0, just like grade
        /// 0.
        /// </summary>
        public int GetBlockLayer(uint id)
        {
            foreach (var item in cell_layers)
            {
                if (item.chip_id == id)
                {
                    return (int)item.block_grade;
                }
            }

            return 0;
        }


        /// <summary>
        /// Background chips are accepted and add no layer. A chip that is already present with a
        /// block_grade above 1 cycles its grade: with block_grade 3 it goes 0, 1, 2 and back to 0,
        /// and p_level returns the new grade. A single-grade chip that is already present is
        /// refused.
        /// </summary>
        public bool PlaceChip(PBChip chip, out int p_level)
        {
            p_level = 0;
            if (chip.chip_type == EChipType.CT_Background)
            {
                return true;
            }

            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    if (chip.block_grade > 1)
                    {
                        item.block_grade++;
                        if (chip.chip_type == EChipType.CT_Mailbox)
                        {
                            if (item.block_grade > (chip.block_grade - 1))
                            {
                                item.block_grade = 0;
                            }
                        }
                        else
                        {
                            if (item.block_grade > (chip.block_grade - 1))
                            {
                                item.block_grade = 0;
                            }
                        }

                        p_level = (int)item.block_grade;
                        return true;
                    }

                    return false;
                }
            }

            // A new layer starts with the chip id. Blocks start at grade 0, and a henhouse takes
            // the index currently selected in EditorBrithPointMgr as its birth pattern.
            PBCellLayer newitem = new PBCellLayer();
            newitem.chip_id = chip.chip_id;


            if (chip.chip_type == EChipType.CT_Color)
            {
                cell_layers.Add(newitem);
            }
            else if (chip.chip_type == EChipType.CT_Block)
            {
                newitem.block_grade = 0;
                p_level = (int)newitem.block_grade;
                cell_layers.Add(newitem);
            }
            else if (chip.chip_type == EChipType.CT_Henhouse)
            {
                newitem.birth_pattern_id = (uint)EditorBrithPointMgr.GetInstance()._select_index;
                
                cell_layers.Add(newitem);
            }
            else
            {
                cell_layers.Add(newitem);
            }

            return true;
        }

        /// <summary>
        /// Sets the grade on every layer matching the chip, not only the first.
        /// </summary>
        public void SetLevel(PBChip chip, int p_level)
        {
            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    item.block_grade = p_level;
                }
            }
        }

        /// <summary>
        /// Returns the birth pattern id of the first layer with this chip, or 0 when there is none.
        /// </summary>
        public int GetBirthPatternId(PBChip chip)
        {
            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    return (int)item.birth_pattern_id;
                }
            }

            return 0;
        }

        /// <summary>
        /// Reports the stored level of a chip when rebuilding the view from a loaded level and
        /// never refuses. Gnome, belt, carpet and fox path chips report their group_info.group;
        /// others report block_grade. A missing chip leaves p_level at 0.
        /// </summary>
        public bool LoadPlaceChip(PBChip chip, out int p_level)
        {
            p_level = 0;
            if (chip.chip_type == EChipType.CT_Background)
            {
                return true;
            }

            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    if (chip.chip_type == EChipType.CT_Gnomes || chip.chip_type == EChipType.CT_ConveyorBelt || chip.chip_type == EChipType.CT_RedCarpetPath || chip.chip_type == EChipType.CT_FoxPath)
                    {
                        p_level = (int)item.group_info.group;
                        return true;
                    }

                    p_level = (int)item.block_grade;
                    return true;
                }
            }

            return true;
        }


        /// <summary>
        /// Matches the birth point's pattern_type against the chip type, then drops the chip's
        /// group index and the birth point. cell_layers is left as it is.
        /// </summary>
        public bool RemoveBirthPoint(PBChip p_chip)
        {
            if (birth_point == null)
            {
                return false;
            }

            if (birth_point.pattern_type == p_chip.chip_type)
            {
                RemoveLayers(p_chip);
                birth_point = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the first layer with this chip id. Returning right after Remove keeps the
        /// foreach from going on over a changed list, which would throw.
        /// </summary>
        public bool RemoveRandomChip(PBChip p_chip)
        {
            if (cell_layers == null || cell_layers.Count <= 0)
            {
                return false;
            }

            foreach (var item in cell_layers)
            {
                if (item.chip_id == p_chip.chip_id)
                {
                    RemoveLayers(p_chip);
                    cell_layers.Remove(item);
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Same as RemoveRandomChip without the empty check, so a null layer list throws here.
        /// </summary>
        public bool RemoveChip(PBChip chip)
        {
            foreach (var item in cell_layers)
            {
                if (item.chip_id == chip.chip_id)
                {
                    RemoveLayers(chip);
                    cell_layers.Remove(item);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clears the flag on p_cell but removes the group index from this cell's own
        /// filled_layers_id. The two are normally the same cell.
        /// </summary>
        public bool RemoveCollectionEntry(PBChip chip, Cell p_cell)
        {
            if (p_cell.collection_point)
            {
                RemoveLayers(chip);
                p_cell.collection_point = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches by chip type rather than id, so the first layer of the same type is removed even
        /// if its id differs. The group index removed is the passed chip's.
        /// </summary>
        public bool RemoveGroupChip(PBChip chip)
        {
            foreach (var item in cell_layers)
            {
                PBChip p_chip = EditorChipResourceMgr.GetInstance().GetChipByID(item.chip_id);
                if (p_chip.chip_type == chip.chip_type)
                {
                    RemoveLayers(chip);
                    cell_layers.Remove(item);
                    return true;
                }
            }

            return false;
        }
    }
}
