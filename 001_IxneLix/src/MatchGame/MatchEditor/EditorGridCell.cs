/*
 * Holds the editor-side visuals of one grid cell: a gravity arrow, portals, walls on its four
 * sides and the editor chips placed on it. Awake builds the gravity indicator as a hidden child,
 * records it in m_spines, and sets the order and skin of the cell's own background spine.
 * SetGravity, SetPortal and SetWall create or re-orient spine objects taken from the chip resource
 * manager. They keep these objects in dictionaries keyed by side or type, so repeated calls update
 * or replace objects instead of stacking them. RemoveRandomChip and RemoveBrithPoint delete the
 * chip of a given type whose birth point index matches, or shift a higher index down by one.
 */
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using UnityEngine;
using Spine.Unity;

namespace MatchGame.MatchEditor
{
    /// <summary>
    /// Pairs a wall's spine object with its level, so SetWall can tell whether a repeated call
    /// changes anything.
    /// </summary>
    public struct wallstruct
    {
        public SpineInstance m_obj;
        public int m_level;

        public  wallstruct(SpineInstance _a, int _b)
        {
            m_obj = _a;
            m_level = _b;
        }
    }

    public class EditorGridCell : MonoBehaviour
    {
        //格子上棋块
        public List<PBChip> chips;
        // 重力方向
        public ESide gravity_side;

        /// <summary>
        /// Gravity arrow created in Awake. It stays null when no gravity chip is loaded, and
        /// SetGravity then does nothing.
        /// </summary>
        private SpineInstance gravity_render;

        /// <summary>
        /// The cell's own SpineInstance, used as its background.
        /// </summary>
        private SpineInstance spine_instance;

        //格子上棋块
        public Dictionary<uint, EditorGridChip> grid_chips = new Dictionary<uint, EditorGridChip>();

        /// <summary>
        /// At most one object per portal type, so a cell can hold an In and an Out portal at once.
        /// </summary>
        public Dictionary<EPortalType, SpineInstance> portal_obj = new Dictionary<EPortalType, SpineInstance>();

        /// <summary>
        /// At most one wall per side, keyed by direction.
        /// </summary>
        public Dictionary<ECellwallDir, wallstruct> m_wall_dic = new Dictionary<ECellwallDir, wallstruct>();

        //该gameobject上的spine
        public Dictionary<PBChip, List<SpineInstance>> m_spines = new Dictionary<PBChip, List<SpineInstance>>();

        void Awake()
        {
            m_spines.Clear();
            chips = new List<PBChip>();

            //在同一个位置初始化，既格有backgroud也有gravity的特点
            //优先获取gravity aspine,渲染完成后get background aspine
            PBChip gravity = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Gravity);
            if (gravity == null)
            {
                Debug.LogError("chip:gravity is not loaded");
            }
            else
            {
                gravity_render = SingletonBase<EditorChipResourceMgr>.GetInstance().GetGameObject(gravity);
                // The arrow draws at the sorting order configured for the gravity chip.
                gravity_render.SpineObj.GetComponent<MeshRenderer>().sortingOrder =
                    SingletonBase<EditorChipResourceMgr>.GetInstance().GetOrderLayer(gravity.chip_id);
                gravity_render.transform.SetParent(transform);
                gravity_render.transform.localPosition = Vector3.zero;
                gravity_render.transform.localScale = Vector3.one;

                // The arrow is stored in m_spines under the gravity chip, turned to the default
                // direction, and hidden until SetActive(true) is called.
                gravity_render.enabled = false;
                if (!m_spines.ContainsKey(gravity))
                {
                    List<SpineInstance> list = new List<SpineInstance>();
                    list.Add(gravity_render);
                    m_spines.Add(gravity, list);
                }
                SetGravity(SingletonBase<EditorLevelDataMgr>.GetInstance().DefaultGravityDir);
                SetActive(false);
            }

            PBChip backgroud = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Background);
            // The background order comes from the background chip's configured layer and is
            // applied to the cell's own spine.
            int bk_order = SingletonBase<EditorChipResourceMgr>.GetInstance().GetOrderLayer(backgroud.chip_id);
            spine_instance = this.transform.GetComponent<SpineInstance>();
            if(spine_instance!=null)
            {
                spine_instance.SetOrder(bk_order);
            }
            else
            {
                Debug.LogError("fail to set cell's order");
            }
            spine_instance.SetSkin("15");
        }

        public void AddChip(PBChip chip)
        {
        }

        /// <summary>
        /// 激活格子
        /// </summary>
        /// <param name="show"></param>
        public void SetActive(bool show)
        {
            // Only the gravity arrow's GameObject is shown or hidden; the cell's own object stays
            // as it is.
            gravity_render.gameObject.SetActive(show);
        }

        public void SetGravity(ESide side)
        {
            if (gravity_render == null)
                return;
            // An unchanged side returns early, so color and rotation are recomputed only when the
            // direction really changes.
            if (gravity_side == side)
                return;

            gravity_side = side;
            // Utils derives both the arrow's rotation about Z and its skeleton color from the
            // side.
            float angle = Utils.GetAngleBySide(gravity_side);
            gravity_render.SpineObj.GetComponent<SkeletonAnimation>().skeleton.SetColor(Utils.GetColorBySide(gravity_side));
            gravity_render.transform.localEulerAngles = new Vector3(0, 0, angle);
        }

        public void SetBirthPointGravity(SpineInstance obj)
        {
            // Turns a birth point object to the cell's current gravity angle; a null object is
            // ignored.
            if(obj!= null)
            {
                float angle = Utils.GetAngleBySide(gravity_side);
                obj.transform.localEulerAngles = new Vector3(0, 0, angle);
            }
        }

        //创建传送门：入传送门/出传送门
        public void SetPortal(EPortalType type,ESide p_side)
        {
            float angle = Utils.GetAngleBySide(p_side);
            // A new portal is created only for In or Out, and any other type returns without
            // change. An existing portal of that type is only turned to the new side.
            if (portal_obj.ContainsKey(type) == false)
            {
                EChipType p_chip_type = EChipType.CT_None;
                if(type == EPortalType.In)
                {
                    p_chip_type = EChipType.CT_PortalIn;
                }
                else if (type == EPortalType.Out)
                {
                    p_chip_type = EChipType.CT_PortalOut;
                }
                else
                {
                    return;
                }
                PBChip chip2 = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(p_chip_type);
                SpineInstance obj = SingletonBase<EditorChipResourceMgr>.GetInstance().GetGameObject(chip2);
                obj.SetParent(transform);
                obj.SetLocalPostion(Vector3.zero);
                // The scale copies the cell's world scale.
                obj.SetScale(transform.lossyScale);
                obj.transform.localEulerAngles = new Vector3(0, 0, angle);
                PBChip in_portal = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Portal);
                // Both portal kinds draw at the CT_Portal chip's order rather than at their own
                // chip's order.
                int order = SingletonBase<EditorChipResourceMgr>.GetInstance().GetOrderLayer(in_portal.chip_id);
                obj.SetOrder(order);
                portal_obj.Add(type, obj);
            }
            else
            {
                SpineInstance oldObj;
                portal_obj.TryGetValue(type, out oldObj);
                oldObj.transform.localEulerAngles = new Vector3(0, 0, angle);
            }



        }

        //移除传送门：入传送门/出传送门
        public void RemovePortal(EPortalType type)
        {
            // A missing or null entry is ignored. Otherwise the spine object goes back to the
            // SpineManager cache and the entry is dropped, so a later SetPortal builds a fresh
            // one.
            if (!portal_obj.ContainsKey(type) || portal_obj[type] == null)
                return;

            //传送门存在，移除
            MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(portal_obj[type]);
            portal_obj.Remove(type);        
        }

        //设置墙体
        public void SetWall(ECellwallDir p_dir, int p_level)
        {
            // Asking for the level a side already has logs an error and keeps the wall. A
            // different level clears the old wall before the new one is built.
            if (m_wall_dic != null && m_wall_dic.ContainsKey(p_dir))
            {
                wallstruct oldwall;
                m_wall_dic.TryGetValue(p_dir, out oldwall);
                if (oldwall.m_level == p_level)
                {
                    Debug.LogError("Same level");
                    return;
                }

                //墙体等级不一样，移除旧的
                oldwall.m_obj.Clear();
                m_wall_dic.Remove(p_dir);
            }


            PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Wall);
            SpineInstance newWall = SingletonBase<EditorChipResourceMgr>.GetInstance().GetGameObject(chip);
            newWall.SetParent(transform);
            newWall.SetScale(Vector3.one);
            Vector3 p_pos = Vector3.zero;
            // Walls sit half a cell from the center at z 1, so right gives (0.5, 0, 1) and bottom
            // gives (0, -0.5, 1). Left and right walls are turned -90 degrees about Z, while top
            // and bottom keep the default rotation.
            switch (p_dir)
            {
                case ECellwallDir.top:
                    p_pos = new Vector3(0.0f, 0.5f, 1);
                    break;
                case ECellwallDir.right:
                    newWall.SetRotation(Quaternion.Euler(0, 0, -90));
                    p_pos = new Vector3(0.5f, 0.0f, 1);
                    break;
                case ECellwallDir.bottom:
                    p_pos = new Vector3(0.0f, -0.5f, 1);
                    break;
                case ECellwallDir.left:
                     newWall.SetRotation(Quaternion.Euler(0, 0, -90));
                    p_pos = new Vector3(-0.5f, 0.0f, 1);
                    break;
            }

            // The skin name comes from the level, so level 2 uses chip_level_2. The skeleton is
            // then reset to its setup pose.
            newWall.SetSkin(string.Format("chip_level_{0}", p_level));
            newWall.SpineAnimation.Skeleton.SetToSetupPose();
            PBChip _chbk = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(EChipType.CT_Wall);
            int order = SingletonBase<EditorChipResourceMgr>.GetInstance().GetOrderLayer(_chbk.chip_id);
            newWall.SetOrder(order);
            newWall.SetLocalPostion(p_pos);

            m_wall_dic.Add(p_dir, new wallstruct(newWall,p_level));
        }

        //移除墙体
        public void RemoveWall(ECellwallDir p_dir)
        {
            wallstruct oldWall;
            // Sides without a wall are ignored.
            if (m_wall_dic.ContainsKey(p_dir))
            {
                if (m_wall_dic.TryGetValue(p_dir, out oldWall))
                {
                    oldWall.m_obj.Clear();
                    m_wall_dic.Remove(p_dir);
                }
            }
        }


        /// <summary>
        /// 假棋子移除，需要更新brithChip的序数
        /// </summary>
        /// <param name="group_Type"></param>
        /// <param name="index"></param>
        public void RemoveRandomChip(EChipType group_Type, int index)
        {
            // When several chips of this type are present, the one checked is the last met while
            // iterating the dictionary.
            EditorGridChip item = null;
            uint best_id = 0;
            foreach (var v in grid_chips)
            {
                if (v.Value.chip.chip_type == group_Type)
                {
                    item = v.Value;
                    best_id = v.Key;
                }
            }

            if (item == null)
            {
                return;
            }

            // The chip at the removed index is deleted: an event whose id is the chip id is raised
            // with args {chip id, false}, then the object is destroyed and its entry removed. A
            // chip at a higher index moves down one, so removing index 2 turns index 4 into 3.
            // Lower indices stay as they are.
            if (item.brithpoint_indx == index)
            {
                PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(group_Type);
                // If no chip definition exists for the type, nothing is removed.
                if (chip != null)
                {
                    object[] args = new object[2];
                    args[0] = chip.chip_id;
                    args[1] = false;
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)chip.chip_id, true, 0.0f, args);

                    DestroyImmediate(item.gameObject);
                    grid_chips.Remove(best_id);
                }
            }
            else if (item.brithpoint_indx > index)
            {
                item.SetIndex(item.brithpoint_indx - 1);
            }
        }

        /// <summary>
        /// 清除含有类型brithpoint的假棋子 及 操作被删除的棋子后的其后的棋子的索引值
        /// </summary>
        /// <param name="brithpoint_Type"></param>
        /// <param name="index"></param>
        public void RemoveBrithPoint(EChipType brithpoint_Type, int index)
        {
            // Same steps as RemoveRandomChip, applied to the birth point chip of the given type;
            // the last match in iteration order is the one checked.
            EditorGridChip brithpoint_Cell = null;
            uint best_id = 0;
            foreach (var v in grid_chips)
            {
                if (v.Value.chip.chip_type == brithpoint_Type)
                {
                    brithpoint_Cell = v.Value;
                    best_id = v.Key;
                }
            }

            if (brithpoint_Cell == null)
            {
                return;
            }

            // On a matching index the chip's event is raised with args {chip id, false}, then the
            // chip is destroyed and its entry dropped. A higher index is decremented, so 3 becomes
            // 2 when index 2 is removed.
            if (brithpoint_Cell.brithpoint_indx == index)
            {
                PBChip chip = SingletonBase<EditorChipResourceMgr>.GetInstance().GetChipByType(brithpoint_Type);
                // If no chip definition exists for the type, nothing is removed.
                if (chip != null)
                {
                    object[] args = new object[2];
                    args[0] = chip.chip_id;
                    args[1] = false;
                    MonoBehaviourSingle<ClientEventManager>.instance.PushEvent((int)chip.chip_id, true, 0.0f, args);

                    DestroyImmediate(brithpoint_Cell.gameObject);
                    grid_chips.Remove(best_id);
                }
            }
            else if (brithpoint_Cell.brithpoint_indx > index)
            {
                brithpoint_Cell.SetIndex(brithpoint_Cell.brithpoint_indx - 1);
            }
        }
    }
}
