/*
 * Lets the player pick one of three furniture variants for a task's furniture group and previews
 * each choice on the scene object. ShowDecorationPanel opens the window, then InitPanelData looks
 * up the task. A running task means a pending add; no running task means the group is already
 * placed and the panel works as a replacement chooser. SetFurniture switches the preview, either
 * by toggling prefab instances or by playing material animation, depending on the group's
 * action_code. Confirm finishes the task or saves a replacement, close undoes the preview, and
 * OnClose resets state unless the add path turned autoReset off.
 */
using System;
using System.Collections.Generic;
using IxneLix.AurorNode;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Load;
using IxneLix.Common.Task;
using IxneLix.Common.Utility;
using IxneLix.SceneResLoad;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
    public class UIDecorationPanel : UIBase
    {
        /// <summary>
        /// When true, InitPanelData pauses the AurorNode graph and OnClose resumes it. OnClose
        /// always clears it, so it covers one opening only.
        /// </summary>
        public static bool is3Choose1Mode = false;

        private const string appear_vfx = "Scence_vfx_smoke_01";
        private const string selection_vfx = "Scene_vfx_particle";

        private Button _btnBg;
        private Button _btnClose;
        private Button _btnConfirm;
        private Button _btnFurniture1;
        private Button _btnFurniture2;
        private Button _btnFurniture3;
        private Image _imgIcon1;
        private Image _imgIcon2;
        private Image _imgIcon3;
        private Image _imgSelect1;
        private Image _imgSelect2;
        private Image _imgSelect3;
        private vp_Timer.Handle _showEffectHandle;
        /// <summary>
        /// Turned off by the add confirm so that the OnClose fired by ForceCloseWindow skips Reset.
        /// </summary>
        private bool autoReset = true;
        private int m_AddGroupID;
        private Animator m_AnimatorNode;
        private FurnitureItem m_CurSelectItem;
        /// <summary>
        /// Config of m_AddGroupID; supplies the furniture id list, action_code and the switch
        /// effect name.
        /// </summary>
        private PBFurnitureGroup m_GroupCfg;
        /// <summary>
        /// True when no running task was found, or after an add has been confirmed. It chooses the
        /// open and close animation variants and the close and confirm branches.
        /// </summary>
        private bool isTaskComplete;

        /// <summary>
        /// The three slot wrappers, created once in ManualInit in slot order 0 to 2.
        /// SetFurnitureData writes into them by index.
        /// </summary>
        private List<FurnitureItem> m_Furnitures = new List<FurnitureItem>();
        /// <summary>
        /// True for every action_code except Replace_Material. Then each choice is a separate
        /// prefab instance that is shown or hidden; when false, choices are material changes on one
        /// object.
        /// </summary>
        private bool m_ChangePrefab;
        private Furniture m_mActor;
        /// <summary>
        /// Original parent of the actor's transform, taken on the first InitPanelData and restored
        /// by Reset.
        /// </summary>
        private Transform m_Parent;
        private IxneLix.Common.Task.Task m_Task;
        private int m_TaskID;
        /// <summary>
        /// The furniture of the task's delete group, looked up during the add confirm; it stays
        /// null if that group has no Furniture.
        /// </summary>
        private Furniture toRemove;

        /// <summary>
        /// Opens UI 10007 and, in the open callback, finds the panel and passes it the task id. The
        /// panel is looked up only after it has opened, so initialisation always runs after Awake.
        /// </summary>
        public static void ShowDecorationPanel(int id)
        {
            UIManager.Instance.OpenUIWithCB(10007, () =>
            {
                var ui = UIManager.Instance.FindOpenUI<UIDecorationPanel>(EUIIDs.UIDecorationPanel);
                ui.InitPanelData(id);
            });
        }

        /// <summary>
        /// Hides the selection marker, runs Reset unless the add path turned it off, and resumes
        /// the graph only when this opening paused it.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            if (m_CurSelectItem != null)
            {
                m_CurSelectItem.m_Select.SetActive(false);
                m_CurSelectItem = null;
            }

            if (autoReset)
            {
                Reset();
            }
            if (is3Choose1Mode)
            {
                AurorNodeCtrl.GetInstance().ResumeGraph();
            }
            is3Choose1Mode = false;
        }

        #region Init

        protected override void Awake()
        {
            base.Awake();

            AutoInit();
            ManualInit();
        }

        private void AutoInit()
        {
            // Each path must match the prefab hierarchy exactly, including the trailing '$'. If a
            // node is missing, Find returns null and the GetComponent call throws.
            _btnBg = transform.Find("img_bg$").GetComponent<Button>();
            _btnFurniture1 = transform.Find("img_bg$/img_panel/furnitures/furniture1$").GetComponent<Button>();
            _imgIcon1 = transform.Find("img_bg$/img_panel/furnitures/furniture1$/img_icon1$").GetComponent<Image>();
            _imgSelect1 = transform.Find("img_bg$/img_panel/furnitures/furniture1$/img_select1$").GetComponent<Image>();
            _btnFurniture2 = transform.Find("img_bg$/img_panel/furnitures/furniture2$").GetComponent<Button>();
            _imgIcon2 = transform.Find("img_bg$/img_panel/furnitures/furniture2$/img_icon2$").GetComponent<Image>();
            _imgSelect2 = transform.Find("img_bg$/img_panel/furnitures/furniture2$/img_select2$").GetComponent<Image>();
            _btnFurniture3 = transform.Find("img_bg$/img_panel/furnitures/furniture3$").GetComponent<Button>();
            _imgIcon3 = transform.Find("img_bg$/img_panel/furnitures/furniture3$/img_icon3$").GetComponent<Image>();
            _imgSelect3 = transform.Find("img_bg$/img_panel/furnitures/furniture3$/img_select3$").GetComponent<Image>();
            _btnClose = transform.Find("img_bg$/img_panel/furnitures/close/btn_close$").GetComponent<Button>();
            _btnConfirm = transform.Find("img_bg$/img_panel/furnitures/confirm/btn_confirm$").GetComponent<Button>();
        }

        private void ManualInit()
        {
            _btnClose.onClick.AddListener(OnCloseClick);
            _btnConfirm.onClick.AddListener(OnConfirmFurniture);

            // The list holds exactly three slots. SetFurnitureData(i, …) writes into
            // m_Furnitures[i], so a group's furniture list must have at most three ids.
            m_Furnitures.Add(new FurnitureItem(0, _btnFurniture1, _imgIcon1, _imgSelect1.gameObject,
                OnSelectFurniture));
            m_Furnitures.Add(new FurnitureItem(1, _btnFurniture2, _imgIcon2, _imgSelect2.gameObject,
                OnSelectFurniture));
            m_Furnitures.Add(new FurnitureItem(2, _btnFurniture3, _imgIcon3, _imgSelect3.gameObject,
                OnSelectFurniture));
            m_AnimatorNode = GameObject.Find("AnimationNode").GetComponent<Animator>();
        }
        /// <summary>
        /// Pushes event 500018, clears the task id and current selection, and moves the actor back
        /// under its original parent.
        /// </summary>
        private void Reset()
        {
            ClientEventHelper.PushEvent(500018);
            m_TaskID = 0;
            if (m_CurSelectItem != null)
            {
                m_CurSelectItem.m_Select.SetActive(false);
                m_CurSelectItem = null;
            }
            if (m_mActor != null)
                m_mActor.transform.parent = m_Parent;
        }

        #endregion Init

        #region Init UIData

        /// <summary>
        /// The task is looked up here rather than in Start, so m_Task is set as soon as the panel
        /// is initialised after opening. With no running task, a Task is built from the id so the
        /// code below still has addGroups and deleteGroup to read.
        /// </summary>
        public void InitPanelData(int taskid)
        {
            m_TaskID = taskid;
            m_Task = AppFacade.Instance.TaskManager.FindRunningTask(m_TaskID);
            isTaskComplete = m_Task == null;
            if (m_Task == null)
            {
                m_Task = new IxneLix.Common.Task.Task(taskid, 0);
            }
            //切换remove时，可能会在remove里添加任务（未完成的不可重复做的任务）
            //所以不在Start()里调用，确保OnOpen时就获取到Task

            m_AddGroupID = m_Task.addGroups.Count > 0 ? m_Task.addGroups[0] : 0;

            // The first add group, or 0 when the task lists none, picks the Furniture to edit. If
            // FurnitureMgr has no entry for it, the window is force-closed and nothing further
            // runs.
            Furniture actor;
            if (!FurnitureMgr.GetInstance().TryGetValue(m_AddGroupID, out actor))
            {
                Debug.LogError("Can`t find AddGroupID: " + m_AddGroupID);
                ForceCloseWindow();
                return;
            }
            m_mActor = actor;

            // A placed group plays the first open animation; a pending add plays the "_2" variant.
            // CloseDecorationPanel makes the same choice.
            if(isTaskComplete){
                PlayAnimation("UIDecorationPanel_open",null);    
            }else {
                PlayAnimation("UIDecorationPanel_open_2",null);
            }
            
            // Set only while still null, so the parent captured on the first opening is kept for
            // later openings.
            if (m_Parent == null)
                m_Parent = m_mActor.transform.parent;
            //m_ChangePrefab 控制采用哪种替换方法
            m_GroupCfg = PBFurnitureGroupsMgr.GetInstance().Get(m_AddGroupID);
            // Replace_Material groups change materials on the actor's own object; any other
            // action_code makes each choice a separate prefab.
            m_ChangePrefab = m_GroupCfg.action_code != EFurnitureMode.Replace_Material;

            // Slot ids and icons are refreshed only when the task has add items.
            if (m_Task.HasAddItems()) AddFurnitures(m_GroupCfg.furnitures);
            if (m_Furnitures.Count > 0)
            {
                // A placed group reselects the slot whose id matches the actor's current id and
                // plays the switch effect. A new add previews the first slot and plays the appear
                // smoke particle.
                if(isTaskComplete)
                {
                    int lastSelectID = m_mActor.id;
                    SetFurniture(m_Furnitures.Find(f => f.m_CfgID == lastSelectID));
                    PlayAnim(m_GroupCfg.switch_effect);
                }
                else 
                {
                    SetFurniture(m_Furnitures[0]);
                    PlayVFX(appear_vfx);

                }
                
            }

            // The graph is paused last, after the preview has been set up.
            if(is3Choose1Mode)
            {
                AurorNodeCtrl.GetInstance().PauseGraph();
            }
        }

        /// <summary>
        /// Fills slot i from ids[i] and preloads what each choice needs. Prefab groups load each id
        /// not yet held by the actor asynchronously, attach it under the actor and keep it hidden;
        /// each callback captures its own loop id. Material groups skip the actor's current id and
        /// preload the materials of the others. Example: ids [11, 12, 13] with actor id 12 fill
        /// slots 0 to 2 and preload materials for 11 and 13 only.
        /// </summary>
        private void AddFurnitures(List<int> ids)
        {
            PBFurniture furniture = null;
            for (var i = 0; i < ids.Count; i++)
            {
                var id = ids[i];
                furniture = PBFurnituresMgr.GetInstance().Get(id);
                SetFurnitureData(i, furniture);

                if (m_ChangePrefab)
                {
                    if (m_mActor._furnitures.ContainKey(furniture.id)) continue;

                    FurnitureResMgr.GetInstance().LoadGameObject(furniture.prefab, (obj, objs) =>
                    {
                        obj.transform.SetParent(m_mActor.transform);
                        obj.SetActive(false);
                        m_mActor._furnitures.Add(id, obj);
                    });
                }
                else
                {
                    if (m_mActor.id == id) 
                        continue;

                    //材质动画预先加载
                    m_mActor._furnitures.LoadMaterial(furniture);
                }
            }
        }

        private void CancleShowEffectTimer()
        {
            if (_showEffectHandle != null)
            {
                _showEffectHandle.Cancel();
                _showEffectHandle = null;
            }
        }
        
        /// <summary>
        /// Plays the close animation that matches the open one and closes the window when it
        /// finishes.
        /// </summary>
        private void CloseDecorationPanel(){
            if(isTaskComplete){
                PlayAnimation("UIDecorationPanel_close",CloseWindow);    
            }else {
                PlayAnimation("UIDecorationPanel_close_2",CloseWindow);
            }
        }
        
        #endregion Init UIData

        #region Click

        /// <summary>
        /// Undoes the preview. A placed group reselects the slot for its current id. A pending
        /// prefab add shows the delete-group object again and hides the previewed prefab. A pending
        /// material add cancels the material change. The panel then animates closed and UIMain is
        /// reopened.
        /// </summary>
        private void OnCloseClick()
        {
            if(isTaskComplete)
            {
                OnSelectFurniture(m_Furnitures.Find(f => f.m_CfgID == m_mActor.id));
            }
            else if (m_ChangePrefab) {
                if (m_Task.deleteGroup > 0)
                    FurnitureMgr.GetInstance().ShowActor(m_Task.deleteGroup);
                SetFurnitureVisible(m_CurSelectItem.m_CfgID, false);
            }
            else  
            {
                m_mActor._furnitures.CancleChangeMaterial();
            }

            CloseDecorationPanel();
            UIManager.Instance.OpenUI("UIMain");
        }
        /// <summary>
        /// Two paths. An add assigns the chosen id, ends the task on both actors, removes the
        /// delete-group furniture from player data, prepares the cast, finishes the task and
        /// force-closes without Reset. A replace records the switch, changes the id, plays the
        /// default effect, saves the scene furniture and closes with the animation.
        /// </summary>
        private void OnConfirmFurniture()
        {
            if (!isTaskComplete)//add「新增」
            {
                m_mActor.id = m_CurSelectItem.m_CfgID;
                isTaskComplete = true;

                BIReporter.RecordFunitureAdd(m_mActor.groupId, m_CurSelectItem.m_CfgID);

                if(m_Task.deleteGroup > 0)
                {
                    Furniture toDeleteActor;
                    if (FurnitureMgr.GetInstance().TryGetValue(m_Task.deleteGroup, out toDeleteActor))
                    {
                        toDeleteActor.OnEndTask();

                        //Delete操作
                        DynamicResMgr.GetInstance().PlayerDataResLoader.RemoveFurniture(m_Task.deleteGroup, toDeleteActor.id, m_Task.taskID);
                    }
                }
                OnEndTask();
                UIManager.Instance.ForceCloseUI("UIMain");
                // Looked up after the delete step and passed to OnCastStart as the object being
                // replaced.
                FurnitureMgr.GetInstance().TryGetValue(m_Task.deleteGroup, out toRemove);

                OnCastStart(m_mActor, toRemove);

                AppFacade.Instance.TaskManager.FinishTask(m_Task);

                // Cleared before ForceCloseWindow so the OnClose it triggers leaves the actor's
                // parent and state as they are.
                autoReset = false;

                DynamicResMgr.GetInstance().PlayerDataResLoader.UpdateCurSceneFurniture(m_mActor);
                ForceCloseWindow();
            }
            else //replace「替换」
            {
                m_mActor._furnitures.OnItemStateChanged(-1);

                BIReporter.RecordFunitureReplace(m_mActor.groupId, m_mActor.id, m_CurSelectItem.m_CfgID);

                //executor execute
                m_mActor.id = m_CurSelectItem.m_CfgID;
                m_mActor._furnitures.PlayDefaultEffect(m_mActor.transform);

                DynamicResMgr.GetInstance().PlayerDataResLoader.UpdateCurSceneFurniture(m_mActor);

                //close panel

                CloseDecorationPanel();
                UIManager.Instance.OpenUI("UIMain");
            }
        }

        /// <summary>
        /// Ends the task on the edited actor and pushes event 500023. The delete-group actor gets
        /// its own OnEndTask call in the confirm path.
        /// </summary>
        private void OnEndTask()
        {
            m_mActor.OnEndTask();
            ClientEventHelper.PushEvent(500023);
        }

        /// <summary>
        /// Clicking the slot that is already selected does nothing. Otherwise the preview switches,
        /// the group's switch animation plays if one is named, and prefab groups also get the
        /// selection particle.
        /// </summary>
        private void OnSelectFurniture(FurnitureItem item)
        {
            if (item == m_CurSelectItem) return;
            SetFurniture(item);
            PlayAnim(m_GroupCfg.switch_effect);
            if (m_ChangePrefab) PlayVFX(selection_vfx);
        }

        /// <summary>
        /// A null or empty animation name is ignored, so groups without a named effect play
        /// nothing.
        /// </summary>
        private void PlayAnim(string para)
        {
            if (string.IsNullOrEmpty(para))
            {
                return;
            }

            m_mActor._furnitures.PlayAnim(para);
        }

        #endregion Click

        #region cast

        //切换对生成物的影响   
        private void OnCastEnd(int id)
        {
            var toCastId = id;
            m_mActor._furnitures.SetFurnitureVisible(toCastId, true);
            if (toRemove != null) toRemove.gameObject.SetActive(false);

            PlayAnim(m_GroupCfg.appear_effect);
            m_mActor._furnitures.PlaySpawnEffect(m_mActor.transform);
            ShowAppear();

            autoReset = true; // 允许退出UI进行数据重置
        }
        /// <summary>
        /// Reads the id of the current selection, so it must run while m_CurSelectItem is still
        /// set. It shows the replaced object, if there is one, and hides the chosen item on the new
        /// actor.
        /// </summary>
        private void OnCastStart(Furniture toAdd, Furniture toReplaced)
        {
            var toCastId = m_CurSelectItem.m_CfgID;
            if (toReplaced != null) toReplaced.gameObject.SetActive(true);

            toAdd._furnitures.SetFurnitureVisible(toCastId, false);
        }

        #endregion cast

        #region method

        /// <summary>
        /// Gets a UI particle instance by name, registers it with the particle cache (arguments 1
        /// and true), and places it under the actor at the actor's position with identity rotation
        /// and unit scale.
        /// </summary>
        private void PlayVFX(string vfx_name)
        {
            //particleprefab
            var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(vfx_name, EParticleType.UI);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 1, true);
            particle.SetParent(m_mActor.transform);
            particle.SetPostion(m_mActor.transform.position);
            particle.SetRotation(Quaternion.identity);
            particle.SetScale(Vector3.one);
        }
        /// <summary>
        /// Returns early for the slot that is already selected. Otherwise it records the selection
        /// in FurnitureMgr, hides the delete-group object, hides the previous choice and its
        /// marker, then shows the new marker and choice. Material groups also start the texture
        /// animation. Example: moving from slot 0 (id 11) to slot 2 (id 13) hides 11 and shows 13.
        /// </summary>
        private void SetFurniture(FurnitureItem item)
        {
            if (item == m_CurSelectItem) return;
            FurnitureMgr.GetInstance().SetCurrentFurnitureSelection(item.m_CfgID);

            Furniture actor;

            if (FurnitureMgr.GetInstance().TryGetValue(m_Task.deleteGroup, out actor))
                actor.gameObject.SetActive(false);


            if (m_CurSelectItem != null)
            {
                SetFurnitureVisible(m_CurSelectItem.m_CfgID, false);
                m_CurSelectItem.m_Select.SetActive(false);
            }

            m_CurSelectItem = item;
            m_CurSelectItem.m_Select.SetActive(true);
            SetFurnitureVisible(m_CurSelectItem.m_CfgID, true);
            if (!m_ChangePrefab) SetFurnitureMaterial(m_CurSelectItem.m_CfgID);
        }

        /// <summary>
        /// Stores the config id in slot idx and loads its icon. A missing icon name only logs an
        /// error, and the image keeps whatever it showed before.
        /// </summary>
        private void SetFurnitureData(int idx, PBFurniture furnitureCfg)
        {
            var data = m_Furnitures[idx];
            data.m_CfgID = furnitureCfg.id;


            if (!string.IsNullOrEmpty(furnitureCfg.icon))
                ImageCounter.LoadImage(data.m_Icon, furnitureCfg.icon.ToString());
            else
                Debug.LogError("Can`t find icon in PBFuniture: " + furnitureCfg.id);
        }
        private void SetFurnitureMaterial(int id)
        {
            m_mActor._furnitures.PlayAnimateTexture(id);
        }
        private void SetFurnitureVisible(int id, bool visible)
        {
            m_mActor._furnitures.SetFurnitureVisible(id, visible);
        }

        //在家具的该位置上进行其它区域的生成：召唤阵等
        private void ShowAppear()
        {
            var actor = m_Task;
            if (!actor.HasAddItems()) return;

            Furniture furniture;
            var id = actor.addGroups[0];
            if (!FurnitureMgr.GetInstance().TryGetValue(id, out furniture))
                Debug.LogError("Can`t find furniture by task: " + m_TaskID);

            GameObject showEffect;
            if (FurnitureMgr.GetInstance().TryGetShowEffect(furniture.id, out showEffect))
            {
                furniture.gameObject.SetActive(false);
                showEffect.SetActive(true);
                var m_intervalEffect = 1.0f;

                var anim = showEffect.GetComponent<Animator>();
                if (anim != null)
                {
                    var animatorClipInfo = anim.GetCurrentAnimatorClipInfo(0);
                    if (animatorClipInfo != null && animatorClipInfo.Length > 0)
                    {
                        m_intervalEffect = animatorClipInfo[0].clip.length;
                    }
                }
                CancleShowEffectTimer();
                _showEffectHandle = new vp_Timer.Handle();
                vp_Timer.In(m_intervalEffect, dt =>
                {
                    furniture.gameObject.SetActive(true);
                    showEffect.SetActive(false);
                    _showEffectHandle = null;
                }, _showEffectHandle);
            }
        }

        #endregion method
    }

    #region FurnitureItem Class

    /// <summary>
    /// One selectable slot: its index, the config id it currently shows, its icon and its selection
    /// marker. The constructor wires the button so a click passes this item to the panel's
    /// selection callback.
    /// </summary>
    internal class FurnitureItem
    {
        public Button m_Btn;
        public int m_CfgID;
        public Image m_Icon;

        public int m_idx;
        public GameObject m_Select;

        public FurnitureItem(int idx, Button btn, Image icon, GameObject select, Action<FurnitureItem> act)
        {
            m_idx = idx;
            m_Btn = btn;
            m_Icon = icon;
            m_Select = select;
            m_Btn.onClick.AddListener(() => { act(this); });
        }
    }

    #endregion FurnitureItem Class
}
