/*
 * Keeps the editor's visible level grid in step with EditorLevelDataMgr: each handler turns a data
 * change (chip placed or removed, gravity, portal, wall, link, group renumbering, reset) into
 * changes to Unity objects under this panel. Background chips create EditorGridCell objects that
 * are indexed by grid position in levelcells, and every other chip is parented under the cell at
 * its position, so a background must be placed before anything else on that square. Portal arrows
 * and belt links are kept in separate maps keyed by their starting cell and reused when redrawn.
 * Chip placements and removals are announced through ClientEventManager with the chip id and an
 * added or removed flag.
 */
using IxneLix.Common;
using Utility = IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using DisplayResolution;
using System.Collections.Generic;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// 绘制关卡格子和物件 和 挡板包怪什么的
    /// </summary>
    public class ContentGridPanel : MonoBehaviour
    {
        /// <summary>
        /// Cached in Start and used as the parent of every background cell, so background placement
        /// needs Start to have run first.
        /// </summary>
        RectTransform _rectTransform;
  
        /// <summary>
        /// Maps each portal entrance cell to its exit cell; one exit per entrance, so a new exit
        /// for a known entrance must go through the replace path.
        /// </summary>
        Dictionary<EditorGridCell, EditorGridCell> placed_protal = new Dictionary<EditorGridCell, EditorGridCell>();  // portal_in , portl_out 
        /// <summary>
        /// One arrow object per portal entrance cell, reused when that portal is set again and
        /// cleared when it is removed.
        /// </summary>
        Dictionary<EditorGridCell, IxneLix.Common.SpineInstance> protal_arrows = new Dictionary<EditorGridCell, IxneLix.Common.SpineInstance>();
        /// <summary>
        /// One link arrow per starting cell; PlaceLink reuses the existing one, and RemoveLink
        /// destroys it.
        /// </summary>
        Dictionary<EditorGridCell, IxneLix.Common.SpineInstance> belt_link = new Dictionary<EditorGridCell, IxneLix.Common.SpineInstance>();

        /// <summary>
        /// Grid position to cell object; an entry exists only while a background chip is on that
        /// square, and all non-background handlers look cells up here.
        /// </summary>
        Dictionary<Pos, EditorGridCell> levelcells = new Dictionary<Pos, EditorGridCell>();

        /// <summary>
        /// Returns the live dictionary itself, so callers see later additions and removals and can
        /// change it too.
        /// </summary>
        public Dictionary<Pos, EditorGridCell> ECells => levelcells;

        /// <summary>
        /// Subscribes each handler to the data manager and to the gravity-side client event. Any
        /// event raised before this runs is not reflected on the panel.
        /// </summary>
        private void Start()
        {
            _rectTransform = GetComponent<RectTransform>();
            // Handles gravity changes coming through the client event system. The data manager's
            // OnGravityChaneged below covers the same change when it comes from the data side.
            Utility.MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)EClientEventType.OnChangeFieldSide, SetGravitySide);
            EditorLevelDataMgr.GetInstance().OnPlaceChip += new EditorLevelDataMgr.PlaceChipDelegate(this.AddChipObject);
            EditorLevelDataMgr.GetInstance().OnRemoveChip += new EditorLevelDataMgr.RemoveChipDelegate(this.RemoveChipObject);
            EditorLevelDataMgr.GetInstance().OnShowGravity += new EditorLevelDataMgr.ShowGravityDelegate(this.ShowGravity);
            EditorLevelDataMgr.GetInstance().OnGravityChaneged += new EditorLevelDataMgr.ChanegeGravityDelegate(this.ChanegeGravity);
            EditorLevelDataMgr.GetInstance().OnPortalSet += new EditorLevelDataMgr.SetPortalDelegate(this.OnPortalSeted);
            EditorLevelDataMgr.GetInstance().OnPortalRemove += new EditorLevelDataMgr.RemovePortalDelegate(this.OnProtalRemoved);
            EditorLevelDataMgr.GetInstance().OnResetLevel += new EditorLevelDataMgr.ResetLevelDelegate(this.OnResetLevel);
            EditorLevelDataMgr.GetInstance().OnPlaceWall += new EditorLevelDataMgr.PlaceWallDelegate(this.OnPlaceWall);
            EditorLevelDataMgr.GetInstance().OnRemoveWall += new EditorLevelDataMgr.RemoveWallDelegate(this.OnRemoveWall);
            EditorLevelDataMgr.GetInstance().OnDeleteBrithPointGroup += new EditorLevelDataMgr.DeleteBrithPointGroup(this.OnDeleteBrithPointGroup);
            EditorLevelDataMgr.GetInstance().OnDeleteRandomChipGroup += new EditorLevelDataMgr.DeleteRandomChipGroup(this.OnDeleteRandomChipGroup);
            EditorLevelDataMgr.GetInstance().OnConveyorBeltSort += new EditorLevelDataMgr.UpDateConveyorBelt(this.UpdatePathGroup);
            EditorLevelDataMgr.GetInstance().OnLinkPlaced += new EditorLevelDataMgr.PlacedLink(this.PlaceLink);
            EditorLevelDataMgr.GetInstance().OnLinkRemoved += new EditorLevelDataMgr.RemovedLink(this.RemoveLink);
        }

        /// <summary>
        /// Undoes every subscription made in Start, so a destroyed panel is no longer called by the
        /// singleton managers.
        /// </summary>
        private void OnDestroy()
        {
            Utility.MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)EClientEventType.OnChangeFieldSide, SetGravitySide);

            // Removing with a newly built delegate works because delegates for the same target and
            // method compare equal.
            EditorLevelDataMgr.GetInstance().OnPlaceChip -= new EditorLevelDataMgr.PlaceChipDelegate(this.AddChipObject);
            EditorLevelDataMgr.GetInstance().OnRemoveChip -= new EditorLevelDataMgr.RemoveChipDelegate(this.RemoveChipObject);
            EditorLevelDataMgr.GetInstance().OnShowGravity -= new EditorLevelDataMgr.ShowGravityDelegate(this.ShowGravity);
            EditorLevelDataMgr.GetInstance().OnGravityChaneged -= new EditorLevelDataMgr.ChanegeGravityDelegate(this.ChanegeGravity);
            EditorLevelDataMgr.GetInstance().OnPortalSet -= new EditorLevelDataMgr.SetPortalDelegate(this.OnPortalSeted);
            EditorLevelDataMgr.GetInstance().OnPortalRemove -= new EditorLevelDataMgr.RemovePortalDelegate(this.OnProtalRemoved);
            EditorLevelDataMgr.GetInstance().OnResetLevel -= new EditorLevelDataMgr.ResetLevelDelegate(this.OnResetLevel);
            EditorLevelDataMgr.GetInstance().OnPlaceWall -= new EditorLevelDataMgr.PlaceWallDelegate(this.OnPlaceWall);
            EditorLevelDataMgr.GetInstance().OnRemoveWall -= new EditorLevelDataMgr.RemoveWallDelegate(this.OnRemoveWall);
            EditorLevelDataMgr.GetInstance().OnDeleteBrithPointGroup -= new EditorLevelDataMgr.DeleteBrithPointGroup(this.OnDeleteBrithPointGroup);
            EditorLevelDataMgr.GetInstance().OnDeleteRandomChipGroup -= new EditorLevelDataMgr.DeleteRandomChipGroup(this.OnDeleteRandomChipGroup);
            EditorLevelDataMgr.GetInstance().OnConveyorBeltSort -= new EditorLevelDataMgr.UpDateConveyorBelt(this.UpdatePathGroup);
            EditorLevelDataMgr.GetInstance().OnLinkPlaced -= new EditorLevelDataMgr.PlacedLink(this.PlaceLink);
            EditorLevelDataMgr.GetInstance().OnLinkRemoved -= new EditorLevelDataMgr.RemovedLink(this.RemoveLink);
        }

        /// <summary>
        /// Reads the event's parameters by position (0 is x, 1 is y, 2 is the new side) and passes
        /// them to ChanegeGravity, so the sender must push them in that order.
        /// </summary>
        public void SetGravitySide(ClientEvent eve)
        {
            int origin_x = eve.GetParameter<int>(0);
            int origin_y = eve.GetParameter<int>(1);
            ESide new_side = eve.GetParameter<ESide>(2);
            ChanegeGravity(origin_x, origin_y, new_side);
        }

        /// <summary>
        /// Draws one chip at grid square (x, y). A chip id already on the cell only has its level
        /// and sprite updated. A background creates the cell. Any other chip becomes a child of the
        /// existing cell, and type-specific index, level and scale are applied to it.
        /// </summary>
        void AddChipObject(int x, int y,PBChip chip,int p_level,int p_index, bool last_sprite)
        {
            Pos _pos = new Pos(x, y);

            // Skips the early exits when there is no cell yet; the only useful case then is a
            // background chip creating it.
            if (levelcells.ContainsKey(_pos))
            {
                if (levelcells[_pos].grid_chips != null && levelcells[_pos].grid_chips.ContainsKey(chip.chip_id))  //已经有了 
                {
                    // Re-placing an existing chip id only changes its level, e.g. raising a
                    // blocker's grade, and no new object is made.
                    levelcells[_pos].grid_chips[chip.chip_id].SetLevel(p_level,last_sprite);
                    return;
                }
                else
                {
                    // A second background on a square that already has one is ignored before any
                    // instance is fetched.
                    if (chip.chip_type == EChipType.CT_Background)
                        return;
                }
            }

            // Fetched before the type split, so both the background and the other-chip branches
            // use this instance.
            SpineInstance _instance = EditorChipResourceMgr.GetInstance().GetGameObject(chip);
            _instance.transform.localScale = Vector2.one;

            // The background is the cell itself: it is placed directly under the panel at the
            // position EditorGridSet computes for (x, y) and named "x,y".
            if (chip.chip_type == EChipType.CT_Background)
            {
                _instance.transform.SetParent(_rectTransform);
             
                // Overrides the unit scale set just above with the shared chip size, so background
                // tiles match the current grid layout.
                _instance.transform.localScale = GameViewUtils.GetInstance().FinalyChipSize;

                Vector3 _realpos = EditorGridSet.GetInstance().GetRealPosInPanel(x, y);


                _instance.name = string.Format("{0},{1}", x, y);
                _instance.transform.localPosition = _realpos;

                // The prefab may already carry an EditorGridCell; otherwise one is added so the
                // object can hold grid_chips, walls, portals and gravity.
                EditorGridCell _ec = _instance.GetComponent<EditorGridCell>();

                if (_ec == null)
                {
                    _ec = _instance.gameObject.AddComponent<EditorGridCell>();
                }

                // The event is pushed and the cell registered only the first time, so the
                // dictionary never gets a duplicate key.
                if (!levelcells.ContainsKey(_pos))
                {
                    Utility.MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)chip.chip_id, true, 0f,chip.chip_id,true);
                    levelcells.Add(_pos, _ec);
                }
              
            }
            else //其他物件
            {
                // This indexer lookup assumes a cell already exists at this position, so a
                // non-background chip placed before its background does not get a cell to attach
                // to. Each cell holds at most one chip per chip id.
                if (levelcells[_pos].grid_chips.ContainsKey(chip.chip_id))   // 格子上已经有了chip了 
                    return;

                // Parenting under the cell makes the chip move with it and be destroyed with it
                // when the background is removed.
                _instance.transform.SetParent(levelcells[_pos].transform);
                _instance.transform.localScale = Vector3.one;


                // Uses the chips already on the cell, before this one is added, to decide whether
                // to shrink this chip or an existing one inside a box.
                ADDSetChipScale(levelcells[_pos].grid_chips, chip, _instance);

                EditorGridChip _egc = _instance.GetComponent<EditorGridChip>();
                if (_egc == null)
                {
                    _egc = _instance.gameObject.AddComponent<EditorGridChip>();
                }

                _egc.chip = chip;

                // Birth-point groups and initial random/group chips show their group index, taken
                // from p_index.
                if (chip.chip_type == EChipType.CT_BirthPointLoop || chip.chip_type == EChipType.CT_BirthPointWeight)
                {
                    _egc.SetIndex(p_index);
                }
                else if (chip.chip_type == EChipType.CT_InitRandom || chip.chip_type == EChipType.CT_InitGroup)
                {
                    _egc.SetIndex(p_index);
                }

                else if (chip.chip_type == EChipType.CT_Case2x2)
                {
                    _egc.SetLevel(p_level,false);
                }

                else if (chip.chip_type == EChipType.CT_Mailbox)
                {
                    _egc.SetLevel(p_level, last_sprite);
                    Debug.LogError("palce mailbox"+ last_sprite);
                }

                else if (chip.chip_type == EChipType.CT_RedCarpet)
                {
                    _egc.SetLevel(p_level, false);
                }

                else if (chip.block_grade > 1 && p_level>=0)  //只针对blocker 
                {
                    _egc.SetLevel(p_level,false);
                    if (chip.chip_type==EChipType.CT_Henhouse)
                    {
                        _egc.SetIndex(p_index);
                    }
                }


                // Birth points are turned to match the cell's current gravity as soon as they are
                // placed.
                if (chip.chip_type==EChipType.CT_BirthPoint || chip.chip_type==EChipType.CT_BirthPointLoop || chip.chip_type==EChipType.CT_BirthPointWeight)
                {
                     EditorGridCell _cell = null;
                     if (levelcells.TryGetValue(_pos,out _cell))
                     {
                        _cell.SetBirthPointGravity(_instance);
                     }
               }
                Utility.MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)chip.chip_id, true, 0f,chip.chip_id,true);
                _egc.chip = chip;
                // Keyed by chip id, which is what the duplicate checks above and RemoveChipObject
                // look up.
                levelcells[_pos].grid_chips.Add(chip.chip_id, _egc);
            }
        }

        /// <summary>
        /// 根据当前格子上的颜色、道具和盒子来判定这个物件的大小
        /// </summary>
        /// <param name="p_grid_chips"></param>
        /// <param name="p_chip"></param>
        /// <param name="p_obj"></param>
        void ADDSetChipScale(Dictionary<uint,EditorGridChip> p_grid_chips,PBChip p_chip, SpineInstance p_obj)
        {
            if(p_chip.chip_type ==EChipType.CT_Color ||  p_chip.chip_type == EChipType.CT_Bonus || p_chip.chip_type == EChipType.CT_InitGroup || p_chip.chip_type == EChipType.CT_InitRandom )
            {
                if(HaveBox(p_grid_chips))
                {
                    p_obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else
                {
                    p_obj.transform.localScale = Vector3.one;
                }
            }
            else if(p_chip.chip_type == EChipType.CT_Block)
            {
                GameObject _my_obj = GetChipObj(p_grid_chips);
                if(_my_obj != null)
                {
                    _my_obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
            }
        }

        /// <summary>
        /// Reverses the block case of ADDSetChipScale: when a block is removed, the contained
        /// colour, bonus or group chip goes back to full size.
        /// </summary>
        void RemoveSetChipScale(Dictionary<uint, EditorGridChip> p_grid_chips, PBChip p_chip)
        {
           if(p_chip.chip_type == EChipType.CT_Block)
            {
                GameObject _my_obj = GetChipObj(p_grid_chips);
                if (_my_obj != null)
                {
                    _my_obj.transform.localScale =Vector3.one;
                }
            }
        }

        /// <summary>
        /// Returns the first colour, bonus or initial-group chip found on the cell, in dictionary
        /// enumeration order, or null if there is none. Ids the resource manager does not know are
        /// skipped.
        /// </summary>
        GameObject GetChipObj(Dictionary<uint, EditorGridChip> p_grid_chips)
        {
            PBChip item_chip = null;
            foreach (uint _id in p_grid_chips.Keys)
            {
                item_chip = EditorChipResourceMgr.GetInstance().GetChipByID(_id);
                if (item_chip != null)
                {
                    if (item_chip.chip_type == EChipType.CT_Color || item_chip.chip_type == EChipType.CT_Bonus || item_chip.chip_type == EChipType.CT_InitGroup || item_chip.chip_type == EChipType.CT_InitRandom)
                    {
                        EditorGridChip _c = null;
                        p_grid_chips.TryGetValue(item_chip.chip_id, out _c);
                        return _c.gameObject;                     
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True as soon as any chip on the cell resolves to a block type; ids with no known chip
        /// are skipped.
        /// </summary>
        bool HaveBox(Dictionary<uint, EditorGridChip> p_grid_chips)
        {
            PBChip item_chip =null;
            foreach (uint _id in p_grid_chips.Keys)
            {
                item_chip = EditorChipResourceMgr.GetInstance().GetChipByID(_id);
                if(item_chip!=null)
                {
                    if (item_chip.chip_type == EChipType.CT_Block)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes one chip from square (x, y). A background removes the whole cell with everything
        /// parented under it. Colour and bonus chips are matched by type rather than id. Any other
        /// chip is matched by its id. Squares with no cell are ignored.
        /// </summary>
        void RemoveChipObject(int x, int y,PBChip chip)
        {
            if(chip.chip_id==73 || chip.chip_id==76)
            {
                Debug.Log("11");
            }
            Pos _pos = new Pos(x, y);
        
            EditorGridCell _ec =null;
            if (levelcells.TryGetValue(_pos,out _ec))
            { 
                //如果要删除的物件是背景，格子直接清除
                if(chip.chip_type==EChipType.CT_Background)
                { 
                    // Destroying the cell's object also destroys its child chips, but only the
                    // background's removal event is pushed here.
                    DestroyImmediate(_ec.gameObject);
                    levelcells.Remove(_pos);
                    Utility.MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)chip.chip_id, true, 0f, chip.chip_id, false);
                    return;
                }
                else if(chip.chip_type == EChipType.CT_Bonus || chip.chip_type == EChipType.CT_Color )  //如果删除的物件是颜色、道具 ，则遍历查找 删除
                {
                    EditorGridChip _egc = null;                

                    PBChip item_chip = null;
                    foreach (uint _id in _ec.grid_chips.Keys)
                    {
                        item_chip = EditorChipResourceMgr.GetInstance().GetChipByID(_id);
                        if (item_chip.chip_type == chip.chip_type)
                        {
                            _ec.grid_chips.TryGetValue(item_chip.chip_id, out _egc);
                            break;
                        }
                    }

                    // Nothing of that type is on the cell, so nothing is removed and no event is
                    // pushed.
                    if(_egc == null)
                        return;
                      
                    // Removal and the event use the found chip's id, not the id of the chip passed
                    // in.
                    _ec.grid_chips.Remove(_egc.chip.chip_id);
                    Utility.MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)_egc.chip.chip_id, true, 0f, _egc.chip.chip_id, false);
                    DestroyImmediate(_egc.gameObject);
                }         
                else  //其餘物件 直接删除
                {
                    EditorGridChip _egc = null;

                    if (!_ec.grid_chips.TryGetValue(chip.chip_id, out _egc))
                        return;

                    DestroyImmediate(_egc.gameObject);
                    _ec.grid_chips.Remove(chip.chip_id);
                    Utility.MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)chip.chip_id, true, 0f,chip.chip_id, false);
                    // Runs after the removal, so GetChipObj sees the remaining chips and can
                    // restore the boxed chip's scale.
                    RemoveSetChipScale(_ec.grid_chips, chip);
                }

            }
        }

        /// <summary>
        /// Calls SetActive(show) on every registered cell; cells added later are not affected by an
        /// earlier call.
        /// </summary>
        void ShowGravity(bool show)
        {
           foreach(var item in levelcells)
            {
                item.Value.SetActive(show);
            }
        }

        /// <summary>
        /// Renumbers the chips of one group along a path (conveyor belt or other multi-cell group).
        /// Each chip gets the group number as its level and a position as its index; conveyor belts
        /// also get a start, middle or end look. The loop stops at the first path cell that has no
        /// grid cell or no chips, so the cells after it are left unchanged.
        /// </summary>
        void UpdatePathGroup(List<Cell> p_cells, int group, PBChip p_chip)
        {
            for (int i = 0; i < p_cells.Count; i++)
            {
                Pos _pos = new Pos(p_cells[i].cell_pos.x, p_cells[i].cell_pos.y);

                if (!levelcells.ContainsKey(_pos))
                    break;

                EditorGridChip[] _chips = levelcells[_pos].GetComponentsInChildren<EditorGridChip>();

                if (_chips == null || _chips.Length < 1)
                    break;

                // Direction towards the next path cell, used only for middle conveyor segments.
                ESide _dir = GetConveyourBeltDir(p_cells, i);

                // Starts at 1 and is replaced by the group index stored in the cell's layer for
                // this chip id; if several layers match, the last one wins.
                int _level = 1;    //当前层级
                for(int j=0;j< p_cells[i].cell_layers.Count;j++)
                {
                    if(p_cells[i].cell_layers[j].chip_id==p_chip.chip_id)
                    {
                        _level = p_cells[i].cell_layers[j].group_info.index;
                    }
                }

                if(p_chip.chip_type == EChipType.CT_ConveyorBelt)     //如果是传送带  起点 中段 尾端
                {
                    foreach (EditorGridChip _item in _chips)
                    {
                        if (_item.chip == p_chip)
                        {
                            // For a path of 5 cells, stored index 0 gives "start", 4 gives "end",
                            // and 1 to 3 give "middle" with the direction to the next cell.
                            if (_level == 0)          //start
                            {
                                _item.ConveyorBelt("start", ESide.Side_None);                               
                            }
                            else if (_level == p_cells.Count - 1)   //end
                            {
                                _item.ConveyorBelt("end", ESide.Side_None);  
                            }
                            else  //middle
                            {
                                _item.ConveyorBelt("middle", _dir);
                            }

                            _item.SetLevel(group, false);      //传送带设置group
                            _item.SetIndex(_level);            //传送带设置index                  
                        }
                    }
                }
                else
                {
                    foreach (EditorGridChip _item in _chips)  //其他组合类刷新组
                    {
                        // Non-belt group chips use their position in p_cells as the index, not the
                        // stored layer index.
                        if (_item.chip == p_chip)
                        {
                            _item.SetLevel(group, false);   //p_level 就是 group 
                            _item.SetIndex(i);              //后面的index 就是路线上的索引 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the cell at cur_index with the next one. The last cell, or a step that sets
        /// none of the cases below, returns Side_None. When both coordinates change, the y checks
        /// come later and win, e.g. a step of (-1, +1) gives Side_Top.
        /// </summary>
        ESide GetConveyourBeltDir(List<Cell> p_cells, int cur_index)
        {
            Cell _cur;
            ESide _dir = ESide.Side_None;
            if (cur_index + 1 > p_cells.Count - 1)
                return _dir;

            _cur = p_cells[cur_index];
            Cell _next = p_cells[cur_index + 1];

            if (_next.cell_pos.x - _cur.cell_pos.x < 0)
                _dir = ESide.Side_Left;

            if (_next.cell_pos.y - _cur.cell_pos.y > 0)
                _dir = ESide.Side_Top;

            if (_next.cell_pos.y - _cur.cell_pos.y < 0)
                _dir = ESide.Side_Bottom;

            return _dir;
        }


        /// <summary>
        /// Draws or redraws the portal from startpos to endpos. Both positions must already have
        /// cells, because the indexer throws otherwise. The arrow is reused per entrance, pointed
        /// and stretched towards the exit, and both ends get portal markers that follow their
        /// cell's gravity.
        /// </summary>
        void OnPortalSeted(PBCellPos startpos,PBCellPos endpos,bool is_replace)
        {
            Pos _s_pos = new Pos(startpos.x, startpos.y);
            Pos _e_pos = new Pos(endpos.x, endpos.y);

            EditorGridCell _start_cell = levelcells[_s_pos];
            EditorGridCell _end_cell = levelcells[_e_pos];

            //连线箭头
            IxneLix.Common.SpineInstance _arrow_obj = null;
            if (protal_arrows.ContainsKey(_start_cell))
            {
                _arrow_obj = protal_arrows[_start_cell];
            }
            else
            {
                _arrow_obj = Utility.MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("portal_arrow", ESpineType.Arrow, _start_cell.transform.position);
            }
           
            // 设置spine朝向
            Vector3 _direction = (_end_cell.transform.position - _start_cell.transform.position).normalized;
            // FromToRotation from Vector3.right makes the arrow's local x-axis point at the exit,
            // e.g. an exit straight above gives a 90 degree turn about z.
            Vector3 _euler_angle = Quaternion.FromToRotation(Vector3.right, _direction).eulerAngles;  //spine prefab 自带一个90度的角度，因此这里不用改。

            // World distance between the two cells, later used as the arrow sprite's width.
            float t_distance = Vector3.Distance(_start_cell.transform.position, _end_cell.transform.position);

            _arrow_obj.transform.eulerAngles = _euler_angle;
            _arrow_obj.transform.SetParent(_start_cell.transform);

            // The sprite may still be loading, so its size is set in the loaded callback: width
            // equals the distance and height is 0.35.
            _arrow_obj.AddLoadedCallBack(delegate (SpineInstance p_spine)
            {
                 p_spine.GetComponentInChildren<SpriteRenderer>().size = new Vector2(t_distance, 0.35f);
            });

           

            protal_arrows[_start_cell] = _arrow_obj;

            _start_cell.SetPortal(EPortalType.In, _start_cell.gravity_side);
            _end_cell.SetPortal(EPortalType.Out, _end_cell.gravity_side);


            // When replacing, the previous exit loses its Out marker before the map points to the
            // new exit. Dictionary.Add would throw for an entrance already in the map, so a second
            // portal from the same cell needs is_replace.
            if (is_replace)
            {
                placed_protal[_start_cell].RemovePortal(EPortalType.Out);
                placed_protal[_start_cell] = _end_cell;
            }
            else
            {
                PBChip _pbChip = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Portal);
                placed_protal.Add(_start_cell, _end_cell);
            
                // The placement event is pushed only for new portals, not for replacements.
                Utility.MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)_pbChip.chip_id, true, 0f, _pbChip.chip_id, true);
            }   
        }

        /// <summary>
        /// Removes the portal whose entrance and exit are given. Both cells must exist, because the
        /// indexer throws otherwise. The markers are removed only if the entrance is in the map,
        /// but the arrow is cleared and the removal event pushed either way.
        /// </summary>
        void OnProtalRemoved(PBCellPos  portal_in, PBCellPos portal_out)
        {
            Pos _s_pos = new Pos(portal_in.x, portal_in.y);
            Pos _e_pos = new Pos(portal_out.x, portal_out.y);

            EditorGridCell _start_cell = levelcells[_s_pos];
            EditorGridCell _end_cell = levelcells[_e_pos];

            if (placed_protal.ContainsKey(_start_cell))
            {
                _start_cell.RemovePortal(EPortalType.In);
                _end_cell.RemovePortal(EPortalType.Out);
                placed_protal.Remove(_start_cell);
            }

            PBChip _pbchip = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Portal);


            IxneLix.Common.SpineInstance _arrow_obj;
            if (protal_arrows.TryGetValue(_start_cell, out _arrow_obj))
            {
                _arrow_obj.Clear(true);
                protal_arrows.Remove(_start_cell);
            }


            Utility.MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)_pbchip.chip_id, true, 0f, _pbchip.chip_id, false);
        }

        /// <summary>
        /// Draws the direction arrow from the start cell to the end cell, reusing the start cell's
        /// existing link if there is one. Both positions must have cells.
        /// </summary>
        void PlaceLink(int startX, int startY, int endX, int endY, PBChip chip)
        {
            Pos _s_pos = new Pos(startX, startY);
            Pos _e_pos = new Pos(endX, endY);


            EditorGridCell _start_cell = levelcells[_s_pos];
            EditorGridCell _end_cell = levelcells[_e_pos];

            IxneLix.Common.SpineInstance _link = null;
            if(belt_link.ContainsKey(_start_cell))
            {
                _link = belt_link[_start_cell];
            }
            else
            {
               _link = Utility.MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("ConveyorBeltDir", ESpineType.Arrow, _start_cell.transform.position);
            }
           

            // 设置spine朝向
            Vector3 _dist_dir = (_end_cell.transform.position - _start_cell.transform.position).normalized;
            Vector3 _beeltdir = Quaternion.FromToRotation(Vector3.right, _dist_dir).eulerAngles;  //spine prefab 自带一个90度的角度，因此这里不用改。

            float t_distance = Vector3.Distance(_start_cell.transform.position, _end_cell.transform.position);

            // Width, parent, position and rotation are all applied only after the spine loads, so
            // a link that is still loading shows at the start cell's world position with no
            // rotation.
            _link.AddLoadedCallBack(delegate(SpineInstance p_spine)
            {
                _link.GetComponentInChildren<SpriteRenderer>().size = new Vector2(t_distance, 0.35f);
                _link.transform.SetParent(_start_cell.transform);
                _link.transform.localPosition = Vector3.zero;
                _link.transform.eulerAngles = _beeltdir;
            });
          
            // Stored at once, so a second PlaceLink before loading finishes reuses the same object
            // and adds another callback.
            belt_link[_start_cell] = _link;
        }

        /// <summary>
        /// Destroys the link that starts at (x, y). The cell must exist, because the indexer throws
        /// otherwise, but a cell without a link is ignored.
        /// </summary>
        void RemoveLink(int x, int y, PBChip chip)
        {
            Pos _s_pos = new Pos(x, y);

            EditorGridCell _start_cell = levelcells[_s_pos];

            //connet link_obj destroy
            if(belt_link.ContainsKey(_start_cell))
            {
                DestroyImmediate(belt_link[_start_cell].gameObject);
                belt_link.Remove(_start_cell);
            }
        }

        /// <summary>
        /// Applies a new gravity side to one cell and then re-applies it to that cell's portal
        /// markers and birth-point chips, so they point the same way. Squares with no cell are
        /// ignored.
        /// </summary>
        void ChanegeGravity(int x, int y,ESide side)
        {
            Pos _s_pos = new Pos(x, y);

            EditorGridCell _start_cell;
            if (levelcells.TryGetValue(_s_pos, out _start_cell))
            {
                _start_cell.SetGravity(side);

                // Each existing portal marker (In, Out or both) is set again with the new side.
                if (_start_cell.portal_obj.Count > 0)
                {
                    foreach (EPortalType _type in _start_cell.portal_obj.Keys)
                    {
                        _start_cell.SetPortal(_type, side);
                    }
                }

                foreach (EditorGridChip chip in _start_cell.grid_chips.Values)
                {
                    if (chip.chip.chip_type == EChipType.CT_BirthPoint || chip.chip.chip_type == EChipType.CT_BirthPointLoop || chip.chip.chip_type == EChipType.CT_BirthPointWeight)
                    {
                        _start_cell.SetBirthPointGravity(chip.spine_instance);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the removal to every cell, since chips of one birth-point group can be spread
        /// across the grid; each cell decides which of its chips match the type and index.
        /// </summary>
        void OnDeleteBrithPointGroup(EChipType brithpoint_Type, int index)
        {
            foreach(var item in levelcells)
            {
                item.Value.RemoveBrithPoint(brithpoint_Type, index);
            }
        }

        /// <summary>
        /// Same broadcast as for birth points, for random or grouped initial chips.
        /// </summary>
        void OnDeleteRandomChipGroup(EChipType group_Type,int index)
        {
            foreach (var item in levelcells)
            {
                item.Value.RemoveRandomChip(group_Type, index);
            }
        }

        void OnPlaceWall(PBCellPos cell_pos, ECellwallDir wall_dir,int p_level)
        {
            Pos _pos = new Pos(cell_pos.x, cell_pos.y);          
            if(levelcells.ContainsKey(_pos))
            {
                EditorGridCell _ecell = levelcells[_pos];
                // The level handed to SetWall is one more than the one received, e.g. 0 becomes 1.
                p_level++;
                _ecell.SetWall(wall_dir,p_level);
            }         
        }

        /// <summary>
        /// Removes one wall side from the cell; squares with no cell are ignored.
        /// </summary>
        void OnRemoveWall(PBCellPos cell_pos, ECellwallDir p_dir)
        {
            Pos _pos = new Pos(cell_pos.x, cell_pos.y);
            if (levelcells.ContainsKey(_pos))
            {
                EditorGridCell _ecell = levelcells[_pos];
                _ecell.RemoveWall(p_dir);
            }
        }

        /// <summary>
        /// Destroys every cell object (and with it its child chips) and empties levelcells, so the
        /// next background placement starts from an empty grid.
        /// </summary>
        void OnResetLevel()
        {
            List<EditorGridCell> _list = new List<EditorGridCell>();
            _list.Clear();

            foreach (var item in levelcells)
            {
                _list.Add(item.Value);
            }

            foreach (EditorGridCell item in _list)
            {
                // Unity objects that have already been destroyed compare equal to null, so those
                // entries are skipped.
                if (item != null)
                {
                    DestroyImmediate(item.gameObject);
                }              
            }
            levelcells.Clear();
        }
    }

}
