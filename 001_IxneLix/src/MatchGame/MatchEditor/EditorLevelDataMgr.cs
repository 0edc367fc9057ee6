/*
 * Holds the level being edited in the match-3 editor and applies each editing action to it. Those
 * actions cover chips on cells, multi-cell cases, walls, portals, gravity, goal collections, and
 * the chained path chips (conveyor belts, gnomes, red carpet, fox paths) that are grouped into
 * ordered cell lists. Edits change the Cell objects in CurrentLevel's chessboard, then raise a C#
 * event such as OnPlaceChip, OnRemoveChip or OnPlaceWall so the views can redraw. Loading replaces
 * CurrentLevel, then calls LoadPlace for each stored chip, which fills the loaded_* dictionaries
 * that ResetPathData turns into working groups. Init subscribes the handlers and Clear removes
 * them. Most events are invoked without a null check, so they need subscribers before the matching
 * edit runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Common.Match3;
using IxneLix.Common.ClientEvents;
using MatchGame.MatchEditor;

namespace MatchGame.MatchEditor
{
    public class EditorLevelDataMgr : SingletonBase<EditorLevelDataMgr>
    {
        /// <summary>
        /// The level that every edit acts on. CreatNewLevel, LoadFileFromLocal and LoadLevel
        /// replace it. GetBoardCell dereferences it and its chessboard without a null check, so
        /// board operations need a level to exist; Init creates one when it is null.
        /// </summary>
        private LevelData m_currentlevel;

        public byte[] thumbnail;

        private string m_ParentId = "";
        public ESide DefaultGravityDir = ESide.Side_None;

        /// <summary>
        /// Shared result flag written by Place, LoadPlace, PlaceCase and PlaceMultiGrid. Each of
        /// them overwrites it, so it only holds a meaningful value right after the call that set
        /// it.
        /// </summary>
        private bool placed = false;

        /// <summary>
        /// Working list of gnome chains. The dictionary below collects cells read from a file,
        /// keyed by their saved group number, until GnomesData copies its values into this list.
        /// The belt, red carpet and fox path fields that follow use the same list-plus-dictionary
        /// pattern.
        /// </summary>
        private List<PathGrop> gnomesGroups = new List<PathGrop>();
        private Dictionary<int, PathGrop> loaded_gnomes = new Dictionary<int, PathGrop>();
        private List<PathGrop> beltGroups = new List<PathGrop>();
        private Dictionary<int, PathGrop> loaded_belt = new Dictionary<int, PathGrop>();
        private List<PathGrop> redpathGroups = new List<PathGrop>();
        private Dictionary<int, PathGrop> loaded_redpath = new Dictionary<int, PathGrop>();

        private List<PathGrop> _fox_pathes = new List<PathGrop>();
        private Dictionary<int, PathGrop> loaded_foxPath = new Dictionary<int, PathGrop>();


        /// <summary>
        /// Last goal number returned by AddCollection or RemoveCollection for a case chip's
        /// collapsed chip id. PlaceCase, RemoveCase and the multi-grid methods write it;
        /// LoadMultiGridChip syncs it from the goal entry.
        /// </summary>
        public int m_Collect_Apples = 0;

        public PBCollection select_collect;

        /// <summary>
        /// Last goal number for a letter chip's collapsed id, kept in step by PlaceMultiGrid,
        /// RemoveMultiGrid and LoadMultiGridChip.
        /// </summary>
        public int collect_letter;

        /// <summary>
        /// Gravity side most recently chosen. SetGravity copies it onto clicked cells and replaces
        /// it when a cell is rotated or p_side is given. SetAllGravity and SetGravityDefault leave
        /// it equal to the side of the last cell they visit. It is the value reported through
        /// OnGravityChaneged.
        /// </summary>
        private ESide GlobleGravity = ESide.Side_None;

        /// <summary>
        /// Coordinates of the last cell clicked in SetGravity without global mode. A second click
        /// on the same coordinates rotates that cell's gravity instead of copying GlobleGravity.
        /// Global mode resets both to 9999 so the next click is compared against that value.
        /// </summary>
        private int m_x = 9999;
        private int m_y = 9999;

        /// <summary>
        /// Cell chosen by CopyCell. PasteCell reads its layers, birth point, collection flag and
        /// gravity at paste time, not when CopyCell ran.
        /// </summary>
        private Cell m_TempCell;

        /// <summary>
        /// Gnome chain currently being drawn by PlaceGnomes. It is set by a head click, extended by
        /// drag cells, and set to null when a drag cell is too far away.
        /// </summary>
        private PathGrop m_gnomesgroup;
        private int m_gnomescount;

        /// <summary>
        /// Belt currently being extended by PlaceConveyorBelt. m_IsBeltAddFirst tells whether new
        /// cells go to its front (the drag resumed on its first cell) or to its back.
        /// </summary>
        private PathGrop m_beltgroup;
        private int m_beltgcount;
        private bool m_IsBeltAddFirst = false;

        /// <summary>
        /// Red carpet chain being drawn by PlaceRedPath, and the index given to its newest cell.
        /// PlacePathGroup also increments this counter.
        /// </summary>
        private PathGrop m_redpathgroup;
        private int m_redpathcount;


        /// <summary>
        /// Block level that Place reports through OnPlaceChip. It persists across calls: Place
        /// assigns it only in the red carpet, mailbox and default branches, yet always passes it
        /// on.
        /// </summary>
        private int m_blockLevel = -1;

        #region Level数据操作

        public LevelData CurrentLevel
        {
            get { return m_currentlevel; }
            set { m_currentlevel = value; }
        }


        /// <summary>
        /// Door flag set from outside before a mailbox is placed. Place copies it onto the mailbox
        /// layers and passes it as the last_sprite argument of OnPlaceChip for every chip it
        /// places.
        /// </summary>
        public bool m_havedoor = false;

        /// <summary>
        /// Raised for each chip that gets drawn. level is the block level, and index is a birth
        /// pattern or random group index, or 0 when it does not apply.
        /// </summary>
        public delegate void PlaceChipDelegate(int x, int y, PBChip addchip, int level, int index , bool last_sprite =false);

        public event PlaceChipDelegate OnPlaceChip;

        public delegate void RemoveChipDelegate(int x, int y, PBChip addchip);

        public event RemoveChipDelegate OnRemoveChip;

        public delegate void ShowGravityDelegate(bool show);

        public event ShowGravityDelegate OnShowGravity;

        public delegate void ChanegeGravityDelegate(int x, int y, ESide side);

        public event ChanegeGravityDelegate OnGravityChaneged;

        public delegate void SetPortalDelegate(PBCellPos startpos, PBCellPos endpos, bool is_replace);

        public event SetPortalDelegate OnPortalSet;

        public delegate void RemovePortalDelegate(PBCellPos portal_in, PBCellPos portal_out);

        public event RemovePortalDelegate OnPortalRemove;

        public delegate void ResetLevelDelegate();

        public event ResetLevelDelegate OnResetLevel;

        public delegate void PlaceWallDelegate(PBCellPos cell_pos, ECellwallDir wall_dir, int p_level );

        public event PlaceWallDelegate OnPlaceWall;

        public delegate void RemoveWallDelegate(PBCellPos cell_pos, ECellwallDir p_dir);

        public event RemoveWallDelegate OnRemoveWall;

        public delegate void ReflectTargetDelegate();

        public event ReflectTargetDelegate OnReflectionTarget;

        /// <summary>
        /// Raised after OnRemoveBrithPoint has renumbered the cells for a deleted birth point
        /// group.
        /// </summary>
        public delegate void DeleteBrithPointGroup(EChipType brithpoint_Type, int index);

        public event DeleteBrithPointGroup OnDeleteBrithPointGroup;

        /// <summary>
        /// Raised after OnRemoveRandomChip has removed and renumbered random chip layers for a
        /// deleted group.
        /// </summary>
        public delegate void DeleteRandomChipGroup(EChipType group_Type, int index);

        public event DeleteRandomChipGroup OnDeleteRandomChipGroup;

        public delegate void PlaceBrithPattern(Cell cell);

        public event PlaceBrithPattern OnBrithPointPlace;

        public delegate void RemoveBrithPoint(Cell cell);

        public event RemoveBrithPoint BrithPointRemove;

        /// <summary>
        /// Raised once per path group after its cells are sorted. It receives the ordered cells,
        /// the group number and the path chip. Belts, gnomes, red carpet and fox paths all use it.
        /// </summary>
        public delegate void UpDateConveyorBelt(List<Cell> p_cells, int index, PBChip chip);

        public event UpDateConveyorBelt OnConveyorBeltSort;

        /// <summary>
        /// Carries the positions of a belt cell and the belt cell it now links to; PlaceLink only
        /// raises it when the two cells belong to different belt groups.
        /// </summary>
        public delegate void PlacedLink(int startX, int startY, int endX, int endY, PBChip chip);

        public event PlacedLink OnLinkPlaced;

        public delegate void RemovedLink(int x, int y, PBChip chip);

        public event RemovedLink OnLinkRemoved;

        /// <summary>
        /// Creates an empty level only when none exists and announces it through EditorCreateLevel.
        /// It then subscribes DealWallForNewCell, so each new background cell picks up walls from
        /// its neighbours, plus the handlers that renumber cells when a birth point or random group
        /// is deleted. Pair it with Clear: each call adds the += subscriptions again.
        /// </summary>
        public void Init()
        {
            if (m_currentlevel == null)
            {
                m_currentlevel = new LevelData();
                ClientEventManager.instance.PushEvent(EventName.EditorCreateLevel, true);
            }
            ClientEventManager.instance.RegisterEvent(EventName.EditorPlaceChip, DealWallForNewCell);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight += OnRemoveBrithPoint;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip += OnRemoveRandomChip;
        }

        /// <summary>
        /// Undoes the subscriptions made by Init. The level data is left untouched.
        /// </summary>
        public void Clear()
        {
            ClientEventManager.instance.UnRegisterEvent(EventName.EditorPlaceChip, DealWallForNewCell);
            SingletonBase<EditorBrithPointMgr>.GetInstance().OnDeletePointWeight -= OnRemoveBrithPoint;
            SingletonBase<EditorRandomChipManager>.GetInstance().OnDeleteRandomChip -= OnRemoveRandomChip;
        }

        /// <summary>
        /// Resets the apple counter and empties the loaded_* path dictionaries, so groups read from
        /// an earlier file are not merged into the next load.
        /// </summary>
        public void ClearLoadedData()
        {
            m_Collect_Apples = 0;
            ClearPathData();
            m_Collect_Apples = 0;
        }

        /// <summary>
        /// Place类用于新建一格，如何保存data?
        /// </summary>
        /// <param name="p_level"> Loadplace使用</param>
        /// <param name="isdrag">下压Loadplace使用</param>
        public bool Place(int x, int y, PBChip chip, bool p_check = false, int p_level = -1, bool isdrag = false)
        {
            // Places one chip at (x, y) and reports whether it landed. On an empty coordinate,
            // only a background chip creates a new cell. On an existing cell, p_check asks without
            // changing anything; otherwise CheckLayers gates the placement and each chip type is
            // stored its own way. p_level > 0 comes from loading, pasting or path updates and
            // forces a level or index. On success, birth point views, goal collections and
            // OnPlaceChip are updated in that order.
            placed = false;
            // GetBoardCell needs a level, so a missing level returns false before any lookup.
            if (CurrentLevel == null)
            {
                return false;
            }
            var l_cell = GetBoardCell(x, y);
            int blocklevel = 0;

            int index = 0;

            // A chip other than background on an empty coordinate places nothing and returns false
            // without an event.
            if (l_cell == null)
            {
                if (chip.chip_type == EChipType.CT_Background)
                {
                    l_cell = new Cell();
                    l_cell.cell_pos = new PBCellPos();
                    l_cell.cell_pos.x = x;
                    l_cell.cell_pos.y = y;
                    placed = l_cell.PlaceChip(chip, out blocklevel);
                    // A positive p_level overrides the level chosen by PlaceChip, both in the cell
                    // and in the value reported. 0 and the default -1 leave PlaceChip's choice.
                    if (p_level > 0)
                    {
                        l_cell.SetLevel(chip,p_level);
                        blocklevel = p_level;
                    }
                    m_currentlevel.level_chessboard.level_cells.Add(l_cell);
                    // The new cell is passed as event parameter 0, which DealWallForNewCell reads
                    // to copy walls from the cells above and to the right.
                    ClientEventManager.instance.PushEvent(EventName.EditorPlaceChip, false, 0.5f, l_cell);
                }
            }
            else
            {
                // p_check is only consulted when a cell already exists. Here it returns
                // JustCheckLayer's answer without mutating the cell. The final block also tests
                // !p_check, so a check never raises events.
                if (p_check)
                {
                    return l_cell.JustCheckLayer(chip);
                }
                else
                {
                    if (l_cell.CheckLayers(chip))
                    {
                        // Birth points are not kept in cell_layers. Each cell holds one
                        // birth_point, and placing another replaces it. The stored pattern_id
                        // always comes from the birth point manager's current selection; p_level
                        // only changes the index reported to OnPlaceChip.
                        if (chip.chip_type == EChipType.CT_BirthPoint || chip.chip_type == EChipType.CT_BirthPointWeight || chip.chip_type == EChipType.CT_BirthPointLoop)
                        {
                            PBBirthPattern pb_birth = new PBBirthPattern();
                            pb_birth.pattern_id = (uint)SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                            pb_birth.pattern_type = chip.chip_type;
                            l_cell.birth_point = pb_birth;
                            placed = true;

                            if (p_level > 0)
                            {
                                index = p_level;
                            }
                            else
                            {
                                index = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                            }


                        }
                        else if (chip.chip_type == EChipType.CT_InitRandom || chip.chip_type == EChipType.CT_InitGroup)
                        {
                            // Random and group init chips bypass PlaceChip. A new layer is
                            // appended that stores the random chip manager's selected group in
                            // birth_pattern_id, the id OnRemoveRandomChip later matches and
                            // renumbers.
                            PBCellLayer cell_layer = new PBCellLayer();
                            cell_layer.chip_id = chip.chip_id;
                            cell_layer.birth_pattern_id = (uint)SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
                            l_cell.cell_layers.Add(cell_layer);
                            placed = true;

                            if (p_level > 0)
                            {
                                index = p_level;
                            }
                            else
                            {
                                index = SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
                            }

                        }
                        else if (chip.chip_type == EChipType.CT_CollectionEntry)
                        {
                            // A collection entry is only a flag on the cell, so it can coexist
                            // with any layers.
                            l_cell.collection_point = true;
                            placed = true;
                        }
                        else if (chip.chip_type == EChipType.CT_RedCarpet)
                        {
                            // The head chip of a red carpet path is placed, then its layer is
                            // tagged with p_level as group_info.group. UpdateRedPath passes the
                            // group number here. placed only becomes true when a layer with this
                            // chip id is found; PlaceChip's own result is not used.
                            l_cell.PlaceChip(chip, out blocklevel);
                            foreach (var layer in l_cell.cell_layers)
                            {
                                if (layer.chip_id == chip.chip_id)
                                {
                                    if (layer.group_info == null)
                                    {
                                        layer.group_info = new PBGroupInfo();
                                    }
                                    layer.group_info.group = p_level;
                                    m_blockLevel = p_level;
                                    placed = true;

                                    break;
                                }
                            }
                        }

                        else if (chip.chip_type == EChipType.CT_Mailbox)
                        {
                            // The mailbox layer gets the current door flag. placed is forced to
                            // true afterwards, whatever PlaceChip returned.
                            placed = l_cell.PlaceChip(chip, out blocklevel);
                            m_blockLevel = blocklevel;
                            foreach (var layer in l_cell.cell_layers)
                            {
                                if (layer.chip_id == chip.chip_id)
                                {
                                    layer.havedoor = m_havedoor;
                                }
                            }
                            placed = true;
                        }

                        else
                        {
                            // For a non-drag placement, PlaceChip chooses the level; a positive
                            // p_level only changes the reported value, because SetLevel is not
                            // called. For a drag, SetLevel writes m_blockLevel, which is p_level
                            // when positive and otherwise the value left by an earlier call.
                            if (!isdrag)
                            {
                                placed = l_cell.PlaceChip(chip, out blocklevel);
                                m_blockLevel = blocklevel;
                            }

                            if (p_level > 0)
                            {
                                m_blockLevel = p_level;
                            }

                            if (isdrag)
                            {
                                placed = l_cell.PlaceChip(chip, out blocklevel);
                                l_cell.SetLevel(chip, m_blockLevel);
                            }

                            // Henhouses report the birth point manager's current selection as
                            // their index; LoadPlace instead reads the stored id from the cell.
                            if (chip.chip_type == EChipType.CT_Henhouse)
                            {
                                index = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;
                            }
                        }

                    }
                }
            }

            // Follow-up runs only after a real placement. Birth point views are told first. Then
            // auto-target chips add 1 to the goal entry for collapsed_chip_id, or for their own
            // chip_id when that is 0, creating the entry with number 1 if missing. Example: an
            // auto-target chip with collapsed id 0 and an existing goal of 4 raises it to 5.
            if (placed && !p_check)
            {
                if (chip.chip_type == EChipType.CT_BirthPoint || chip.chip_type == EChipType.CT_BirthPointWeight || chip.chip_type == EChipType.CT_BirthPointLoop)
                {
                    OnBrithPointPlace.Invoke(l_cell);
                }

                if (SingletonBase<EditorChipResourceMgr>.GetInstance().IsAutoTarget(chip.chip_id))
                {
                    if (chip.collapsed_chip_id > 0)
                    {
                        AddCollection(chip.collapsed_chip_id, 1);
                    }
                    else
                    {
                        AddCollection(chip.chip_id, 1);
                    }
                }

                // Reports the shared m_blockLevel rather than the local blocklevel, and passes the
                // door flag in the last_sprite slot.
                OnPlaceChip.Invoke(x, y, chip, m_blockLevel, index, m_havedoor);
            }

            return placed;
        }

        /// <summary>
        /// Runs for each background cell created by Place. It looks at the neighbours at (x, y+1)
        /// and (x+1, y). If one of them has a wall on the side facing the new cell, the wall is
        /// recreated on the new cell. Example: new cell (2,3) and a bottom wall on (2,4) give (2,3)
        /// a top wall.
        /// </summary>
        private void DealWallForNewCell(ClientEvent p_eve)
        {
            Cell t_cell = p_eve.GetParameter<Cell>(0);
            Cell t_otherCell_h = GetBoardCell(t_cell.cell_pos.x, t_cell.cell_pos.y + 1);
            Cell t_otherCell_w = GetBoardCell(t_cell.cell_pos.x + 1, t_cell.cell_pos.y);

            if (t_otherCell_h != null)
            {
                SetWallForNewCell(t_cell, t_otherCell_h, ECellwallDir.bottom, ECellwallDir.top);
            }

            if (t_otherCell_w != null)
            {
                SetWallForNewCell(t_cell, t_otherCell_w, ECellwallDir.left, ECellwallDir.right);
            }
        }

        /// <summary>
        /// layer.sides is indexed by the integer value of ECellwallDir, and grade -1 means no wall
        /// on that side. Only the neighbour's wall layer is read; the wall chip is looked up by
        /// type on each call.
        /// </summary>
        private void SetWallForNewCell(Cell p_cell, Cell p_other_cell, ECellwallDir p_other_dir, ECellwallDir p_dir)
        {
            List<PBCellLayer> t_layer = p_other_cell.cell_layers;

            if (t_layer != null)
            {
                PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Wall);

                foreach (PBCellLayer layer in t_layer)
                {
                    if (layer.chip_id == t_chip.chip_id)
                    {
                        if (layer.sides != null && layer.sides.Count > 0)
                        {
                            if (layer.sides[(int)p_other_dir].grade != -1)
                            {
                                PlaceWall(t_chip, p_cell.cell_pos.x, p_cell.cell_pos.y, (int)p_dir);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds editor state for a chip that is already in a loaded cell. Most types go through
        /// LoadPlaceChip instead of PlaceChip, and the main effect is the OnPlaceChip event that
        /// draws them. Path chips are also collected into the loaded_* dictionaries by their saved
        /// group number, which ResetPathData later turns into working groups. The p_cell argument
        /// is not read.
        /// </summary>
        public bool LoadPlace(int x, int y, PBChip chip, Cell p_cell)
        {
            int blocklevel = 0;
            placed = false;
            bool havedoor = false;
            int index = 0;
            var l_cell = GetBoardCell(x, y);
            if (l_cell == null)
            {
                // A background chip with no matching cell still reports placed, so OnPlaceChip
                // draws it. No cell is created here.
                if (chip.chip_type == EChipType.CT_Background)
                {
                    placed = true;
                }
            }
            else
            {
                // The cell keeps its loaded birth_point. Only the view is told, and the index
                // reported is the manager's current selection.
                if (chip.chip_type == EChipType.CT_BirthPoint || chip.chip_type == EChipType.CT_BirthPointWeight || chip.chip_type == EChipType.CT_BirthPointLoop)
                {
                    placed = true;
                    index = SingletonBase<EditorBrithPointMgr>.GetInstance()._select_index;

                    OnBrithPointPlace.Invoke(l_cell);
                }
                else if (chip.chip_type == EChipType.CT_InitRandom || chip.chip_type == EChipType.CT_InitGroup)
                {
                    // Only the random chip manager's current selection is used, as the reported
                    // index; the cell's loaded layers are not changed in this branch.
                    PBCellLayer cell_layer = new PBCellLayer();
                    cell_layer.chip_id = chip.chip_id;
                    cell_layer.birth_pattern_id = (uint)SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
                    placed = true;
                    index = SingletonBase<EditorRandomChipManager>.GetInstance()._select_index;
                }
                else if (chip.chip_type == EChipType.CT_CollectionEntry)
                {
                    l_cell.collection_point = true;
                    placed = true;
                }

                else if (chip.chip_type == EChipType.CT_ConveyorBelt)
                {
                    // LoadPlaceChip returns the saved group number through _group. Cells are
                    // appended to that group in load order, and UpdateConveyorBelt later sorts and
                    // renumbers them. placed ends true even when LoadPlaceChip returns false.
                    int _group;
                    placed = l_cell.LoadPlaceChip(chip, out _group);
                    if (loaded_belt.ContainsKey(_group))
                    {
                        loaded_belt[_group].cells.Add(l_cell);
                    }
                    else
                    {
                        PathGrop _path = new PathGrop();
                        _path.cells.Add(l_cell);
                        loaded_belt.Add(_group, _path);
                    }
                    placed = true;
                }
                else if (chip.chip_type == EChipType.CT_Gnomes)
                {
                    // Same collection step for gnomes, except the new PathGrop also records its
                    // group number. GnomesData sorts these groups and renumbers them.
                    int _group;
                    placed = l_cell.LoadPlaceChip(chip, out _group);
                    if (loaded_gnomes.ContainsKey(_group))
                    {
                        loaded_gnomes[_group].cells.Add(l_cell);
                    }
                    else
                    {
                        PathGrop _path = new PathGrop();
                        _path.cells.Add(l_cell);
                        _path.group = _group;
                        loaded_gnomes.Add(_group, _path);
                    }
                    placed = true;
                }
                else if (chip.chip_type == EChipType.CT_FoxPath)
                {
                    // Same collection step for fox paths. FoxPathData copies these groups into the
                    // working list, sorts them and renumbers them.
                    int _group;
                    placed = l_cell.LoadPlaceChip(chip, out _group);
                    if (loaded_foxPath.ContainsKey(_group))
                    {
                        loaded_foxPath[_group].cells.Add(l_cell);
                    }
                    else
                    {
                        PathGrop _path = new PathGrop();
                        _path.cells.Add(l_cell);
                        _path.group = _group;
                        loaded_foxPath.Add(_group, _path);
                    }
                    placed = true;
                }

                else if (chip.chip_type == EChipType.CT_RedCarpetPath)
                {
                    // Same collection step for red carpet paths. RedPathData copies and sorts
                    // them, then UpdateRedPath places their head and end chips.
                    int _group;
                    placed = l_cell.LoadPlaceChip(chip, out _group);
                    if (loaded_redpath.ContainsKey(_group))
                    {
                        loaded_redpath[_group].cells.Add(l_cell);
                    }
                    else
                    {
                        PathGrop _path = new PathGrop();
                        _path.cells.Add(l_cell);
                        _path.group = _group;
                        loaded_redpath.Add(_group, _path);
                    }
                    placed = true;
                }

                else if (chip.chip_type == EChipType.CT_Case2x2 || chip.chip_type == EChipType.CT_Case2x1 || chip.chip_type == EChipType.CT_Case1x2 || chip.Echipgrid != PBChipGrid.e_None)
                {
                    // Case sizes are fixed for the three case types; other multi-cell chips take
                    // their width and length from GetChipRect. Example: CT_Case2x1 gives width 2,
                    // length 1.
                    int t_width = 0, t_length = 0;
                    switch (chip.chip_type)
                    {
                        case EChipType.CT_Case2x2:
                            t_width = 2;
                            t_length = 2;
                            break;
                        case EChipType.CT_Case2x1:
                            t_width = 2;
                            t_length = 1;
                            break;
                        case EChipType.CT_Case1x2:
                            t_width = 1;
                            t_length = 2;
                            break;
                        default:
                            Vector2Int t_rect = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipRect(chip);
                            t_width = t_rect.x;
                            t_length = t_rect.y;
                            break;
                    }

                    if (t_width > 0 && t_width > 0)
                    {
                        // LoadMultiGridChip raises its own OnPlaceChip for the top-left cell, so
                        // the early return skips the event at the end of this method.
                        LoadMultiGridChip(x, y, chip);
                        return true;
                    }

                    placed = true;
                }

                else if (chip.chip_type == EChipType.CT_Mailbox)
                {
                    // The door flag is read back from the loaded mailbox layer and handed to the
                    // views, instead of using m_havedoor as Place does.
                    placed = l_cell.LoadPlaceChip(chip, out blocklevel);
                    foreach (var layer in l_cell.cell_layers)
                    {
                        if (layer.chip_id == chip.chip_id)
                        {
                            havedoor = layer.havedoor;
                            break;
                        }
                    }
                }

                else
                {
                    placed = l_cell.LoadPlaceChip(chip, out blocklevel);
                }

            }

            if (placed)
            {
                // Henhouses report the birth pattern id stored in the cell for that chip, so
                // loaded henhouses keep their own group.
                if (chip.chip_type == EChipType.CT_Henhouse)
                {
                    index = l_cell.GetBirthPatternId(chip);
                }
                OnPlaceChip.Invoke(x, y, chip, blocklevel, index, havedoor);
            }

            return placed;
        }

        /// <summary>
        /// Removes one chip from (x, y), or the whole cell when the chip is the background.
        /// Removing a background first clears cases, the portal pair, the birth point, walls and
        /// each layer, mostly through recursive Remove calls that raise their own events, and then
        /// drops the cell from the level. On success, goal collections are lowered and OnRemoveChip
        /// is raised.
        /// </summary>
        public void Remove(int x, int y, PBChip chip)
        {
            PBCellPos remove_pos = new PBCellPos();
            remove_pos.x = x;
            remove_pos.y = y;
            Cell remove_cell = GetBoardCell(x, y);
            bool removesuccess = false;

            PBChip _head_chip = null;


            // A coordinate without a cell is ignored, with no event.
            if (remove_cell == null) { return; }


            if (chip.chip_type == EChipType.CT_Background)
            {
                // Each case type covering the cell is found through filled_layers_id membership
                // and removed with RemoveCase. RemoveCase also frees the mastercell links of the
                // other covered cells.
                PBChip _casechip1x2 = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Case1x2);
                if (_casechip1x2 != null && remove_cell.filled_layers_id.Contains((int)_casechip1x2.group_index))
                {
                    RemoveCase(x, y, 1, 2, _casechip1x2);
                }
                PBChip _casechip2x1 = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Case2x1);
                if (_casechip2x1 != null && remove_cell.filled_layers_id.Contains((int)_casechip2x1.group_index))
                {
                    RemoveCase(x, y, 2, 1, _casechip2x1);
                }
                PBChip _casechip2x2 = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Case2x2);
                if (_casechip2x2 != null && remove_cell.filled_layers_id.Contains((int)_casechip2x2.group_index))
                {
                    RemoveCase(x, y, 2, 2, _casechip2x2);
                }

                // Any portal pair that uses this cell as entrance or exit is removed before the
                // cell goes away.
                RemovePortal(remove_pos);

                // The birth point is removed through a recursive Remove so BrithPointRemove fires
                // for the views.
                if (remove_cell.birth_point != null)
                {
                    PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(remove_cell.birth_point.pattern_type);
                    if (t_chip != null)
                    {
                        Remove(x, y, t_chip);
                    }
                }

                // Layers other than walls are collected into t_chips and removed after the index
                // loop, so most removals happen once the walk over cell_layers has finished.
                List<PBChip> t_chips = new List<PBChip>();
                if (remove_cell.cell_layers != null && remove_cell.cell_layers.Count > 0)
                {
                    for (int i = 0; i < remove_cell.cell_layers.Count; i++)
                    {
                        if (remove_cell.cell_layers[i] != null)
                        {
                            PBChip l_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(remove_cell.cell_layers[i].chip_id);

                            if (l_chip != null)
                            {
                                if (l_chip.chip_type == EChipType.CT_Wall)
                                {
                                    // A wall layer is cleared side by side. RemoveWall maps the
                                    // bottom and left sides to the edges stored on the
                                    // neighbouring cells.
                                    for (int j = 0; j < 4; j++)
                                    {
                                        RemoveWall(l_chip, remove_cell.cell_pos.x, remove_cell.cell_pos.y, j);
                                    }
                                }
                                else
                                {
                                    // Foam, red carpet path and jelly layers that the cell lists
                                    // in filled_layers_id are removed immediately.
                                    // UtilLayer.SetEdge then redraws the shared edge sprites under
                                    // the matching root.
                                    if (l_chip.chip_type == EChipType.CT_Foam && remove_cell.filled_layers_id.Contains((int)l_chip.group_index))
                                    {
                                        Remove(x, y, l_chip);
                                        UtilLayer.SetEdge(l_chip, ESpineType.FoamSet, DisplayResolution.GameViewUtils.foamset_root);
                                    }
                                    if (l_chip.chip_type == EChipType.CT_RedCarpetPath && remove_cell.filled_layers_id.Contains((int)l_chip.group_index))
                                    {
                                        Remove(x, y, l_chip);
                                        UtilLayer.SetEdge(l_chip, ESpineType.RedCarpetSet, DisplayResolution.GameViewUtils.redcarpet_root);
                                    }
                                    if (l_chip.chip_type == EChipType.CT_Jelly && remove_cell.filled_layers_id.Contains((int)l_chip.group_index))
                                    {
                                        Remove(x, y, l_chip);
                                        UtilLayer.SetEdge(l_chip, ESpineType.JellySet, DisplayResolution.GameViewUtils.jelly_root);
                                    }

                                    t_chips.Add(l_chip);
                                }
                            }
                        }
                    }

                    for (int i = 0; i < t_chips.Count; i++)
                    {
                        Remove(x, y, t_chips[i]);
                    }

                }


                // Cell removal from the level list decides whether OnRemoveChip is raised for the
                // background chip.
                removesuccess = m_currentlevel.level_chessboard.level_cells.Remove(remove_cell);

            }
            else if (chip.chip_type == EChipType.CT_Color || chip.chip_type == EChipType.CT_Bonus)  //color/bonus 只会单独存在或与blocker存在
            {
                removesuccess = remove_cell.RemoveGroupChip(chip);
            }
            else if (chip.chip_type == EChipType.CT_BirthPoint || chip.chip_type == EChipType.CT_BirthPointLoop || chip.chip_type == EChipType.CT_BirthPointWeight)
            {
                // BrithPointRemove is raised only when the cell really had a birth point of this
                // kind.
                removesuccess = remove_cell.RemoveBirthPoint(chip);
                if (removesuccess)
                {
                    BrithPointRemove.Invoke(remove_cell);
                }
            }
            else if (chip.chip_type == EChipType.CT_InitRandom || chip.chip_type == EChipType.CT_InitGroup)
            {
                // Init random and group chips live in cell_layers, so a plain RemoveChip is
                // enough.
                removesuccess = remove_cell.RemoveChip(chip);
            }
            else if (chip.chip_type == EChipType.CT_CollectionEntry)
            {
                removesuccess = remove_cell.RemoveCollectionEntry(chip, remove_cell);
            }
            else if (chip.chip_type == EChipType.CT_Champagne || chip.chip_type == EChipType.CT_Flip)
            {
                // Champagne and flip chips are found by type. The layer actually present can have
                // a different chip id from the passed chip, and that layer's chip is removed and
                // reported instead. When several layers share the type, the last one wins.
                List<PBCellLayer> t_layers = remove_cell.GetLayers();

                if (t_layers != null)
                {
                    foreach (var layer in t_layers)
                    {
                        PBChip t_head_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(layer.chip_id);
                        // Every layer's chip id must be known to EditorChipResourceMgr, because
                        // the lookup result is used without a null check.
                        if (t_head_chip.chip_type == chip.chip_type)
                        {
                            _head_chip = t_head_chip;
                        }
                    }
                }
                if (_head_chip != null)
                {
                    removesuccess = remove_cell.RemoveChip(_head_chip);
                }
            }
            else
            {
                removesuccess = remove_cell.RemoveChip(chip);
            }


            if (removesuccess)
            {
                // The two checks are independent, so a chip that is both a collection and an auto
                // target lowers its goal by 2. RemoveCollection leaves the goal unchanged when the
                // chip also appears in a drop table.
                if (chip.chip_type == EChipType.CT_Collection)
                {
                    RemoveCollection(chip.chip_id, 1);
                }
                if (SingletonBase<EditorChipResourceMgr>.GetInstance().IsAutoTarget(chip.chip_id))
                {
                    RemoveCollection(chip.chip_id, 1);
                }
                // Views are told about the chip actually removed, which differs from the passed
                // chip only for champagne and flip.
                if (_head_chip != null)
                {
                    OnRemoveChip.Invoke(x, y, _head_chip);
                }
                else
                {
                    OnRemoveChip.Invoke(x, y, chip);
                }
            }


        }

        /// <summary>
        /// Places a width×height case with its top-left cell at (x, y), or raises the level of a
        /// case already placed there. A fresh case is checked on every covered cell before anything
        /// changes. It then marks the cells, puts the chip on the top-left master cell, and points
        /// the other cells' mastercell at it. Example: a 2×2 case at (4,5) covers (4,5), (5,5),
        /// (4,6) and (5,6), with (4,5) as master.
        /// </summary>
        public void PlaceCase(int x, int y, int width, int height, PBChip chip)
        {
            Cell tempcell = GetBoardCell(x, y);
            Cell startcell = null;
            // A covered cell resolves to its master. An uncovered cell counts as the start only
            // when it already holds this chip.
            if (tempcell != null && tempcell.mastercell != null)
            {
                startcell = tempcell.mastercell;
            }
            else if (tempcell != null)
            {
                foreach (var layer in tempcell.cell_layers)
                {
                    if (layer.chip_id == chip.chip_id)
                    {
                        startcell = tempcell;
                    }

                }
            }

            if (startcell != null)  //更换caseskin
            {
                int curblocklevel = 0;
                // The level before and after placing again gives the goal change. Example: level 1
                // going to 2 adds 1 to the goal of the collapsed chip.
                int blocklevel = startcell.GetBlockLayer(chip.chip_id);
                bool tplaced = startcell.PlaceChip(chip, out curblocklevel);//左上角base++
                if (tplaced)
                {
                    int d_value = curblocklevel - blocklevel;
                    m_Collect_Apples = (int)AddCollection(chip.collapsed_chip_id, (uint)d_value);
                    OnPlaceChip.Invoke(startcell.cell_pos.x, startcell.cell_pos.y, chip, curblocklevel, 0, false);
                    return;
                }
            }

            // Validation pass: any missing cell, a cell that rejects the chip, a cell that already
            // holds it, or a cell already covered by another case aborts with no change and no
            // event.
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Cell cell = GetBoardCell(x + i, y + j);

                    if (cell == null)
                    {
                        return;
                    }

                    bool t_bool = false;

                    foreach (PBCellLayer temp in cell.cell_layers)
                    {
                        if (temp.chip_id == chip.chip_id)
                        {
                            t_bool = true;
                            break;
                        }
                    }

                    if (!cell.JustCheckLayer(chip) || t_bool || cell.mastercell != null)
                    {
                        return;
                    }

                }
            }

            // Second pass over the same rectangle. The top-left cell is visited first, so
            // startcell is set before any other cell is pointed at it.
            startcell = null;
            for (int wid = 0; wid < width; wid++)
            {
                for (int len = 0; len < height; len++)
                {
                    var cell = GetBoardCell(x + wid, y + len);

                    // filled_layers_id records the case's group index on every covered cell.
                    // Remove and RemoveCase use it to detect coverage.
                    cell.filled_layers_id.Add((int)chip.group_index);

                    if (wid == 0 && len == 0)
                    {
                        int blocklevel = 0;

                        int curblocklevel = 0;
                        startcell = cell;

                        curblocklevel = cell.GetBlockLayer(chip.chip_id);  //从测试关拿到0层 做为curlevel
                        placed = cell.PlaceChip(chip, out blocklevel);
                        if (placed)
                        {
                            if (chip.chip_type == EChipType.CT_Case2x2)
                            {
                                // Only 2×2 cases feed the goal, counting level + 1 items. Example:
                                // placed at level 2, it adds 3, which RemoveCase subtracts again
                                // as block_grade + 1.
                                m_Collect_Apples = (int)AddCollection(chip.collapsed_chip_id, (uint)(blocklevel + 1));
                            }

                            OnPlaceChip.Invoke(x + wid, y + len, chip, blocklevel, 0, false);
                        }
                    }
                    else
                    {
                        // Non-master cells hold no case layer, only a link to the master.
                        cell.mastercell = startcell;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a case through any cell it covers. The cell is resolved to its master, a 2×2
        /// case's contribution is taken off the goal, the chip is removed from the master and
        /// reported there, and then the covered rectangle is freed. The cell at (x, y) and each
        /// covered cell must exist, because they are dereferenced without checks.
        /// </summary>
        public void RemoveCase(int x, int y, int width, int height, PBChip chip)
        {
            Cell cell = GetBoardCell(x, y);
            // A cell that does not list the case group in filled_layers_id is not part of this
            // case, so nothing happens.
            if (!cell.filled_layers_id.Contains((int)chip.group_index))
            {
                return;
            }

            // Starting from the master makes the freeing loop cover the right rectangle whichever
            // covered cell was clicked.
            Cell startcell = cell.mastercell != null ? cell.mastercell : cell;

            PBCellPos temppos = startcell.cell_pos;

            // Mirrors PlaceCase: a 2×2 case subtracts block_grade + 1 from the goal of its
            // collapsed chip.
            if (chip.chip_type == EChipType.CT_Case2x2)
            {
                uint tempchipid = chip.collapsed_chip_id;
                foreach (var layer in startcell.cell_layers)
                {
                    if (layer.chip_id == chip.chip_id)
                    {
                        m_Collect_Apples = (int)RemoveCollection(tempchipid, (uint)(layer.block_grade + 1));
                    }
                }
            }

            //两种情况： 1 标main格子层级为0，则根据命中的格子去找筛子item 2 标main格子层级不为0，则由main格子通知item变化
            startcell.RemoveChip(chip);
            // The removal is reported at the master position, where the case was drawn.
            OnRemoveChip.Invoke(temppos.x, temppos.y, chip);


            // Every covered cell loses the group index and its mastercell link, so it can take
            // another case.
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Cell tempcell = GetBoardCell(temppos.x + i, temppos.y + j);

                    tempcell.filled_layers_id.Remove((int)chip.group_index);
                    tempcell.mastercell = null;
                }
            }
        }

        #endregion
        /// <summary>
        /// 检测是否有命中收集店/收集目标
        /// </summary>
        /// <returns></returns>
        public int CheckAppleCollect()
        {
            // Returns the goal number of the first collection entry with this chip id, or 0 when
            // there is none. The goal and its collection list must exist.
            foreach (var collect in CurrentLevel.level_goal.collections)
            {
                if (collect.chip_id == 47)  //Apple ID
                {
                    return (int)collect.number;
                }
            }
            return 0; //没有Apple收集目标
        }

        /// <summary>
        /// Sets the gravity side of cell (x, y) and reports the resulting global side. Global mode
        /// copies GlobleGravity and forgets the last clicked cell. Otherwise a first click copies
        /// GlobleGravity, and a repeated click on the same cell rotates it and makes that the new
        /// global side. Example: global Bottom, click (1,1) → Bottom; click (1,1) again → Right and
        /// global Right; click (2,1) → Right.
        /// </summary>
        public void SetGravity(int x, int y, bool useGloble, ESide p_side = ESide.Side_None)
        {
            var cell = GetBoardCell(x, y);
            if (cell == null)
            {
                return;
            }

            if (useGloble)
            {
                cell.gravity_side = GlobleGravity;
                m_x = 9999;
                m_y = 9999;
            }
            else
            {
                bool selectsame = false;
                if (m_x == x && m_y == y)
                {
                    selectsame = true;
                }
                else
                {
                    m_x = x;
                    m_y = y;
                }

                if (selectsame)
                {
                    // Rotation order is Bottom → Right → Top → Left → Bottom. Side_None and any
                    // other value stay unchanged.
                    switch (cell.gravity_side)
                    {
                        case ESide.Side_Bottom:
                            cell.gravity_side = ESide.Side_Right;
                            break;
                        case ESide.Side_Right:
                            cell.gravity_side = ESide.Side_Top;
                            break;
                        case ESide.Side_Top:
                            cell.gravity_side = ESide.Side_Left;
                            break;
                        case ESide.Side_Left:
                            cell.gravity_side = ESide.Side_Bottom;
                            break;
                    }

                    GlobleGravity = cell.gravity_side;
                }
                else
                {
                    cell.gravity_side = GlobleGravity;
                }
            }

            // A given p_side replaces the global side after the cell was written. The event then
            // reports p_side, which can differ from the side just stored in the cell.
            if (p_side != ESide.Side_None)
            {
                GlobleGravity = p_side;
            }



            OnGravityChaneged.Invoke(x, y, GlobleGravity);
        }

        /// <summary>
        /// Rotates each cell one step in the same order as SetGravity, independently of the others,
        /// and raises an event per cell. GlobleGravity ends with the last cell's side. Null entries
        /// are skipped.
        /// </summary>
        public void SetAllGravity()
        {
            foreach (Cell p_cell in m_currentlevel.level_chessboard.level_cells)
            {
                if (p_cell == null)
                {
                    continue;
                }

                switch (p_cell.gravity_side)
                {
                    case ESide.Side_Bottom:
                        p_cell.gravity_side = ESide.Side_Right;
                        break;
                    case ESide.Side_Right:
                        p_cell.gravity_side = ESide.Side_Top;
                        break;
                    case ESide.Side_Top:
                        p_cell.gravity_side = ESide.Side_Left;
                        break;
                    case ESide.Side_Left:
                        p_cell.gravity_side = ESide.Side_Bottom;
                        break;
                }

                GlobleGravity = p_cell.gravity_side;

                OnGravityChaneged.Invoke(p_cell.cell_pos.x, p_cell.cell_pos.y, GlobleGravity);
            }
        }

        /// <summary>
        /// Resets every cell to Side_Bottom and raises an event per cell. GlobleGravity becomes
        /// Bottom when the board has at least one cell.
        /// </summary>
        public void SetGravityDefault()
        {
            foreach (Cell p_cell in m_currentlevel.level_chessboard.level_cells)
            {
                p_cell.gravity_side = ESide.Side_Bottom;

                GlobleGravity = p_cell.gravity_side;

                OnGravityChaneged.Invoke(p_cell.cell_pos.x, p_cell.cell_pos.y, GlobleGravity);
            }
        }

        public void ShowGravity(bool show)
        {
            OnShowGravity.Invoke(show);
        }

        /// <summary>
        /// 两种状态： 未设置过传送点，删除-->传送点消失 修改-->添加新传送点，不能重复设置
        /// 已设置过传送点，删除-->传送点消失 修改-->替换之前的  未完成
        /// </summary>
        public void SetPortal(PBCellPos startpos, PBCellPos endpos)
        {
            // Links an entrance cell to an exit cell. The link is refused when both positions
            // match, when either cell is missing, when the entrance is already an entrance, or
            // when the exit is already an exit. A cell can still be the exit of one pair and the
            // entrance of another.
            Cell startcell = GetBoardCell(startpos.x, startpos.y);
            Cell endcell = GetBoardCell(endpos.x, endpos.y);

            if (startpos.x == endpos.x && startpos.y == endpos.y)   //起点和终点重复
            {
                return;
            }

            if (startcell == null || endcell == null)    //起点或终点不存在
            {
                return;
            }

            if (m_currentlevel.level_portaldata.ContainsKey(startcell))   //传送写的起点是一个已有传送的起点，重复
            {
                return;
            }

            if (m_currentlevel.level_portaldata.ContainsValue(endcell))  //传送写的起点是一个已有传送的终点，重复
            {
                return;
            }
            // The pair is kept in level_portaldata, keyed by the entrance cell. The entrance also
            // stores the exit position in teleporter.
            m_currentlevel.level_portaldata.Add(startcell, endcell);
            startcell.teleporter = endcell.cell_pos;
            OnPortalSet.Invoke(startcell.cell_pos, endcell.cell_pos, false);

        }

        /// <summary>
        /// Removes the one pair that uses this cell as entrance or exit. The portal-in layers are
        /// cleared from the entrance and the portal-out layers from the exit, the views are told,
        /// and the entrance's teleporter is reset. Nothing happens when the cell is missing or in
        /// no pair.
        /// </summary>
        public void RemovePortal(PBCellPos p_pos)
        {
            Cell t_pCell = GetBoardCell(p_pos.x, p_pos.y);
            if (t_pCell == null)
            {
                return;
            }

            // The return right after removing the pair matters: changing a Dictionary during
            // foreach makes the next enumeration step throw.
            foreach (KeyValuePair<Cell, Cell> p_kvp in m_currentlevel.level_portaldata)
            {
                if (p_kvp.Key == t_pCell || p_kvp.Value == t_pCell)
                {
                    // Both cells are fetched again by position from the pair. The layers are
                    // removed by the portal chips' group index rather than by chip id.
                    Cell t_inpCell = GetBoardCell(p_kvp.Key.cell_pos.x, p_kvp.Key.cell_pos.y);
                    PBChip t_pSetin = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalIn);
                    t_inpCell.RemoveLayersByID((int)t_pSetin.group_index);

                    Cell t_outpCell = GetBoardCell(p_kvp.Value.cell_pos.x, p_kvp.Value.cell_pos.y);
                    PBChip t_pSetout = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_PortalOut);
                    t_outpCell.RemoveLayersByID((int)t_pSetout.group_index);

                    OnPortalRemove.Invoke(p_kvp.Key.cell_pos, p_kvp.Value.cell_pos);
                    p_kvp.Key.teleporter = null;
                    m_currentlevel.level_portaldata.Remove(p_kvp.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// Draws a gnome chain by clicks and drags. A head click starts a new group on a successful
        /// placement. Each drag cell must be within Manhattan distance 1 of the chain's last cell,
        /// and its layer gets the next index. A drag cell further away removes the whole chain.
        /// Example: last (3,3), drag to (3,4) gives distance 1 and is added; drag to (4,4) gives
        /// distance 2 and the chain is removed.
        /// </summary>
        public void PlaceGnomes(int x, int y, PBChip chip, bool ishead)
        {
            Cell t_cell = GetBoardCell(x, y);
            bool t_check = false;
            if (t_cell == null)
            {
                return;
            }

            if (ishead == true)
            {
                m_gnomesgroup = new PathGrop();
                t_check = Place(x, y, chip);

                if (t_check == true)
                {
                    // Provisional group number, taken before the group is added to the list;
                    // EndPlaceGnomes renumbers all groups 0..n-1.
                    m_gnomesgroup.group = gnomesGroups.Count - 1;
                    m_gnomesgroup.cells.Add(t_cell);
                    gnomesGroups.Add(m_gnomesgroup);
                    // The head cell's layer gets index 0, and later drag cells count up from it.
                    m_beltgcount = 0;
                    foreach (var layer in t_cell.cell_layers)
                    {
                        if (layer.chip_id == chip.chip_id)
                        {
                            layer.group_info = new PBGroupInfo();
                            layer.group_info.index = m_beltgcount;
                        }
                    }
                }

            }
            else
            {
                // A drag cell with no chain started is ignored.
                if (m_gnomesgroup == null)
                {
                    return;
                }

                int len = Mathf.Abs(m_gnomesgroup.cells[m_gnomesgroup.cells.Count - 1].cell_pos.x - t_cell.cell_pos.x) + Mathf.Abs(m_gnomesgroup.cells[m_gnomesgroup.cells.Count - 1].cell_pos.y - t_cell.cell_pos.y);
                if (len <= 1)
                {
                    t_check = Place(x, y, chip);

                    if (t_check == true)
                    {
                        m_gnomesgroup.cells.Add(t_cell);
                        m_beltgcount++;
                        foreach (var layer in t_cell.cell_layers)
                        {
                            if (layer.chip_id == chip.chip_id)
                            {
                                layer.group_info = new PBGroupInfo();
                                layer.group_info.index = m_beltgcount;
                            }
                        }
                    }
                }
                else
                {
                    // The chip is removed from every chain cell, the group is dropped, and the
                    // chain is set to null. Later drag cells are then ignored until a new head
                    // click.
                    foreach (Cell cell in m_gnomesgroup.cells)
                    {
                        Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                    }
                    gnomesGroups.Remove(m_gnomesgroup);
                    m_gnomesgroup = null;
                }

            }



        }

        /// <summary>
        /// Removes the whole gnome chain that contains (x, y). If the cell appears in several
        /// groups, the last one found is used, because the break only leaves the inner loop. Group
        /// numbers are not rewritten here.
        /// </summary>
        public void RemoveGnomes(int x, int y, PBChip chip)
        {
            Cell t_cell = GetBoardCell(x, y);

            if (t_cell == null)
            {
                return;
            }

            PathGrop t_gnomes_Group = null;
            foreach (var group in gnomesGroups)
            {
                foreach (var cell in group.cells)
                {
                    if (cell == t_cell)
                    {
                        t_gnomes_Group = group;
                        break;
                    }
                }
            }

            if (t_gnomes_Group != null)
            {
                foreach (var cell in t_gnomes_Group.cells)
                {
                    Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                }
                gnomesGroups.Remove(t_gnomes_Group);
            }
        }

        /// <summary>
        /// Finishes a gnome drag. A chain with fewer than 2 cells is discarded. Then every group is
        /// renumbered 0..n-1, the number is written into each gnome layer's group_info (which must
        /// already exist), its cells are sorted, and OnConveyorBeltSort is raised per group.
        /// </summary>
        public void EndPlaceGnomes(PBChip chip)
        {

            if (m_gnomesgroup != null && m_gnomesgroup.cells.Count < 2)
            {
                foreach (Cell cell in m_gnomesgroup.cells)
                {
                    Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                }
                gnomesGroups.Remove(m_gnomesgroup);
            }

            if (gnomesGroups == null || gnomesGroups.Count < 1)
            {
                return;
            }

            // Renumbering keeps the saved group numbers contiguous after groups were deleted.
            // Example: groups 0, 2, 3 become 0, 1, 2.
            for (int i = 0; i < gnomesGroups.Count; i++)
            {
                gnomesGroups[i].group = i;
                for (int j = 0; j < gnomesGroups[i].cells.Count; j++)
                {
                    foreach (var layer in gnomesGroups[i].cells[j].cell_layers)
                    {
                        if (layer.chip_id == chip.chip_id)
                        {
                            layer.group_info.group = i;
                        }
                    }
                }
            }
            foreach (PathGrop group in gnomesGroups)
            {
                group.SortCell(chip);
                OnConveyorBeltSort.Invoke(group.cells, group.group, chip);
            }
        }

        /// <summary>
        /// Rebuilds the working gnome list from the groups collected by LoadPlace, sorts it with
        /// PathGrop's default ordering, and renumbers it through EndPlaceGnomes.
        /// </summary>
        public void GnomesData()
        {
            gnomesGroups.Clear();
            foreach (KeyValuePair<int, PathGrop> tmppair in loaded_gnomes)
            {
                if (tmppair.Value != null)
                {
                    gnomesGroups.Add(tmppair.Value);
                }

            }
            PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Gnomes);
            gnomesGroups.Sort();
            EndPlaceGnomes(t_chip);
        }

        public int GetGnomesGroupCount()
        {
            return gnomesGroups.Count;
        }

        /// <summary>
        /// Draws or extends a conveyor belt. A head click that places successfully starts a new
        /// belt. When Place fails on the head cell, an existing belt whose first or last cell is
        /// here is resumed at that end. Drag cells must be within Manhattan distance 1 of the
        /// active end. Example: belt (1,1)-(2,1), head click on (1,1), drag to (0,1) → added at the
        /// front.
        /// </summary>
        public void PlaceConveyorBelt(int x, int y, PBChip chip, bool is_head = false)
        {
            Cell t_cell = GetBoardCell(x, y);
            bool t_check = false;
            if (t_cell == null)
            {
                return;
            }

            if (is_head)
            {
                m_beltgroup = new PathGrop();
                t_check = Place(x, y, chip);

                if (t_check)
                {
                    m_beltgroup.group = beltGroups.Count - 1;
                    m_beltgroup.AddLast(t_cell, chip);
                    beltGroups.Add(m_beltgroup);
                    m_IsBeltAddFirst = false;
                }
                else
                {
                    // A head click on a cell that is neither end of any belt leaves m_beltgroup
                    // null, so the drag that follows is ignored.
                    m_beltgroup = null;
                    foreach (var _group in beltGroups)
                    {
                        if (_group.IsFirstPos(x, y))
                        {
                            m_beltgroup = _group;
                            m_IsBeltAddFirst = true;
                            break;
                        }
                        else if (_group.IsLastPos(x, y))
                        {
                            m_beltgroup = _group;
                            m_IsBeltAddFirst = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (m_beltgroup == null)
                {
                    return;
                }

                //两种情况存放ghros/存放groupbelt
                int len;
                // Distance is measured from whichever end is being extended.
                if (m_IsBeltAddFirst)
                {
                    len = Mathf.Abs(m_beltgroup.GetFirstPos().x - t_cell.cell_pos.x) + Mathf.Abs(m_beltgroup.GetFirstPos().y - t_cell.cell_pos.y);
                }
                else
                {
                    len = Mathf.Abs(m_beltgroup.GetLastPos().x - t_cell.cell_pos.x) + Mathf.Abs(m_beltgroup.GetLastPos().y - t_cell.cell_pos.y);

                }

                if (len <= 1)
                {
                    t_check = Place(x, y, chip);

                    if (t_check)
                    {

                        if (m_IsBeltAddFirst)
                        {
                            m_beltgroup.AddFrist(t_cell, chip);
                        }
                        else
                        {
                            m_beltgroup.AddLast(t_cell, chip);
                        }

                    }
                }
                else
                {
                    // A drag cell too far from the active end removes the belt chip from every
                    // cell of that belt and forgets the belt.
                    foreach (Cell cell in m_beltgroup.cells)
                    {
                        Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                    }
                    beltGroups.Remove(m_beltgroup);

                    m_beltgroup = null;

                }

            }
        }

        /// <summary>
        /// Removes belt cells at (x, y). If the cell is the first or last of a belt with more than
        /// one cell, only that end is trimmed. Otherwise the whole belt is removed. Each removed
        /// cell also loses any belt link starting at it or pointing to it.
        /// </summary>
        public void RemoveConveyorBelt(int x, int y, PBChip chip)
        {
            Cell t_cell = GetBoardCell(x, y);
            if (t_cell == null)
            {
                return;
            }

            PathGrop t_gnomes_Group = null;
            foreach (var group in beltGroups)
            {
                foreach (var cell in group.cells)
                {
                    if (cell == t_cell)
                    {
                        t_gnomes_Group = group;
                        break;
                    }
                }
            }

            if (t_gnomes_Group != null)
            {
                if (t_gnomes_Group.cells.Count > 1)
                {
                    if (t_gnomes_Group.cells[0] == t_cell)
                    {
                        t_gnomes_Group.RemoveFirst(chip);
                        Remove(t_cell.cell_pos.x, t_cell.cell_pos.y, chip);
                        RemoveLink(t_cell.cell_pos.x, t_cell.cell_pos.y, chip);
                        return;
                    }
                    else if (t_gnomes_Group.cells[t_gnomes_Group.cells.Count - 1] == t_cell)
                    {
                        t_gnomes_Group.RemoveLast(chip);
                        Remove(t_cell.cell_pos.x, t_cell.cell_pos.y, chip);
                        RemoveLink(t_cell.cell_pos.x, t_cell.cell_pos.y, chip);
                        return;
                    }
                }

                foreach (var cell in t_gnomes_Group.cells)
                {
                    Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                    RemoveLink(cell.cell_pos.x, cell.cell_pos.y, chip);
                }
                beltGroups.Remove(t_gnomes_Group);
            }

        }

        /// <summary>
        /// Renumbers all belts 0..n-1, writes the number into each belt layer's group_info, sorts
        /// each belt's cells and raises OnConveyorBeltSort. An empty list returns at once.
        /// </summary>
        public void UpdateConveyorBelt(PBChip chip)
        {
            if (beltGroups == null || beltGroups.Count < 1)
            {
                return;
            }

            if (beltGroups != null || beltGroups.Count > 0)
            {
                for (int i = 0; i < beltGroups.Count; i++)
                {
                    beltGroups[i].group = i;
                    for (int j = 0; j < beltGroups[i].cells.Count; j++)
                    {
                        foreach (var layer in beltGroups[i].cells[j].cell_layers)
                        {
                            if (layer.chip_id == chip.chip_id)
                            {
                                layer.group_info.group = i;
                            }
                        }
                    }
                }
            }

            foreach (PathGrop group in beltGroups)
            {
                group.SortCell(chip);
                OnConveyorBeltSort.Invoke(group.cells, group.group, chip);
            }
        }

        /// <summary>
        /// Rebuilds the working belts from the groups collected by LoadPlace, in the dictionary's
        /// enumeration order and without the Sort used for the other path types, then renumbers
        /// them.
        /// </summary>
        public void ConveyorBeltData()
        {
            beltGroups.Clear();

            foreach (KeyValuePair<int, PathGrop> tmppair in loaded_belt)
            {
                if (tmppair.Value != null)
                {
                    beltGroups.Add(tmppair.Value);
                }
            }


            PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_ConveyorBelt);
            UpdateConveyorBelt(t_chip);
        }

        /// <summary>
        /// Links a belt cell to a cell of another belt. The group of each cell comes from its belt
        /// layer; if a cell has several, the last one wins. Both cells need a group, the groups
        /// must differ, and each layer's chip id must be known. A new link replaces any earlier
        /// link from the same start cell.
        /// </summary>
        public void PlaceLink(PBCellPos StartPos, PBCellPos EndPos, PBChip chip)
        {
            int StartGroup = -1, EndGroup = -1;

            Cell startcell = GetBoardCell(StartPos.x, StartPos.y);
            Cell endcell = GetBoardCell(EndPos.x, EndPos.y);

            if (startcell == null || endcell == null)
            {
                return;
            }

            foreach (var layer in startcell.cell_layers)
            {
                PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(layer.chip_id);

                if (t_chip.chip_type == EChipType.CT_ConveyorBelt)
                    StartGroup = layer.group_info.group;
            }

            foreach (var layer in endcell.cell_layers)
            {
                PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(layer.chip_id);
                if (t_chip.chip_type == EChipType.CT_ConveyorBelt)
                    EndGroup = layer.group_info.group;
            }

            if (StartGroup < 0 || EndGroup < 0 || StartGroup == EndGroup)
            {
                return;
            }

            startcell.BeltTranslatePos = new PBCellPos();
            startcell.BeltTranslatePos.x = endcell.cell_pos.x;
            startcell.BeltTranslatePos.y = endcell.cell_pos.y;


            OnLinkPlaced.Invoke(startcell.cell_pos.x, startcell.cell_pos.y, endcell.cell_pos.x, endcell.cell_pos.y, chip);
        }

        /// <summary>
        /// Clears the belt link at (x, y). If the cell is a link start, its own link is cleared.
        /// Otherwise every belt cell linking to this position is cleared. Only one OnLinkRemoved is
        /// raised, for the last start found. Example: (1,1) links to (5,5); RemoveLink(5,5) clears
        /// (1,1) and reports (1,1).
        /// </summary>
        public void RemoveLink(int px, int py, PBChip chip)
        {
            int tempx = -1, tempy = -1;
            bool delect = false;

            Cell t_cell = GetBoardCell(px, py);

            if (t_cell == null)
            {
                return;
            }

            if (t_cell.BeltTranslatePos != null)
            {
                t_cell.BeltTranslatePos = null;
                tempx = px;
                tempy = py;
                delect = true;
            }
            else
            {
                foreach (var group in beltGroups)
                {
                    foreach (var cell in group.cells)
                    {
                        if (cell.BeltTranslatePos != null)
                        {
                            if (cell.BeltTranslatePos.x == px && cell.BeltTranslatePos.y == py)
                            {
                                tempx = cell.cell_pos.x;
                                tempy = cell.cell_pos.y;
                                cell.BeltTranslatePos = null;
                                delect = true;
                            }
                        }

                    }
                }
            }

            if (delect)
            {
                OnLinkRemoved.Invoke(tempx, tempy, chip);
            }

        }

        /// <summary>
        /// Draws a red carpet path the same way PlaceGnomes draws gnome chains, with the same
        /// distance-1 rule for drag cells. It returns true only when the cell was placed and its
        /// path layer was found and tagged with an index. A drag cell too far away removes the
        /// chain and returns false.
        /// </summary>
        public bool PlaceRedPath(int x, int y, PBChip chip, bool is_head = false)
        {
            Cell t_cell = GetBoardCell(x, y);
            bool t_check = false;
            if (t_cell == null)
            {
                return false;
            }

            if (is_head == true)
            {
                m_redpathgroup = new PathGrop();
                t_check = Place(x, y, chip);

                if (t_check == true)
                {
                    m_redpathgroup.group = redpathGroups.Count - 1;
                    m_redpathgroup.cells.Add(t_cell);
                    redpathGroups.Add(m_redpathgroup);
                    m_redpathcount = 0;
                    foreach (var layer in t_cell.cell_layers)
                    {
                        if (layer.chip_id == chip.chip_id)
                        {
                            layer.group_info = new PBGroupInfo();
                            layer.group_info.index = m_redpathcount;
                            return true;
                        }
                    }
                }

            }
            else
            {
                if (m_redpathgroup == null)
                {
                    return false;
                }

                int len = Mathf.Abs(m_redpathgroup.cells[m_redpathgroup.cells.Count - 1].cell_pos.x - t_cell.cell_pos.x) + Mathf.Abs(m_redpathgroup.cells[m_redpathgroup.cells.Count - 1].cell_pos.y - t_cell.cell_pos.y);
                if (len <= 1)
                {
                    t_check = Place(x, y, chip);
                    if (t_check == true)
                    {
                        m_redpathgroup.cells.Add(t_cell);
                        m_redpathcount++;
                        foreach (var layer in t_cell.cell_layers)
                        {
                            if (layer.chip_id == chip.chip_id)
                            {
                                layer.group_info = new PBGroupInfo();
                                layer.group_info.index = m_redpathcount;
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    foreach (Cell cell in m_redpathgroup.cells)
                    {
                        Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                    }
                    redpathGroups.Remove(m_redpathgroup);
                    m_redpathgroup = null;
                }

            }
            return false;
        }

        /// <summary>
        /// Removes the whole red carpet path containing (x, y). The path chip goes from every cell,
        /// then the head chip from the first cell and the end chip from the last cell.
        /// </summary>
        public void RemoveRedPath(int x, int y, PBChip chip)
        {
            Cell t_cell = GetBoardCell(x, y);

            if (t_cell == null)
            {
                return;
            }

            PathGrop t_gnomes_Group = null;
            foreach (var group in redpathGroups)
            {
                foreach (var cell in group.cells)
                {
                    if (cell == t_cell)
                    {
                        t_gnomes_Group = group;
                        break;
                    }
                }
            }

            if (t_gnomes_Group != null)
            {
                PBChip _head = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpet);
                PBChip _end = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpetEnd);
                foreach (var cell in t_gnomes_Group.cells)
                {
                    Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                }
                // cells[0] and the last cell are read after the path chips were removed, so the
                // group must still hold at least one cell here.
                Remove(t_gnomes_Group.cells[0].cell_pos.x, t_gnomes_Group.cells[0].cell_pos.y, _head);
                Remove(t_gnomes_Group.cells[t_gnomes_Group.cells.Count - 1].cell_pos.x, t_gnomes_Group.cells[t_gnomes_Group.cells.Count - 1].cell_pos.y, _end);
                redpathGroups.Remove(t_gnomes_Group);
            }
        }

        /// <summary>
        /// Finishes red carpet editing. The active chain is dropped if it has fewer than 2 cells.
        /// Every path is then sorted and renumbered, and each layer gets its group number and the
        /// path length. Next, the head chip goes on the first cell and the end chip on the last,
        /// and OnConveyorBeltSort is raised per path. Example: path 1 with 4 cells → layers get
        /// group 1, count 4.
        /// </summary>
        public void UpdateRedPath(PBChip chip)
        {
            if (m_redpathgroup != null && m_redpathgroup.cells.Count < 2)
            {
                foreach (Cell cell in m_redpathgroup.cells)
                {
                    Remove(cell.cell_pos.x, cell.cell_pos.y, chip);
                }
                redpathGroups.Remove(m_redpathgroup);
            }

            if (redpathGroups == null || redpathGroups.Count < 1)
            {
                return;
            }

            for (int i = 0; i < redpathGroups.Count; i++)
            {
                redpathGroups[i].SortCell(chip);
                redpathGroups[i].group = i;
                for (int j = 0; j < redpathGroups[i].cells.Count; j++)
                {
                    foreach (var layer in redpathGroups[i].cells[j].cell_layers)
                    {
                        if (layer.chip_id == chip.chip_id)
                        {
                            layer.group_info.group = i;
                            layer.group_info.count = redpathGroups[i].cells.Count;
                        }
                    }
                }
            }

            foreach (PathGrop group in redpathGroups)
            {
                group.SortCell(chip);
                if (group.cells != null && group.cells.Count > 0)
                {
                    PBChip _head = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpet);
                    PBChip _end = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpetEnd);
                    // The group number is passed as p_level. For the head chip, Place writes it
                    // into group_info.group. For the end chip it only replaces the reported level,
                    // and group 0 changes nothing because only values above 0 count.
                    Place(group.cells[0].cell_pos.x, group.cells[0].cell_pos.y, _head, false, group.group);
                    Place(group.cells[group.cells.Count - 1].cell_pos.x, group.cells[group.cells.Count - 1].cell_pos.y, _end, false, group.group);
                }

                OnConveyorBeltSort.Invoke(group.cells, group.group, chip);
            }
        }

        /// <summary>
        /// Rebuilds the working red carpet paths from the groups collected by LoadPlace, sorts
        /// them, and lets UpdateRedPath renumber them and place their head and end chips.
        /// </summary>
        public void RedPathData()
        {
            redpathGroups.Clear();
            foreach (KeyValuePair<int, PathGrop> tmppair in loaded_redpath)
            {
                if (tmppair.Value != null)
                {
                    redpathGroups.Add(tmppair.Value);
                }

            }
            PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_RedCarpetPath);
            redpathGroups.Sort();
            UpdateRedPath(t_chip);
        }

        /// <summary>
        /// Only redraws a wall already stored in the cell; the level data is not changed.
        /// </summary>
        public void LoadWall(int x, int y, int p_dir, int p_level)
        {
            Cell t_cell = GetBoardCell(x, y);
            if (t_cell == null)
            {
                return;
            }

            OnPlaceWall.Invoke(t_cell.cell_pos, (ECellwallDir)p_dir, p_level);
        }

        /// <summary>
        /// Adds a wall on side p_dir of (x, y), or steps the level of an existing one, then reports
        /// the result. A bottom wall is stored as side 0 of the cell below (y-1), and a left wall
        /// as side 1 of the cell to the left, when that neighbour exists. A shared edge is then
        /// kept on one cell only.
        /// </summary>
        public void PlaceWall(PBChip p_chip, int x, int y, int p_dir)
        {
            bool t_bFind = false;
            int block_level = -1;

            Cell t_cell = null;
            Cell t_otherCell = null;
            // Top and right placements first clear side 2 of the cell above, or side 3 of the cell
            // to the right, so the same edge is not kept twice.
            switch ((ECellwallDir)p_dir)
            {
                case ECellwallDir.top:
                    t_cell = GetBoardCell(x, y);
                    t_otherCell = GetBoardCell(x, y + 1);

                    if (t_otherCell != null)
                    {
                        DealRemoveWall(p_chip, t_otherCell, 2);
                    }
                    break;
                case ECellwallDir.right:
                    t_cell = GetBoardCell(x, y);
                    t_otherCell = GetBoardCell(x + 1, y);

                    if (t_otherCell != null)
                    {
                        DealRemoveWall(p_chip, t_otherCell, 3);
                    }
                    break;
                case ECellwallDir.bottom:
                    t_cell = GetBoardCell(x, y - 1);
                    if (t_cell != null)
                    {
                        p_dir = 0;
                    }
                    else
                    {
                        t_cell = GetBoardCell(x, y);
                    }
                    break;
                case ECellwallDir.left:
                    t_cell = GetBoardCell(x - 1, y);
                    if (t_cell != null)
                    {
                        p_dir = 1;
                    }
                    else
                    {
                        t_cell = GetBoardCell(x, y);
                    }
                    break;
            }

            if (t_cell == null)
            {
                return;
            }

            if (t_cell.cell_layers != null)
            {
                foreach (PBCellLayer layer in t_cell.cell_layers)
                {
                    if (layer.chip_id == p_chip.chip_id)
                    {
                        t_bFind = true;
                        if (layer.sides != null)
                        {
                            if (layer.sides[p_dir] != null)
                            {
                                // Levels cycle within the chip's block_grade. Example with
                                // block_grade 3: no wall (-1) → 0 → 1 → 2 → 0. A chip with
                                // block_grade 1 or less always ends at 0.
                                if (p_chip.block_grade > 1)
                                {
                                    layer.sides[p_dir].grade++;
                                    block_level = layer.sides[p_dir].grade;
                                    if (layer.sides[p_dir].grade >= p_chip.block_grade)
                                    {
                                        layer.sides[p_dir].grade = 0;
                                        block_level = 0;
                                    }
                                }
                                else
                                {
                                    layer.sides[p_dir].grade = 0;
                                    block_level = 0;
                                }
                            }
                        }
                        else
                        {
                            // A wall layer without a sides list gets four sides at -1 (no wall),
                            // and then only the chosen side is set.
                            layer.sides = new List<PBLayerSide>();
                            for (int i = 0; i < 4; i++)
                            {
                                PBLayerSide t_side = new PBLayerSide();
                                t_side.grade = -1;
                                layer.sides.Add(t_side);
                            }

                            block_level = 0;
                            layer.sides[p_dir].grade = 0;
                        }
                    }
                }
            }
            else
            {
                t_cell.cell_layers = new List<PBCellLayer>();
                PBCellLayer t_layer = new PBCellLayer();
                t_layer.chip_id = p_chip.chip_id;
                t_layer.sides = new List<PBLayerSide>();

                for (int i = 0; i < 4; i++)
                {
                    PBLayerSide t_side = new PBLayerSide();
                    t_side.grade = -1;
                    t_layer.sides.Add(t_side);
                }

                block_level = 0;
                t_layer.sides[p_dir].grade = 0;
                t_cell.cell_layers.Add(t_layer);
            }

            // A cell that has layers but no wall layer yet gets a new one, with only the chosen
            // side at grade 0.
            if (!t_bFind)
            {
                PBCellLayer t_layer = new PBCellLayer();
                t_layer.chip_id = p_chip.chip_id;
                t_layer.sides = new List<PBLayerSide>();

                for (int i = 0; i < 4; i++)
                {
                    PBLayerSide t_side = new PBLayerSide();
                    t_side.grade = -1;
                    t_layer.sides.Add(t_side);
                }

                block_level = 0;
                t_layer.sides[p_dir].grade = 0;
                t_cell.cell_layers.Add(t_layer);
            }

            // block_level stays -1 when the wall layer has no entry for this side; no event is
            // raised then.
            if (block_level == -1)
            {
                return;
            }

            OnPlaceWall.Invoke(t_cell.cell_pos, (ECellwallDir)p_dir, block_level);

        }

        /// <summary>
        /// Clears the wall on side p_dir of (x, y). Top and right are cleared on the cell itself.
        /// For bottom and left, when the neighbour below or to the left exists, the cell's own side
        /// is cleared too, and then side 0 or 1 of that neighbour. Example: bottom of (2,3) with
        /// (2,2) present clears (2,3) bottom, then (2,2) side 0.
        /// </summary>
        public void RemoveWall(PBChip p_chip, int x, int y, int p_dir)
        {
            Cell t_cell = null;
            switch ((ECellwallDir)p_dir)
            {
                case ECellwallDir.top:
                    t_cell = GetBoardCell(x, y);
                    break;
                case ECellwallDir.right:
                    t_cell = GetBoardCell(x, y);
                    break;
                case ECellwallDir.bottom:
                    t_cell = GetBoardCell(x, y - 1);
                    if (t_cell != null)
                    {
                        Cell t_ownCell = GetBoardCell(x, y);
                        if (t_ownCell != null)
                        {
                            DealRemoveWall(p_chip, t_ownCell, p_dir);
                        }
                        p_dir = 0;
                    }
                    else
                    {
                        t_cell = GetBoardCell(x, y);
                    }
                    break;
                case ECellwallDir.left:
                    t_cell = GetBoardCell(x - 1, y);
                    if (t_cell != null)
                    {
                        Cell t_ownCell = GetBoardCell(x, y);
                        if (t_ownCell != null)
                        {
                            DealRemoveWall(p_chip, t_ownCell, p_dir);
                        }
                        p_dir = 1;
                    }
                    else
                    {
                        t_cell = GetBoardCell(x, y);
                    }
                    break;
            }
            if (t_cell == null)
            {
                return;
            }

            if (t_cell.cell_layers == null)
            {
                return;
            }

            DealRemoveWall(p_chip, t_cell, p_dir);
        }

        /// <summary>
        /// Only the first wall layer of the cell is examined. The side is reset to -1, and the
        /// event fires only when a wall was there, so clearing an absent wall is silent.
        /// </summary>
        private void DealRemoveWall(PBChip p_chip, Cell t_cell, int p_dir)
        {
            foreach (PBCellLayer layer in t_cell.cell_layers)
            {
                if (layer.chip_id == p_chip.chip_id)
                {
                    if (layer.sides != null && layer.sides[p_dir] != null && layer.sides[p_dir].grade != -1)
                    {
                        layer.sides[p_dir].grade = -1;
                        OnRemoveWall.Invoke(t_cell.cell_pos, (ECellwallDir)p_dir);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Runs when a random chip group is deleted in EditorRandomChipManager. Layers of that
        /// group lose their chip, and layers of higher groups shift down by one. Example: deleting
        /// group 1 of 0, 1, 2 removes group 1 layers and turns group 2 into 1. Each cell stops at
        /// its first removal.
        /// </summary>
        private void OnRemoveRandomChip(int index, EChipType p_type)
        {
            if (m_currentlevel == null)
            {
                return;
            }

            //遍历cells，根据cellLayer的index确定需要删除，需要修改index向前移动1
            for (int i = 0; i < m_currentlevel.level_chessboard.level_cells.Count; i++)
            {
                List<PBCellLayer> t_cellLayers = m_currentlevel.level_chessboard.level_cells[i].cell_layers;

                if (t_cellLayers == null || t_cellLayers.Count <= 0)
                {
                    continue;
                }

                foreach (PBCellLayer layer in t_cellLayers)
                {
                    PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(layer.chip_id);
                    if (t_chip.chip_type == p_type)
                    {
                        if (layer.birth_pattern_id == index)
                        {
                            m_currentlevel.level_chessboard.level_cells[i].RemoveRandomChip(t_chip);
                            break;
                        }
                        else if (layer.birth_pattern_id > index)
                        {
                            layer.birth_pattern_id--;
                        }
                    }
                }
            }

            // The pattern list for this type is renumbered 0..n-1 so pattern ids match their list
            // positions again, matching the shifted layer ids.
            List<PBBirthPattern> t_pPatterns = GetChipTypyList(p_type);
            for (int i = 0; i < t_pPatterns.Count; i++)
            {
                t_pPatterns[i].pattern_id = (uint)i;
            }
            OnDeleteRandomChipGroup.Invoke(p_type, index);

        }

        /// <summary>
        /// Only the source cell is remembered; nothing is copied until PasteCell.
        /// </summary>
        public void CopyCell(int x, int y)
        {
            Cell t_cell = GetBoardCell(x, y);
            if (t_cell == null)
            {
                return;
            }

            m_TempCell = t_cell;
        }

        /// <summary>
        /// Replaces cell (x, y) with a copy of the cell chosen by CopyCell. The target is removed
        /// as a whole and rebuilt from a background chip. Then the copyable layers are placed again
        /// with their block grade as p_level, followed by the birth point with its pattern id as
        /// p_level, the collection entry and the gravity side.
        /// </summary>
        public void PasteCell(int x, int y)
        {
            if (m_TempCell == null)
            {
                return;
            }

            PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Background);

            Cell t_cell = GetBoardCell(x, y);

            // Removing with the background chip clears every layer, wall, portal and case on the
            // target before the copy is built.
            if (t_cell != null)
            {
                Remove(x, y, t_chip);
            }

            Place(x, y, t_chip);

            if (m_TempCell.cell_layers != null && m_TempCell.cell_layers.Count > 0)
            {
                foreach (PBCellLayer layer in m_TempCell.cell_layers)
                {
                    if (SingletonBase<EditorChipResourceMgr>.GetInstance().IsCopyable(layer.chip_id))
                    {
                        // Each copyable layer's block_grade is passed as p_level, so only grades
                        // above 0 are forced.
                        Place(x, y, SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(layer.chip_id), false,(int)layer.block_grade);
                    }
                }
            }

            if (m_TempCell.birth_point != null)
            {
                PBChip t_chipBP = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(m_TempCell.birth_point.pattern_type);
                Place(x, y, t_chipBP, false, (int)m_TempCell.birth_point.pattern_id);
            }

            if (m_TempCell.collection_point)
            {
                PBChip t_collectId = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_CollectionEntry);
                Place(x, y, t_collectId);
            }

            // The source side is passed as p_side and becomes GlobleGravity. The target cell
            // itself receives the global side in effect before the call, or a rotated side if it
            // was the last clicked cell.
            SetGravity(x, y, false, m_TempCell.gravity_side);

            if (m_TempCell.right_wall)
            {

            }

            if (m_TempCell.bottom_wall)
            {

            }
        }

        /// <summary>
        /// Runs when a birth point group is deleted in EditorBrithPointMgr. Cells whose birth point
        /// of that type uses the deleted id lose it, and higher ids shift down by one. For the
        /// weight type, the weighted pattern list is also renumbered 0..n-1.
        /// </summary>
        private void OnRemoveBrithPoint(int index, EChipType p_type)
        {
            if (m_currentlevel == null)
            {
                return;
            }

            //遍历cells，根据cellLayer的index确定需要删除，需要修改index向前移动1
            for (int i = 0; i < m_currentlevel.level_chessboard.level_cells.Count; i++)
            {
                if (m_currentlevel.level_chessboard.level_cells[i].birth_point == null)
                {
                    continue;
                }

                if (m_currentlevel.level_chessboard.level_cells[i].birth_point.pattern_type == p_type)
                {
                    if (m_currentlevel.level_chessboard.level_cells[i].birth_point.pattern_id == index)
                    {
                        PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetBrithPointChipByType(p_type);
                        m_currentlevel.level_chessboard.level_cells[i].RemoveBirthPoint(t_chip);
                    }
                    else if (m_currentlevel.level_chessboard.level_cells[i].birth_point.pattern_id > index)
                    {
                        m_currentlevel.level_chessboard.level_cells[i].birth_point.pattern_id--;
                    }
                }
            }

            if (p_type == EChipType.CT_BirthPointWeight)
            {
                for (int i = 0; i < m_currentlevel.level_weight_bp.Count; i++)
                {
                    m_currentlevel.level_weight_bp[i].pattern_id = (uint)i;
                }
            }
            OnDeleteBrithPointGroup.Invoke(p_type, index);
        }

        #region File操作

        /// <summary>
        /// Throws away the current level and starts from the default template. Views are reset and
        /// the old data cleared first. Then a fresh LevelData is created, EventCount is reset, the
        /// template is loaded, the new level is announced through EditorCreateLevel, and the
        /// collection views are refreshed.
        /// </summary>
        public LevelData CreatNewLevel()
        {
            if (m_currentlevel != null)
            {
                OnResetLevel.Invoke();
                m_currentlevel.Clear();
            }


            m_currentlevel = new LevelData();
            SingletonBase<EventCount>.GetInstance().Reset();
            LoadLevelDefault();
            ClientEventManager.instance.PushEvent(EventName.EditorCreateLevel, true);
            OnLeveCollectionLoad.Invoke();
            return m_currentlevel;
        }

        /// <summary>
        /// Clears the current level in place and resets EventCount, without loading the default
        /// template or creating a new LevelData.
        /// </summary>
        public void ClearLevel()
        {
            if (m_currentlevel != null)
            {
                OnResetLevel.Invoke();
                m_currentlevel.Clear();
            }
            SingletonBase<EventCount>.GetInstance().Reset();
        }

        /// <summary>
        /// Saves again under the folder and name the level already has; a previous file there
        /// becomes the .bak.
        /// </summary>
        public void SyncCurrenLevel()
        {
            SaveFileToLocal(m_currentlevel.Folder, m_currentlevel.level_name);
        }

        public void ShowWaiting()
        {
            SingletonBase<EditorUIMgr>.GetInstance().ShowTip("Remote processing. Please wait!");
        }

        /// <summary>
        /// 每次编辑模式保存到文件前，保留一份备份文件
        /// </summary>
        public void SaveCurrentToLocal()
        {
            SaveFileToLocal(m_currentlevel.Folder, m_currentlevel.level_name);
        }

        /// <summary>
        /// Writes the level as XML to dir/levelName.xml and remembers folder, name and full path. A
        /// trailing slash on dir is not doubled: "Levels/" and "Levels" both give "Levels/L1.xml".
        /// An existing file is moved to a .bak, so one earlier version is kept.
        /// </summary>
        public void SaveFileToLocal(string dir, string levelName)
        {
            m_currentlevel.Folder = dir;
            m_currentlevel.level_name = levelName;
            // The protobuf form is built before the path is computed, from the folder and name
            // just assigned.
            PBLevelSetting t_level = m_currentlevel.SaveToPB();


            string fullPath = string.Empty;
            if (dir.LastIndexOf('/') == dir.Length - 1)
            {
                fullPath = string.Format("{0}{1}.xml", dir, levelName);
            }
            else
            {
                fullPath = string.Format("{0}/{1}.xml", dir, levelName);
            }

            // A missing target folder is created before writing.
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }

            m_currentlevel.FullPath = fullPath;

            // The older .bak is deleted first because File.Move throws when the destination
            // already exists.
            if (System.IO.File.Exists(fullPath))
            {
                string _bakPath = string.Format("{0}.bak", fullPath);
                if (System.IO.File.Exists(_bakPath))
                {
                    System.IO.File.Delete(_bakPath);
                }
                System.IO.File.Move(fullPath, _bakPath);
            }

            PBUtility.SavePbToXmlFile<PBLevelSetting>(t_level, fullPath);

            //保存时默认为新打开文件
            ClientEventManager.instance.PushEvent(EventName.EditorCreateLevel, true);
        }

        /// <summary>
        /// Loads a level XML from disk and replaces the current level. A missing file is ignored
        /// silently. Parsing runs before the old level is cleared, so a file that fails to parse
        /// leaves the old level in place. The error is logged and shown as a tip.
        /// </summary>
        public void LoadFileFromLocal(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return;
            }

            try
            {
                PBLevelSetting t_level = PBUtility.LoadPbFromXmlFile<PBLevelSetting>(filePath);

                //存在旧关卡数据,清除
                if (m_currentlevel != null)
                {
                    if (OnResetLevel != null)
                    {
                        OnResetLevel();
                    }
                    m_currentlevel.Clear();
                }

                m_currentlevel = new LevelData();
                SingletonBase<EventCount>.GetInstance().Reset();

                // The folder keeps its trailing slash, and the file name is split on '_' into
                // level name and level id. Example: ".../Forest_102.xml" gives level_name "Forest"
                // and LevelId "102"; a name without '_' leaves LevelId unset.
                int lastIndex = filePath.LastIndexOf('/');
                string path = filePath.Substring(0, lastIndex + 1);
                string fileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                string[] names = fileName.Split('_');
                m_currentlevel.Folder = path;
                m_currentlevel.FullPath = filePath;
                m_currentlevel.level_name = names[0].Trim();
                if (names.Length > 1)
                {
                    m_currentlevel.LevelId = names[1].Trim();
                }
                m_currentlevel.LoadFromPb(t_level);
                OnLeveCollectionLoad.Invoke();

                ClientEventManager.instance.PushEvent(EventName.EditorCreateLevel, true);
                ClientEventManager.instance.PushEvent(EventName.EditorCameraReset, true);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("Load level failed!");
            }

        }

        /// <summary>
        /// Same replacement as LoadFileFromLocal, but from an already parsed object; folder, name
        /// and full path are not set here. A null argument is ignored.
        /// </summary>
        public void LoadLevel(PBLevelSetting pb)
        {
            if (pb == null)
            {
                return;
            }
            //存在旧关卡数据,清除
            if (m_currentlevel != null)
            {
                if (OnResetLevel != null)
                {
                    OnResetLevel();
                }
                m_currentlevel.Clear();
            }

            m_currentlevel = new LevelData();
            SingletonBase<EventCount>.GetInstance().Reset();

            m_currentlevel.LoadFromPb(pb);
            OnLeveCollectionLoad.Invoke();

            ClientEventManager.instance.PushEvent(EventName.EditorCreateLevel, true);
            ClientEventManager.instance.PushEvent(EventName.EditorCameraReset, true);

        }


        /// <summary>
        /// Asks LevelManager to reload its last level, but only when it reports a current level
        /// path.
        /// </summary>
        public void LoadLastEditorLevel()
        {
            string path = MonoBehaviourSingle<LevelManager>.instance.GetCurrentLevelPath();
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            MonoBehaviourSingle<LevelManager>.instance.LoadLastLevel();
        }

        /// <summary>
        /// Loads the template level named by GameViewUtils.DefaultName from StreamingAssets into
        /// the current LevelData. It also clears UtilLayer's stored level path and name, then
        /// refreshes collections and the camera.
        /// </summary>
        private void LoadLevelDefault()
        {
            string t_path = string.Format("{0}/{1}.xml", Application.streamingAssetsPath, DisplayResolution.GameViewUtils.DefaultName);
            UtilLayer.g_level_path = string.Empty;
            UtilLayer.g_level_name = string.Empty;
            m_currentlevel.Load(t_path);
            OnLeveCollectionLoad.Invoke();
            ClientEventManager.instance.PushEvent(EventName.EditorCameraReset, true);
        }

        public void LoadPreLevel()
        {
        }

        public void LoadNextLevel()
        {
        }
        #endregion

        /// <summary>
        /// Reads and writes the chessboard's falling_init. It reads as false when there is no level
        /// or board, and a write is ignored then.
        /// </summary>
        public bool InitFallintState
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
                {
                    return false;
                }
                return m_currentlevel.level_chessboard.falling_init;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_chessboard != null)
                {
                    m_currentlevel.level_chessboard.falling_init = value;
                }
            }
        }

        #region GoalAndCells

        /// <summary>
        /// Null-tolerant goal collection count; 0 when the level, goal or list is missing.
        /// </summary>
        public int CollectionsCount
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return 0;
                }

                if (m_currentlevel.level_goal.collections == null)
                {
                    return 0;
                }

                return m_currentlevel.level_goal.collections.Count;
            }
        }

        /// <summary>
        /// Returns the goal's own list, so changes to it change the level; null when there is no
        /// level or goal.
        /// </summary>
        public List<PBCollection> ListCollections
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return null;
                }
                return m_currentlevel.level_goal.collections;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_goal != null)
                {
                    m_currentlevel.level_goal.collections = value;
                }
            }
        }

        public int ScoresCount
        {

            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return 0;
                }

                if (m_currentlevel.level_goal.star_scores == null)
                {
                    return 0;
                }

                return m_currentlevel.level_goal.star_scores.Count;
            }

        }

        public List<uint> ListScores
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return null;
                }
                return m_currentlevel.level_goal.star_scores;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_goal != null)
                {
                    m_currentlevel.level_goal.star_scores = value;
                }
            }
        }

        /// <summary>
        /// Move limit of the goal; 0 without a goal. CheckLevelDataRunable rejects 0.
        /// </summary>
        public uint GoalSetp
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_goal == null)
                {
                    return 0;
                }
                return m_currentlevel.level_goal.limit_steps;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_goal != null)
                {
                    m_currentlevel.level_goal.limit_steps = value;
                }
            }
        }

        public int CellsCount
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
                {
                    return 0;
                }

                if (m_currentlevel.level_chessboard.level_cells == null)
                {
                    return 0;
                }

                return m_currentlevel.level_chessboard.level_cells.Count;
            }
        }

        /// <summary>
        /// Returns the chessboard's own cell list, or null when any link of the chain is missing.
        /// </summary>
        public List<Cell> ListCells
        {
            get
            {
                if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
                {
                    return null;
                }

                if (m_currentlevel.level_chessboard.level_cells == null)
                {
                    return null;
                }

                return m_currentlevel.level_chessboard.level_cells ;
            }
            set
            {
                if (m_currentlevel != null && m_currentlevel.level_chessboard != null)
                {
                    m_currentlevel.level_chessboard.level_cells = value;
                }
            }
        }

        #endregion

        #region BirthGroup
        /// <summary>
        /// The level's default birth pattern; it needs a current level.
        /// </summary>
        public PBBirthPattern DefaultBirthPattern
        {
            get { return m_currentlevel.level_bp; }
        }



        #endregion

        #region Other

        #region BirthPoints
        /// <summary>
        /// Returns the live birth pattern list for a chip type. A missing list, or a missing group
        /// for that type, is created on demand. Returns null only when there is no level or no
        /// pattern_group list.
        /// </summary>
        public List<PBBirthPattern> GetChipTypyList(EChipType p_type)
        {
            if (m_currentlevel != null && m_currentlevel.pattern_group != null)
            {
                for (int i = 0; i < m_currentlevel.pattern_group.Count; i++)
                {
                    if (p_type == m_currentlevel.pattern_group[i].birth_type)
                    {
                        if (m_currentlevel.pattern_group[i].birth_pattern == null)
                        {
                            m_currentlevel.pattern_group[i].birth_pattern = new List<PBBirthPattern>();
                        }
                        return m_currentlevel.pattern_group[i].birth_pattern;
                    }
                }


                PBBirthPatternGroup t_patternGroup = new PBBirthPatternGroup();
                t_patternGroup.birth_type = p_type;
                t_patternGroup.birth_pattern = new List<PBBirthPattern>();
                m_currentlevel.pattern_group.Add(t_patternGroup);
                return m_currentlevel.pattern_group[m_currentlevel.pattern_group.Count - 1].birth_pattern;
            }
            return null;
        }

        #endregion



        /// <summary>
        /// 运行前判断相机覆盖格子范围是否正常
        /// </summary>
        public void SetCameraData()
        {
            // Rebuilds the level's camera data from every camera known to CameraMgr. Only cameras
            // whose GetCameraData succeeds are stored. A null camera list keeps the old data.
            List<CameraInfo> t_camData = SingletonBase<CameraMgr>.GetInstance().GetAllCamera();

            if (t_camData != null)
            {
                m_currentlevel.level_cameraData = new List<PBCameraInfo>();
                foreach (CameraInfo t_camera in t_camData)
                {
                    PBCameraInfo t_cam = new PBCameraInfo();
                    t_cam.pos_max = new PBCellPos();
                    t_cam.pos_min = new PBCellPos();
                    if (t_camera.GetCameraData(t_cam))
                    {
                        m_currentlevel.level_cameraData.Add(t_cam);
                    }
                }
            }
        }

        /// <summary>
        /// True when each cell lies inside at least one stored camera rectangle. The inner loop
        /// stops at the first camera containing the cell and fails only when the last camera also
        /// misses it. With no cameras the inner loop never runs, so the result is true. Example:
        /// cameras covering rows 0–8 and 9–17; cell (3,12) misses the first, fits the second.
        /// </summary>
        public bool CheckCameraData()
        {
            for (int i = 0; i < m_currentlevel.level_chessboard.level_cells.Count; i++)
            {
                for (int j = 0; j < m_currentlevel.level_cameraData.Count; j++)
                {
                    if (!IsInclude(m_currentlevel.level_chessboard.level_cells[i].cell_pos, m_currentlevel.level_cameraData[j]))
                    {
                        if (j == m_currentlevel.level_cameraData.Count - 1)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A level is only valid with at least one collection goal.
        /// </summary>
        public bool Checkgoal()
        {
            if (m_currentlevel.level_goal == null)
            {
                return false;
            }
            if (m_currentlevel.level_goal.collections != null && m_currentlevel.level_goal.collections.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查DropTAble中是否存在不少于3种颜色，模拟地图初始化完才执行
        /// </summary>
        /// <returns></returns>
        public bool CheckDefaultBirthPoint()
        {
            // Counts chips with weight above 0 in the default birth pattern. Example: weights 10,
            // 0, 5, 5 give 3, which passes.
            int tmpvalue = 0;
            for (int i = 0; i < m_currentlevel.level_bp.chips.Count; i++)
            {
                if (m_currentlevel.level_bp.chips[i].weight > 0)
                {
                    tmpvalue++;
                }
            }

            if (tmpvalue >= 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every cell needs at least one drop_point. A missing cell list fails, while an empty one
        /// passes.
        /// </summary>
        public bool CheckCellReachable()
        {
            List<Cell> tempcells = ListCells;

            if (tempcells != null)
            {
                for (int i = 0; i < tempcells.Count; i++)
                {
                    if (tempcells[i].drop_point == null || tempcells[i].drop_point.Count == 0)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Number of cells that hold a birth point of any kind.
        /// </summary>
        public int GetBirthPointCount()
        {
            int t_value = 0;
            t_value = GetAllBithPointCells().Count;
            return t_value;
        }

        private List<Cell> GetAllBithPointCells()
        {
            List<Cell> tempcells = new List<Cell>();
            List<Cell> t_CellPos = ListCells;

            if (t_CellPos != null)
            {
                for (int i = 0; i < t_CellPos.Count; i++)
                {
                    if (t_CellPos[i].birth_point != null)
                    {
                        tempcells.Add(t_CellPos[i]);
                    }
                }
            }

            return tempcells;
        }

        /// <summary>
        /// 检查所有BirthPoint点下是否存在方块
        /// </summary>
        /// <returns></returns>
        public bool CheckAllBirthPointHaveBlock()
        {
            // Each birth point cell must satisfy IsBlock. For a cell covered by a multi-cell chip,
            // its master cell is asked instead. With no birth points the check passes.
            List<Cell> tempcells = GetAllBithPointCells();

            if (tempcells != null && tempcells.Count > 0)
            {
                for (int i = 0; i < tempcells.Count; i++)
                {
                    if (tempcells[i].mastercell != null)
                    {
                        if (!tempcells[i].mastercell.IsBlock())
                        {
                            return false;
                        }
                    }
                    else if (!tempcells[i].IsBlock())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 检查收集目标是否都存在于当前关卡中
        /// </summary>
        /// <returns></returns>
        public int CheckTargetInLevel()
        {
            // Checks each collection goal against EventCount and returns a code. 1 means all goals
            // can be met. -1 means there are no goals, or a goal chip does not appear. 0 means
            // fewer appear than the goal asks for. 2 means a goal chip is missing or short but a
            // birth pattern group of its type has a link above 0. It returns at the first problem.
            // Example: goal 20, count 12, no linked pattern → 0.
            List<PBCollection> t_collection = ListCollections;
            if (t_collection != null && t_collection.Count > 0)
            {
                for (int i = 0; i < t_collection.Count; i++)
                {

                    PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(t_collection[i].chip_id);
                    if (t_chip != null)
                    {
                        // Colour, bonus and target-only goals are not checked here.
                        if (t_chip.chip_type == EChipType.CT_Color || t_chip.chip_type == EChipType.CT_Bonus || t_chip.chip_type == EChipType.CT_TargetOnly)
                        {
                            continue;
                        }

                        int count = SingletonBase<EventCount>.GetInstance().GetCollectCount(t_collection[i].chip_id);



                        if (count == 0)
                        {
                            foreach (var group in m_currentlevel.pattern_group)
                            {
                                if (t_chip.chip_type == group.birth_type)
                                {
                                    foreach (var pattern in group.birth_pattern)
                                    {
                                        if (pattern.link > 0)
                                        {
                                            return 2;
                                        }
                                    }
                                }
                            }
                            return -1;
                        }

                        else if (count < t_collection[i].number)
                        {
                            foreach (var group in m_currentlevel.pattern_group)
                            {
                                if (t_chip.chip_type == group.birth_type)
                                {
                                    foreach (var pattern in group.birth_pattern)
                                    {
                                        if (pattern.link > 0)
                                        {
                                            return 2;
                                        }
                                    }
                                }
                            }
                            return 0;
                        }

                    }
                }
            }
            else
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 限定范围大范围刷格子，减少消耗
        /// </summary>
        /// <returns></returns>
        public bool CheckCellRange()
        {
            // Passes when camera data exists. Otherwise only the board height is compared with
            // DisplayRow; the width is not checked. With no level or board it fails.
            if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
            {
                return false;
            }

            if (m_currentlevel.level_cameraData != null && m_currentlevel.level_cameraData.Count > 0)
            {
                return true;
            }

            if (m_currentlevel.level_chessboard.height > DisplayResolution.GameViewUtils.DisplayRow)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Linear scan of all cells, returning the first one at (x, y) or null. The rectangle, path
        /// and wall methods call it once per cell they touch.
        /// </summary>
        public Cell GetBoardCell(int x, int y)
        {
            PBCellPos t_checkPos = new PBCellPos();
            t_checkPos.x = x;
            t_checkPos.y = y;

            foreach (Cell tempCell in m_currentlevel.level_chessboard.level_cells)
            {
                if (tempCell.cell_pos.x == x && tempCell.cell_pos.y == y)
                {
                    return tempCell;
                }
            }

            return null;
        }

        /// <summary>
        /// 根据获取Cell是否存在在相机矩阵中
        /// </summary>
        /// <param name="p_pos"></param>
        /// <param name="p_cam"></param>
        /// <returns></returns>
        private bool IsInclude(PBCellPos p_pos, PBCameraInfo p_cam)
        {
            // Bounds are inclusive on both ends, so a cell on the camera's edge counts as covered.
            if (p_pos.x >= p_cam.pos_min.x && p_pos.y >= p_cam.pos_min.y && p_pos.x <= p_cam.pos_max.x && p_pos.y <= p_cam.pos_max.y)
            {
                return true;
            }
            return false;
        }


        public void AutoCaculatRange()
        {
            if (m_currentlevel == null || m_currentlevel.level_chessboard == null)
            {
                return;
            }

            m_currentlevel.level_chessboard.AutoCaculatio();
        }

        /// <summary>
        /// Chooses a side from the mouse position relative to the cell's centre in panel
        /// coordinates, using the larger axis. Negative x gives 3, positive x 1, negative y 2,
        /// positive y 0. Equal distances, including the centre itself, give -1. Example: delta (5,
        /// -2) → 1.
        /// </summary>
        public int GetDir(Vector2 mousePosition, int p_x, int p_y, int offset = 0)
        {
            int dir = -1;
            Vector2 _realPos = MonoBehaviourSingle<EditorGridSet>.GetInstance().GetRealPosInPanel(p_x, p_y);
            Vector2 _mousePos = MonoBehaviourSingle<EditorGridSet>.GetInstance().GetMousePosInPanel(mousePosition);
            Vector2 _deltaPos = _mousePos - _realPos;
            float x = Mathf.Abs(_deltaPos.x);
            float y = Mathf.Abs(_deltaPos.y);

            if (x > y)
            {
                if (_deltaPos.x < 0)
                {
                    dir = 3;
                }
                if (_deltaPos.x > 0)
                {
                    dir = 1;
                }
            }
            if (x < y)
            {
                if (_deltaPos.y < 0)
                {
                    dir = 2;
                }
                if (_deltaPos.y > 0)
                {
                    dir = 0;
                }
            }


            return dir;
        }

        #region SaveFilter
        /// <summary>
        /// 编辑器结果判断Level文件是否是可运行文件，进行过滤，有红字提示
        /// </summary>
        /// <param name="runable">true: 红字不允许保存，false：黄字提示允许保存</param>
        /// <returns></returns>
        public bool CheckLevelDataRunable(out string errMsg, out bool runable)
        {
            // Runs the checks in order and stops at the first failure with its message. runable is
            // set to true for every failure except the cell range check, which the param doc
            // describes as blocking the save.
            errMsg = string.Empty;
            runable = false;
            if (!CheckDefaultBirthPoint())
            {
                runable = true;
                errMsg = "Can not use less than 3 colors of chips！！！！";
                return false;
            }

            if (GetBirthPointCount() < 1)
            {
                runable = true;
                errMsg = "have one birthpoint at least！！！！";
                return false;
            }

            // The EventCount figure for chip id 0 must reach 10.
            if (SingletonBase<EventCount>.GetInstance().GetCountByChipID(0) < 10)
            {
                runable = true;
                errMsg = "cell is very less！！！！";
                return false;
            }
            if (!Checkgoal())
            {
                runable = true;
                errMsg = "No goals！！！！";
                return false;
            }

            if (GoalSetp <= 0)
            {
                runable = true;
                errMsg = "Minimum amount of moves should be - 1！！！！";
                return false;
            }

            if (!CheckCameraData())
            {
                runable = true;
                errMsg = "Your camera can not cover all the cell！！！！";
                return false;
            }


            if (!CheckCellRange())
            {
                errMsg = "Your Cells width/height is Over！！！！";
                return false;
            }

            return true;

        }
        #endregion

        #region collectionlogic
        public delegate void AddCollectDel(PBCollection collect);
        public event AddCollectDel OnAddCollect;
        public delegate void RemoveCollectDel(uint chip_id, int count);
        public event RemoveCollectDel OnRemoveCollect;
        public delegate void CollectionDataLoaded();
        public event CollectionDataLoaded OnLeveCollectionLoad;
      

        /// <summary>
        /// Adds count to the goal entry for id and returns the new number. With modif, number and
        /// weight are replaced instead of added. A missing entry is created with count and Pweight.
        /// Example: entry 5, AddCollection(id, 3) → 8; with modif → 3. The goal's collection list
        /// must exist, and OnAddCollect needs a subscriber.
        /// </summary>
        public uint AddCollection(uint id, uint count, uint Pweight = 100, bool modif = false)
        {
            PBCollection _data;
            foreach (var collect in CurrentLevel.level_goal.collections)
            {
                if (collect.chip_id == id)
                {
                    _data = collect;
                    if (modif)
                    {
                        _data.weight = Pweight;
                        _data.number = count;
                    }
                    else
                    {
                        _data.number += count;
                    }
                    OnAddCollect(_data);
                    return _data.number;
                }
            }
            _data = new PBCollection();
            _data.chip_id = id;
            _data.number = count;
            _data.weight = Pweight;
            CurrentLevel.level_goal.collections.Add(_data);
            OnAddCollect(_data);
            return _data.number;
        }

        /// <summary>
        /// Lowers the goal for id by count, never below 0, and removes the entry once it reaches 0;
        /// the event still reports 0. Example: 5 minus 7 → 0 and removed. A missing entry returns 0
        /// with no event.
        /// </summary>
        public uint RemoveCollection(uint id, uint count)
        {
            PBCollection _collect = null;
            foreach (var collect in CurrentLevel.level_goal.collections)
            {
                if (collect.chip_id == id)
                {
                    _collect = collect;
                    break;
                }
            }
            if (_collect != null)
            {
                // A chip that also drops from a birth point drop table keeps its goal unchanged,
                // and no event is raised.
                if (CollectionInBrithPoint(id))
                {
                    return _collect.number;
                }

                _collect.number = _collect.number > count ? _collect.number - count : 0;

                if (_collect.number <= 0)
                {
                    _collect.number = 0;
                    CurrentLevel.level_goal.collections.Remove(_collect);
                }
                OnRemoveCollect(_collect.chip_id, (int)_collect.number);
                return _collect.number;
            }
            return 0;
        }

        /// <summary>
        /// Removes the goal entry regardless of drop tables; the last matching entry is removed and
        /// reported with count 0.
        /// </summary>
        public void DeleteCollection(uint chipid)
        {
            PBCollection _collect = null;
            foreach (var collect in CurrentLevel.level_goal.collections)
            {
                if (collect.chip_id == chipid)
                {
                    _collect = collect;
                }
            }

            if (_collect != null)
            {
                CurrentLevel.level_goal.collections.Remove(_collect);
                OnRemoveCollect(_collect.chip_id, 0);
            }
        }

        /// <summary>
        /// Returns the last entry matching chipid, or null when there is none or the list is
        /// missing.
        /// </summary>
        public PBCollection GetCollection(uint chipid)
        {
            PBCollection _collect = null;
            if (CurrentLevel.level_goal.collections == null)
            {
                return _collect;
            }
            foreach (var collect in CurrentLevel.level_goal.collections)
            {
                if (collect.chip_id == chipid)
                {
                    _collect = collect;
                }
            }
            return _collect;
        }

        /// <summary>
        /// True when any drop table of the level contains the chip, which RemoveCollection uses to
        /// keep such goals.
        /// </summary>
        public bool CollectionInBrithPoint(uint chipid)
        {
            foreach (var brithpoint in CurrentLevel.level_droptable)
            {
                foreach (var chip in brithpoint.chips)
                {
                    if (chip.chip_id == chipid)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /******************MultiGrid****************************/
        public void PlaceMultiGrid(int x, int y, PBChip chip)
        {
            // Places a multi-cell chip whose size comes from GetChipRect, with its top-left at (x,
            // y). Every covered cell must exist and accept the chip before anything changes. The
            // chip goes on the start cell and the other cells link to it; every covered cell
            // records the group index. Example: rect (2,3) at (0,0) covers six cells with (0,0) as
            // master. Existing coverage is not checked here, unlike PlaceCase.
            Cell start = GetBoardCell(x, y);

            if (start == null)
            {
                return;
            }
            Cell mastercell = null;
            Vector2Int t_rect = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipRect(chip);
            int t_width = t_rect.x;
            int t_length = t_rect.y;
            for (int i = 0; i < t_width; i++)
            {
                for (int j = 0; j < t_length; j++)
                {
                    Cell cell = GetBoardCell(x + i, y + j);

                    if (cell == null || !cell.JustCheckLayer(chip))
                    {
                        return;
                    }

                }
            }


            mastercell = start.mastercell == null ? start : start.mastercell;

            for (int wid = 0; wid < t_width; wid++)
            {
                for (int len = 0; len < t_length; len++)
                {
                    var cell = GetBoardCell(x + wid, y + len);

                    if (wid == 0 && len == 0)
                    {
                        mastercell = cell;
                        int blocklevel = 0;
                        placed = start.PlaceChip(chip, out blocklevel);
                        if (placed)
                        {
                            // 2×2 cases add level + 1 to their collapsed chip goal, and letters
                            // add 1; other multi-cell chips leave the goals alone.
                            if (chip.chip_type == EChipType.CT_Case2x2)
                            {
                                m_Collect_Apples = (int)AddCollection(chip.collapsed_chip_id, (uint)(blocklevel + 1));                                
                            }
                            else if (chip.chip_type == EChipType.CT_Letter)
                            {
                                collect_letter = (int)AddCollection(chip.collapsed_chip_id, 1);
                            }

                            OnPlaceChip.Invoke(x + wid, y + len, chip, blocklevel, 0);
                        }
                    }
                    else
                    {
                        cell.mastercell = mastercell;
                    }
                    cell.filled_layers_id.Add((int)chip.group_index);
                }
            }
        }

        /// <summary>
        /// Removes every layer on the master cell whose chip has the given type. Any covered cell
        /// can be clicked; it is resolved to the master. For each such layer, the views are told,
        /// the layer chip's own rectangle is freed on cells still carrying the group index, and the
        /// goals are lowered. Every cell in the rectangle must exist.
        /// </summary>
        public void RemoveMultiGrid(int x, int y, PBChip chip)
        {
            Cell start = GetBoardCell(x, y);

            if (start == null)
            {
                return;
            }

            Cell mastercell = start.mastercell != null ? start.mastercell : start;
            PBCellPos temppos = mastercell.cell_pos;
            uint tempchipid = chip.collapsed_chip_id;

            for (int i = 0; i < mastercell.cell_layers.Count; i++)
            {
                var t_layer = mastercell.cell_layers[i];
                var t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(t_layer.chip_id);
                if (t_chip.chip_type != chip.chip_type)
                {
                    continue;
                }

                mastercell.RemoveChip(t_chip);
                OnRemoveChip.Invoke(temppos.x, temppos.y, t_chip);

                Vector2Int t_rect = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipRect(t_chip);
                for (int wid = 0; wid < t_rect.x; wid++)
                {
                    for (int len = 0; len < t_rect.y; len++)
                    {
                        Cell tempcell = GetBoardCell(temppos.x + wid, temppos.y + len);
                        if (tempcell.filled_layers_id.Contains((int)chip.group_index))
                        {
                            tempcell.filled_layers_id.Remove((int)chip.group_index);
                            tempcell.mastercell = null;
                        }
                    }
                }

                // Mirrors PlaceMultiGrid: 2×2 cases subtract block_grade + 1, and letters subtract
                // 1, from the collapsed chip goal.
                if (t_chip.chip_type == EChipType.CT_Case2x2)
                {                    
                    m_Collect_Apples = (int)RemoveCollection(tempchipid, (uint)(t_layer.block_grade + 1));
                }

                if (chip.chip_type == EChipType.CT_Letter)
                {
                    collect_letter = (int)RemoveCollection(chip.collapsed_chip_id, 1);                    
                }
            }


        }

        /// <summary>
        /// 加载时寻找Case2x2格子，左上角作为mastercell,剩余格子指向它，LocalupCount计数用于重设进度条
        /// </summary>
        public void LoadMultiGridChip(int x, int y, PBChip chip)
        {
            // Rebuilds coverage for a multi-cell chip already stored in loaded cells. It marks
            // every covered cell, links the cells to the top-left master, and raises one
            // OnPlaceChip with the stored block level. The apple and letter counters are then
            // synced from the existing goal entry rather than added to, so loading does not count
            // twice. Every covered cell must exist.
            int blocklevel = 0;
            Cell mastercell = null;

          Vector2Int t_rect = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipRect(chip);
            // A 1×1 size means the chip is not multi-cell; it is logged and nothing is marked.
            if (t_rect.x <= 1 && t_rect.y <= 1)
            {
                Debug.LogError("chip is not a muiltgrid chip,loadplace fail");
                return;
            }
            int t_width = t_rect.x;
            int t_length = t_rect.y;
            for (int wid = 0; wid < t_width; wid++)
            {
                for (int len = 0; len < t_length; len++)
                {
                    var cell = GetBoardCell(x + wid, y + len);

                    cell.filled_layers_id.Add((int)chip.group_index);

                    if (wid == 0 && len == 0)
                    {
                        mastercell = cell;
                        blocklevel = cell.GetBlockLayer(chip.chip_id);  //从测试关拿到0层 做为curlevel
                        OnPlaceChip.Invoke(x + wid, y + len, chip, blocklevel, 0);
                    }
                    else
                    {
                        cell.mastercell = mastercell;
                    }
                }
            }

            if (CurrentLevel.level_goal.collections == null)
            {
                return;
            }
            foreach (var collect in CurrentLevel.level_goal.collections)
            {
                if (collect.chip_id == chip.collapsed_chip_id)
                {
                    switch (chip.chip_type)
                    {
                        case EChipType.CT_Case2x2:
                            m_Collect_Apples = (int)collect.number;
                            break;
                        case EChipType.CT_Letter:
                            collect_letter = (int)collect.number;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        #region FoxPathGroupLogic

        public delegate void OnPathGroupUpdata();
        public event OnPathGroupUpdata PahtUpdataEvent;

        /// <summary>
        /// Fox path currently being drawn, the brush. PlacePathGroup sets it on a head click,
        /// UpDataPathGroup validates it, and ClearBrush resets it.
        /// </summary>
        PathGrop _foxpathGroup;

        /// <summary>
        /// Draws fox paths through GetPathSet; other chip types return false. A head click creates
        /// a new group and makes it the brush even if placement fails. Later cells are appended
        /// with no adjacency check, and UpDataPathGroup validates the whole path afterwards. The
        /// indices written here are provisional, because UpDataPathGroup rewrites each index to its
        /// sorted position.
        /// </summary>
        public bool PlacePathGroup(int x, int y, PBChip chip, bool head = true)
        {
            Cell start = GetBoardCell(x, y);
            if (start == null)
            {
                return false;
            }

            PathGrop t_group;
            List<PathGrop> t_pathes;
            GetPathSet(chip, out t_group, out t_pathes);
            if (t_pathes == null)
            {
                return false;
            }

            bool t_result = false;

            if (head)
            {
                t_group = new PathGrop();
                _foxpathGroup = t_group;
                t_result = Place(x, y, chip);
                if (t_result)
                {
                    // Provisional group number; UpDataPathGroup renumbers all paths 0..n-1.
                    t_group.group = t_pathes.Count - 1;
                    t_pathes.Add(t_group);
                    t_group.cells.Add(start);
                    foreach (var layer in start.cell_layers)
                    {
                        if (layer.chip_id == chip.chip_id)
                        {
                            layer.group_info = new PBGroupInfo();
                            layer.group_info.index = t_group.cells.Count - 1;                            
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (t_group == null)
                {
                    UnityEngine.Debug.LogError("t_group is null");
                    return false;
                }

                // Drag cells are only appended when Place succeeds, so a rejected cell leaves a
                // gap that ChackPath can later detect.
                t_result = Place(x, y, chip);

                if (t_result)
                {
                    t_group.cells.Add(start);
                    m_redpathcount++;
                    foreach (var layer in start.cell_layers)
                    {
                        if (layer.chip_id == chip.chip_id)
                        {
                            layer.group_info = new PBGroupInfo();
                            layer.group_info.index = m_redpathcount;                                                        
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the whole fox path containing (x, y). Its head and end chips go first, then the
        /// path chip from each cell, then the group itself. The brush is cleared so the renumbering
        /// that follows does not validate an active path.
        /// </summary>
        public void RemovePathGroup(int x, int y, PBChip chip)
        {
            Cell cell = GetBoardCell(x, y);
            if (cell == null)
            {
                return;
            }

            PathGrop _group;
            List<PathGrop> _pathes;
            GetPathSet(chip, out _group, out _pathes);
            _group = null;
            if (_pathes == null || _pathes.Count < 1)
            {
                return;
            }

            foreach (var path in _pathes)
            {
                foreach (var _cell in path.cells)
                {
                    if (_cell == cell)
                    {
                        _group = path;
                        break;
                    }
                }
            }
            if (_group == null)
            {
                UnityEngine.Debug.LogError("cell is not has group");
                return;
            }

            // DetachElement reads the first and last positions of the group, so it runs before the
            // path chips are removed.
            DetachElement(chip, _group);
            foreach (var _cell in _group.cells)
            {
                Remove(_cell.cell_pos.x, _cell.cell_pos.y, chip);
            }

            _pathes.Remove(_group);
            ClearBrush();
            UpDataPathGroup(chip);
        }

        /// <summary>
        /// Finishes fox path editing. An active brush path is kept only with at least 4 cells,
        /// consecutive cells touching, and head and end chips placed. Because of short-circuiting,
        /// AttachElement places them only after the first two tests pass. A failed path is removed
        /// completely. Then every path is sorted, and each layer gets its group, index and count.
        /// Example: a 3-cell path is discarded.
        /// </summary>
        public void UpDataPathGroup(PBChip chip)
        {
            PathGrop _group;
            List<PathGrop> _pathes;
            GetPathSet(chip, out _group, out _pathes);
            if (_pathes == null || _pathes.Count < 1)
            {
                return;
            }


            if (_group != null)
            {
                if (_group.cells.Count < 4 || !ChackPath(_group) || !AttachElement(chip, _group))
                {
                    _group.SortCell(chip);
                    DetachElement(chip, _group);
                    foreach (var _cell in _group.cells)
                    {
                        Remove(_cell.cell_pos.x, _cell.cell_pos.y, chip);
                    }
                    _pathes.Remove(_group);
                }
            }


            for (int i = 0; i < _pathes.Count; i++)
            {
                _pathes[i].SortCell(chip);
                _pathes[i].group = i;
                for (int j = 0; j < _pathes[i].cells.Count; j++)
                {
                    foreach (var layer in _pathes[i].cells[j].cell_layers)
                    {
                        if (layer.chip_id == chip.chip_id)
                        {
                            layer.group_info.group = i;
                            layer.group_info.index = j;
                            layer.group_info.count = _pathes[i].cells.Count;
                        }
                    }
                }
            }

            foreach (PathGrop _path in _pathes)
            {
                OnConveyorBeltSort.Invoke(_path.cells, _path.group, chip);
            }
        }

        /// <summary>
        /// Rebuilds the working fox paths from the groups collected by LoadPlace, sorts them and
        /// renumbers them. The brush is cleared first so no head or end chips are placed again for
        /// loaded paths.
        /// </summary>
        public void FoxPathData()
        {
            _fox_pathes.Clear();
            ClearBrush();

            if (loaded_foxPath.Count < 1)
            {
                return;
            }

            foreach (var path in loaded_foxPath)
            {
                if (path.Value != null)
                {
                    _fox_pathes.Add(path.Value);
                }
            }
            PBChip t_chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_FoxPath);
            _fox_pathes.Sort();
            UpDataPathGroup(t_chip);
        }

        /// <summary>
        /// Only fox paths have head and end chips, fetched by fixed chip ids; any other type gets
        /// nulls, so attach and detach do nothing.
        /// </summary>
        public void GetAttachElement(PBChip chip, out PBChip headchip, out PBChip endchip)
        {
            switch (chip.chip_type)
            {
                case EChipType.CT_FoxPath:
                    headchip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(73);
                    endchip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByID(76);
                    break;
                default:
                    headchip = null;
                    endchip = null;
                    break;
            }
        }

        /// <summary>
        /// Places the head chip on the path's first cell and the end chip on its last. A missing
        /// element counts as success. On failure it logs an error and returns false; a head chip
        /// that did land stays in place.
        /// </summary>
        public bool AttachElement(PBChip chip, PathGrop group)
        {
            PBChip _head;
            PBChip _end;
            bool isheadattach = true;
            bool isendattach = true;
            GetAttachElement(chip, out _head, out _end);
            if (_head != null)
            {
                PBCellPos _pos = group.GetFirstPos();
                isheadattach = Place(_pos.x, _pos.y, _head);
            }
            if (_end != null)
            {
                PBCellPos _pos = group.GetLastPos();
                isendattach = Place(_pos.x, _pos.y, _end);
            }
            if (isheadattach && isendattach)
            {
                return true;
            }
            UnityEngine.Debug.LogError("attach element is fail");
            return false;
        }

        /// <summary>
        /// Removes the head and end chips from the current first and last cells of the path.
        /// </summary>
        public void DetachElement(PBChip chip, PathGrop group)
        {
            PBChip _head;
            PBChip _end;
            GetAttachElement(chip, out _head, out _end);
            if (_head != null)
            {
                PBCellPos _pos = group.GetFirstPos();
                Remove(_pos.x, _pos.y, _head);
            }
            if (_end != null)
            {
                PBCellPos _pos = group.GetLastPos();
                Remove(_pos.x, _pos.y, _end);
            }
            UnityEngine.Debug.LogError("detach element");
        }

        /// <summary>
        /// True when each pair of consecutive cells differs by at most 1 on both axes, so diagonal
        /// steps and repeated cells pass. Example: (2,2)→(3,3) passes, (2,2)→(4,2) fails. Paths
        /// with 0 or 1 cells pass.
        /// </summary>
        public bool ChackPath(PathGrop path)
        {
            for (int i = 0; i < path.cells.Count; i++)
            {
                if (i == path.cells.Count - 1)
                {
                    break;
                }
                Cell cell = path.cells[i];
                Cell nextcell = path.cells[i + 1];
                int x = Mathf.Abs(nextcell.cell_pos.x - cell.cell_pos.x);
                int y = Mathf.Abs(nextcell.cell_pos.y - cell.cell_pos.y);
                if (x > 1 || y > 1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps a path chip to its working list and its active brush group. Only fox paths are
        /// mapped, with the list created on demand; other types get nulls.
        /// </summary>
        public void GetPathSet(PBChip chip, out PathGrop _group, out List<PathGrop> _pathes)
        {
            switch (chip.chip_type)
            {
                case EChipType.CT_FoxPath:

                    _pathes = _fox_pathes;
                    _group = _foxpathGroup;
                    if (_pathes == null)
                    {
                        _pathes = new List<PathGrop>();
                        _fox_pathes = _pathes;
                    }
                    break;

                default:
                    _pathes = null;
                    _group = null;
                    break;
            }
        }

        /// <summary>
        /// Empties only the dictionaries filled by LoadPlace; the working group lists are rebuilt
        /// by ResetPathData.
        /// </summary>
        public void ClearPathData()
        {
            loaded_foxPath.Clear();
            loaded_belt.Clear();
            loaded_gnomes.Clear();
            loaded_redpath.Clear();
        }

        
        /// <summary>
        /// Turns the groups collected by LoadPlace into working groups for belts, red carpet,
        /// gnomes and fox paths, in that order, renumbering and redrawing each.
        /// </summary>
        public void ResetPathData()
        {
            ConveyorBeltData();
            RedPathData();
            GnomesData();
            FoxPathData();
        }

        /// <summary>
        /// Ends the current fox path drawing, so the next UpDataPathGroup only renumbers.
        /// </summary>
        public void ClearBrush()
        {
            _foxpathGroup = null;
        }
        #endregion

        #endregion

    }
}
