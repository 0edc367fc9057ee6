/*
 * Counts, in the level editor, how many of each configured chip are placed and which cells hold
 * birth points, and sends those counts to the UI. Init must run first. It reads the chip list,
 * seeds zero counts, subscribes HandleChipsCount to one client event per chip id and hooks the
 * birth-point callbacks. Each chip event adjusts a count. For chips marked as targets it then
 * pushes ChangeEventCount with a two-item payload of display id and value, and ShowAllCount
 * rebuilds the text summary. Once EditorLoadedLevelEnd fires, ContainsCollect can tell whether a
 * chip id appears in any birth pattern. Clear removes the subscriptions, while Reset only zeroes
 * the counts.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
namespace MatchGame.MatchEditor
{
    public class EventCount : SingletonBase<EventCount>
    {
        /// <summary>
        /// Chip id to placed count. Its keys come from Init, and decrements stop at zero, so no
        /// count goes negative.
        /// </summary>
        private Dictionary<uint, int> m_chips_count = new Dictionary<uint, int>();
        private List<IxneLix.Common.Config.PBEditorChip> m_chips;
        /// <summary>
        /// Cells known to carry a birth point; filled on load end and kept free of duplicates by
        /// BrithPointChange.
        /// </summary>
        private List<Cell> m_placedCell = new List<Cell>();

        /// <summary>
        /// Stays false until the level-loaded event arrives, and ContainsCollect answers false
        /// until then.
        /// </summary>
        private bool loaded_end = false;
        public EventCount()
        {

        }

        private string m_str;
        public string CountInfor { get { return m_str; } set { m_str = value; } }
        public void Init()
        {
            PBEditorConfig editor = EditorChipResourceMgr.GetInstance().m_chip_editordefin;

            m_chips = editor.chips;

            for (int i = 0; i < m_chips.Count; i++)
            {
                // A chip id listed twice in the config is registered only once, so each event id
                // gets a single handler.
                if (!m_chips_count.ContainsKey(m_chips[i].chip_id))
                {
                    m_chips_count.Add(m_chips[i].chip_id, 0);
                    MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent
                        ((int)m_chips[i].chip_id, HandleChipsCount);
                }
            }

            EditorLevelDataMgr.GetInstance().OnBrithPointPlace += BrithPointChange;
            EditorLevelDataMgr.GetInstance().BrithPointRemove += BrithPointRemove;
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)GameClientEvent.UIEvent.EditorLoadedLevelEnd, OnloadedEnd);
        }

        public void Clear()
        {
            // Dropping the keys makes every count read as 0 and makes HandleChipsCount ignore
            // updates until Init runs again. The loop needs m_chips, so Init must have run before
            // Clear.
            m_chips_count.Clear();
            for (int i = 0; i < m_chips.Count; i++)
            {
                MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(
                     (int)m_chips[i].chip_id, HandleChipsCount, true);
            }

            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameClientEvent.UIEvent.EditorLoadedLevelEnd, OnloadedEnd, true);
            EditorLevelDataMgr.GetInstance().OnBrithPointPlace -= BrithPointChange;
            EditorLevelDataMgr.GetInstance().BrithPointRemove -= BrithPointRemove;
        }

        public void Reset()
        {
            for (int i = 0; i < m_chips.Count; i++)
            {
                // Indexer assignment re-creates any keys removed by Clear, but it does not
                // re-register the events.
                m_chips_count[m_chips[i].chip_id] = 0;
            }

            loaded_end = false;
            m_placedCell = new List<Cell>();
        }

        public void OnloadedEnd(ClientEvent eve)
        {
            loaded_end = true;
            // The list is rebuilt from the current level's cells, so cells tracked before the load
            // are dropped.
            m_placedCell = new List<Cell>();
            LevelData data = EditorLevelDataMgr.GetInstance().CurrentLevel;
            if (data == null)
            {
                UnityEngine.Debug.LogError("current level is null");
                return;
            }
            foreach (var c in data.level_chessboard.level_cells)
            {
                if (c.birth_point != null)
                {
                    m_placedCell.Add(c);
                }
            }
        }

        private void HandleChipsCount(ClientEvent p_event)
        {
            // Event0 carries the chip id and Event1 whether the chip was added or removed.
            uint p_chip_id = p_event.GetParameter<uint>((int)EUIEvent.Event0);
            bool add = p_event.GetParameter<bool>((int)EUIEvent.Event1);

            if (m_chips_count.ContainsKey(p_chip_id))
            {
                if (add)
                {
                    m_chips_count[p_chip_id]++;
                }
                else
                {
                    // Removing at zero leaves the count at 0 instead of going to -1.
                    if (m_chips_count[p_chip_id] <= 0)
                        m_chips_count[p_chip_id] = 0;
                    else
                        m_chips_count[p_chip_id]--;
                }
                // The UI count event is pushed only for chips flagged as targets; the summary
                // below refreshes for every event, including ids that are not tracked.
                foreach (var i in m_chips)
                {
                    if (i.chip_id == p_chip_id)
                    {
                        if (i.target)
                        {
                            UpdateCount(p_chip_id);
                        }
                    }
                }
            }

            ShowAllCount();
        }

        public int GetCountByChipID(uint p_chip_id)
        {
            int count;
            if (m_chips_count.TryGetValue(p_chip_id, out count))
            {
                return count;
            }

            return 0;
        }

        /// <summary>
        /// Sums the counts of every tracked chip whose collect id matches. For example, two chips
        /// collapsing to id 30 with counts 2 and 3, plus chip 30 itself with count 1, give 6.
        /// </summary>
        public int GetCollectCount(uint p_chip_id)
        {
            int counts = 0;
            foreach (var i in m_chips_count)
            {
                PBChip chipData = EditorChipResourceMgr.GetInstance().GetChipByID(i.Key);
                if (chipData.chip_id == 45){
                    UnityEngine.Debug.Log("ctmor");
                }
                uint collectID = GetCollectChipId(chipData);
                if(p_chip_id == collectID)
                {
                    counts+=i.Value;
                }
            }
            return counts;
        }

        /// <summary>
        /// A positive collapsed_chip_id takes precedence over the chip's own id.
        /// </summary>
        uint GetCollectChipId(PBChip chip)
        {
            if(chip.collapsed_chip_id>0){
                return chip.collapsed_chip_id;
            }
            return chip.chip_id;
        }

        public void ShowAllCount()
        {
            // Rebuilt from empty on each call. Only chips with a positive count appear, labelled
            // by tip_info and separated by three spaces.
            CountInfor = string.Empty;
            for (int i = 0; i < m_chips.Count; i++)
            {

                int count = GetCountByChipID(m_chips[i].chip_id);
                if (count > 0)
                {
                    string infor = string.Format("ChipID:{0}  Count:{1}", m_chips[i].tip_info, count);
                    CountInfor += infor;
                    CountInfor += "   ";
                }

                // Target chips push an event even at count 0, so the UI can show zero.
                if (m_chips[i].target)
                {
                    object[] num = new object[2];
                    PBChip pb = EditorChipResourceMgr.GetInstance().GetChipByID(m_chips[i].chip_id);
                    // 2x2 cases report the editor manager's m_Collect_Apples value under the
                    // collapsed id, not their own count.
                    if (pb.chip_type == EChipType.CT_Case2x2)
                    {
                        num[0] = pb.collapsed_chip_id;
                        num[1] = EditorLevelDataMgr.GetInstance().m_Collect_Apples;
                    }
                    else if (pb.chip_type == EChipType.CT_Case2x1 || pb.chip_type == EChipType.CT_Case1x2)
                    {
                        // 2x1 and 1x2 cases share one total. For example, 2 of one and 3 of the
                        // other report 5 under the collapsed id.
                        PBChip pb0 = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Case2x1);
                        PBChip pb1 = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Case1x2);
                        int sum = GetCountByChipID(pb0.chip_id) + GetCountByChipID(pb1.chip_id);
                        num[0] = pb.collapsed_chip_id;
                        num[1] = sum;
                    }

                    else if (pb.chip_type == EChipType.CT_Gnomes)
                    {
                        num[0] = pb.chip_id;
                        if (count <= 0)
                        {
                            num[1] = 0;
                        }
                        else
                        {
                            num[1] = EditorLevelDataMgr.GetInstance().GetGnomesGroupCount();
                        }
                    }
                    else if (pb.chip_type == EChipType.CT_Mailbox)
                    {
                        // Mailboxes report their own count under the collapsed id.
                        num[0] = pb.collapsed_chip_id;
                        num[1] = count;
                    }
                    else
                    {
                        num[0] = m_chips[i].chip_id;
                        num[1] = count;
                    }
                    MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(IxneLix.Common.ClientEvents.GameClientEvent.UIEvent.ChangeEventCount, true, 0f, num);
                }
            }
        }

        /// <summary>
        /// Builds the same payload as the target branch of ShowAllCount for one chip; both must
        /// change together to keep the UI consistent.
        /// </summary>
        private void UpdateCount(uint chip_id)
        {
            int count = GetCountByChipID(chip_id);
            object[] num = new object[2];
            PBChip pb = EditorChipResourceMgr.GetInstance().GetChipByID(chip_id);
            if (pb.chip_type == EChipType.CT_Case2x2)
            {
                num[0] = pb.collapsed_chip_id;
                num[1] = EditorLevelDataMgr.GetInstance().m_Collect_Apples;
            }
            else if (pb.chip_type == EChipType.CT_Case2x1 || pb.chip_type == EChipType.CT_Case1x2)
            {
                PBChip pb0 = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Case2x1);
                PBChip pb1 = EditorChipResourceMgr.GetInstance().GetChipByType(EChipType.CT_Case1x2);
                int sum = GetCountByChipID(pb0.chip_id) + GetCountByChipID(pb1.chip_id);
                num[0] = pb.collapsed_chip_id;
                num[1] = sum;
            }

            else if (pb.chip_type == EChipType.CT_Gnomes)
            {
                num[0] = pb.chip_id;
                if (count <= 0)
                {
                    num[1] = 0;
                }
                else
                {
                    num[1] = EditorLevelDataMgr.GetInstance().GetGnomesGroupCount();
                }
            }
            else if (pb.chip_type == EChipType.CT_Mailbox)
            {
                num[0] = pb.collapsed_chip_id;
                num[1] = count;
            }
            else
            {
                num[0] = chip_id;
                num[1] = count;
            }
            MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(IxneLix.Common.ClientEvents.GameClientEvent.UIEvent.ChangeEventCount, true, 0f, num);
        }
        /// <summary>
        /// Adding a birth point does not refresh the summary; only removal does.
        /// </summary>
        private void BrithPointChange(Cell pcell)
        {
            if (m_placedCell.Contains(pcell))
            {
                return;
            }
            m_placedCell.Add(pcell);

        }

        /// <summary>
        /// The summary refreshes only when the removed cell was being tracked.
        /// </summary>
        private void BrithPointRemove(Cell pcell)
        {
            if (m_placedCell.Contains(pcell))
            {
                m_placedCell.Remove(pcell);
                ShowAllCount();
            }
        }

        /// <summary>
        /// For each tracked birth-point cell, picks the pattern list by pattern type: loop uses the
        /// ordered list, weight uses the weighted list, and anything else uses the single level_bp.
        /// It then also searches every pattern group, and returns true on the first chip id match.
        /// With no tracked cells it returns false without looking at the groups.
        /// </summary>
        public bool ContainsCollect(uint chip_id)
        {
            if(!loaded_end)
            {
                return false;
            }
            foreach (Cell cur_cell in m_placedCell)
            {
                if (cur_cell.birth_point != null)
                {
                    List<PBBirthPattern> points = new List<PBBirthPattern>();
                    points.Clear();
                    //获取当前关卡的刷新方式
                    if (cur_cell.birth_point.pattern_type == IxneLix.Common.Config.EChipType.CT_BirthPointLoop)
                    {
                        points = EditorLevelDataMgr.GetInstance().CurrentLevel.level_order_bp;
                    }
                    else if (cur_cell.birth_point.pattern_type == IxneLix.Common.Config.EChipType.CT_BirthPointWeight)
                    {
                        points = EditorLevelDataMgr.GetInstance().CurrentLevel.level_weight_bp;
                    }
                    else
                    {
                        points.Add(EditorLevelDataMgr.GetInstance().CurrentLevel.level_bp);
                    }

                    foreach (var cbirth_point in points)
                    {
                        foreach (var chipData in cbirth_point.chips)
                        {
                            if (chipData.chip_id == chip_id)
                            {
                                return true;
                            }
                        }
                    }

                    List<PBBirthPatternGroup> groups = EditorLevelDataMgr.GetInstance().CurrentLevel.pattern_group;
                    foreach (var group in groups)
                    {
                        foreach (var point in group.birth_pattern)
                        {
                            foreach (var chip in point.chips)
                            {
                                if (chip.chip_id == chip_id)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Only chips with a positive count are included, in the dictionary's enumeration order.
        /// </summary>
        public List<PBChipCnt> GetCurrentChipsInfor()
        {
            List<PBChipCnt> chipsInfo = new List<PBChipCnt>();
            foreach (var item in m_chips_count)
            {
                if (item.Value > 0)
                {
                    PBChipCnt pb = new PBChipCnt();
                    pb.chip_id = item.Key;
                    pb.cnt = item.Value;
                    chipsInfo.Add(pb);
                }
            }
            return chipsInfo;
        }


    }
}
