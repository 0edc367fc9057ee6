/*
 * Controls one decoratable spot: it stores candidate furniture objects by id with their outline
 * boxes and loaded materials, and turns pointer input into a long press. Add needs Awake to have
 * found the child Animator, because each candidate is parented under it. Showing a candidate makes
 * it the current selection, and that selection fixes the Animator and effect used by later
 * animation and spawn calls. UIHomeDesign events decide which outlines show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using IxneLix.Common;
using IxneLix.Common.Load;
using IxneLix.Common.Config;
using IxneLix.Common.Task;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.SceneResLoad;
using IxneLix.UI;



public class FurnitureInstance : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    //Furniture
    private int m_TaskID = 0;
    /// <summary>
    /// Read from ActorBase on first access and cached. Because 0 marks an empty cache, a task id of
    /// 0 is reread every time, and the pointer handlers treat 0 as no task.
    /// </summary>
    public int TaskID
    {
        get
        {
            if (m_TaskID == 0)
            {
                IxneLix.SceneResLoad.ActorBase act = GetComponent<IxneLix.SceneResLoad.ActorBase>();
                m_TaskID = act.taskId;
            }
            return m_TaskID;
        }
    }

    /// <summary>
    /// Not cached: it asks the Furniture component each time.
    /// </summary>
    public bool TaskEnd
    {
        get
        {
            IxneLix.SceneResLoad.Furniture furniture = GetComponent<IxneLix.SceneResLoad.Furniture>();
            return furniture.isEnd;
        }
    }
    /// <summary>
    /// Outline boxes per id, gathered only the first time that id is added.
    /// </summary>
    private Dictionary<int, FurnitureDottedBox[]> m_DottedBoxs = new Dictionary<int, FurnitureDottedBox[]>();
    private Transform m_DottedBoxParent;
    //Furnitures
    private Dictionary<int, GameObject> m_Furnitures = new Dictionary<int, GameObject>();

    /// <summary>
    /// Re-adding an id replaces its object but keeps the boxes gathered the first time.
    /// </summary>
    public void Add(int id, GameObject obj)
    {
        //hard code to ActionAgent, 
        Collider[] colliders = obj.GetComponentsInChildren<Collider>();
        obj.tag = "interaction";
        foreach (var temp in colliders)
        {
            temp.tag = "interaction";
        }

        if (m_Furnitures.ContainsKey(id))
        {
            m_Furnitures[id] = obj;
        }
        else
        {
            m_Furnitures.Add(id, obj);
        }

        obj.transform.parent = m_mAnimator.transform;

        if (!m_DottedBoxs.ContainsKey(id))
        {
            var boxs = obj.GetComponentsInChildren<FurnitureDottedBox>();
            for (int i = 0; i < boxs.Length; i++)
            {
                // Boxes from all instances share one scene object named FurnitureDottedBoxs, and
                // SetParent keeps each box's world position.
                if (m_DottedBoxParent == null)
                {
                    GameObject go = GameObject.Find("FurnitureDottedBoxs");
                    if (go == null)
                        go = new GameObject("FurnitureDottedBoxs");
                    m_DottedBoxParent = go.transform;
                }
                boxs[i].transform.SetParent(m_DottedBoxParent, true);
                // Boxes start hidden and receive this instance so their clicks can report TaskID.
                boxs[i].UpdateState(FurnitureDottedBox.State.Hide);
                boxs[i].SetFurnitureInstance(this);
            }
            m_DottedBoxs.Add(id, boxs);
        }
    }

    public bool ContainKey(int id)
    {
        return m_Furnitures.ContainsKey(id);
    }

    /// <summary>
    /// Returns the first non-null candidate in dictionary enumeration order, or null if there is
    /// none.
    /// </summary>
    public GameObject GetRandom()
    {
        foreach (var temp in m_Furnitures)
        {
            if (temp.Value != null)
                return temp.Value;
        }
        return null;
    }

    /// <summary>
    /// Unknown ids change nothing. Showing a candidate makes it currentSelection and recomputes its
    /// effect and Animator, while hiding keeps the old selection. The outlines follow, set to
    /// Highlight when shown or Hide when hidden.
    /// </summary>
    public void SetFurnitureVisible(int id, bool visible)
    {
        if (m_Furnitures.ContainsKey(id))
        {
            m_Furnitures[id].SetActive(visible);
            if (visible)
            {
                UpdateFurnitureEffect(m_Furnitures[id]);
                currentSelection = m_Furnitures[id];
            }
        }

        if (m_DottedBoxs.ContainsKey(id))
        {
            for (int i = 0; i < m_DottedBoxs[id].Length; i++)
            {
                m_DottedBoxs[id][i].UpdateState(visible ? FurnitureDottedBox.State.Highlight : FurnitureDottedBox.State.Hide);
            }
        }
    }

    Dictionary<int, Material> m_Materials = new Dictionary<int, Material>();
    private MeshRenderer m_Render;
    private Material m_OriginalMaterial;

    public void LoadMaterial(int id, bool autoChange = false)
    {
        PBFurniture furnitureCfg = PBFurnituresMgr.GetInstance().Get(id);
        LoadMaterial(furnitureCfg, autoChange);
    }

    public void LoadMaterial(PBFurniture furnitureCfg, bool autoChange = false)
    {
        // Caps the cache at three materials. The check runs before the asynchronous load and again
        // in its callback.
        if (m_Materials.Count >= 3)
            return;

        FurnitureResMgr.GetInstance().LoadFurnitureMat(furnitureCfg.material, (mat) =>
        {
            if (!m_Materials.ContainsKey(furnitureCfg.id))
            {
                if (m_Materials.Count >= 3)
                    return;
                m_Materials.Add(furnitureCfg.id, mat);
            }
            if (autoChange)
            {
                SetTargetMaterial(furnitureCfg.id);
            }
        });
    }

    public void AddMaterial(int id, Material ma)
    {
        m_Materials.Add(id, ma);
    }

    /// <summary>
    /// The first call saves the MeshRenderer and its material as the original; an id with no loaded
    /// material leaves the renderer unchanged.
    /// </summary>
    public void SetTargetMaterial(int id)
    {
        if (m_Render == null)
        {
            m_Render = GetComponent<MeshRenderer>();
            m_OriginalMaterial = m_Render.material;
        }
        Material target;
        if (m_Materials.TryGetValue(id, out target))
        {
            m_Render.material = target;
        }
    }

    public void PlayAnimateTexture(int id)
    {
        AnimateTextureBehaviour[] actb = GetComponentsInChildren<AnimateTextureBehaviour>();
        for (int i = 0; i < actb.Length; ++i)
        {
            actb[i].PlayAnimation(id);
        }
    }

    /// <summary>
    /// Requires an earlier SetTargetMaterial call, since only that method sets m_Render and the
    /// saved original.
    /// </summary>
    public void CancleChangeMaterial()
    {
        m_Render.material = m_OriginalMaterial;
    }

    //Animation
    [HideInInspector]
    public string m_MaterialPath;
    private Animator m_AnimatorNode;
    public Animator m_mAnimator;

    /// <summary>
    /// Uses the Animator of the last shown candidate; when no candidate has been shown, nothing
    /// happens.
    /// </summary>
    public void PlayAnim(string para)
    {
        if (currentAnimator != null)
        {
            string log = string.Format("[{0}][{1}][{2}]", currentSelection.name, currentAnimator.name, para);
            currentAnimator.SetTrigger(para);
        }
    }

    /// <summary>
    /// Prefers the selected candidate's own FurnitureCustomEffect, otherwise the shared line
    /// particle at root.
    /// </summary>
    public void PlaySpawnEffect(Transform root)
    {
        if (currentFurnitureCustomEffect != null)
        {
            currentFurnitureCustomEffect.PlayEffect(root);
        }
        else
        {
            PlayDefaultEffect(root);
        }
    }

    /// <summary>
    /// After 2.5 seconds it swaps the two objects and plays the spawn effect here; Unity stops the
    /// coroutine if this object is deactivated first.
    /// </summary>
    public void PlaySpawnCoroutine(GameObject from, GameObject to)
    {
        StartCoroutine(SpawnEffectCoroutine(2.5f, from, to));
    }

    IEnumerator SpawnEffectCoroutine(float duration, GameObject from, GameObject to)
    {
        yield return new WaitForSeconds(duration);
        from.SetActive(false);
        to.SetActive(true);
        PlaySpawnEffect(transform);
    }

    public void PlayDefaultEffect(Transform root)
    {
        ParticleInstance instance = ParticleManager.GetInstance().GetParticleInstance("Scence_vfx_line", EParticleType.UI);
        ParticleManager.GetInstance().AddCache(instance, 2, true);

        instance.SetParent(root.transform);
        instance.SetPostion(root.transform.position);
        instance.SetRotation(Quaternion.identity);
        instance.SetScale(Vector3.one);
    }

    /// <summary>
    /// The static UIHomeDesign events are unsubscribed in OnDestroy so they stop calling a
    /// destroyed instance. A scene object named AnimationNode must exist, because its controller is
    /// copied to the child Animator.
    /// </summary>
    void Awake()
    {
        UIHomeDesign.OnItemStateChanged += OnItemStateChanged;
        UIHomeDesign.OnOpenEvent += OnUIOpen;
        UIHomeDesign.OnCloseEvent += OnUIClose;

        m_AnimatorNode = GameObject.Find("AnimationNode").GetComponent<Animator>();
        m_mAnimator = GetComponentInChildren<Animator>();
        if (m_mAnimator != null)
        {
            m_mAnimator.runtimeAnimatorController = m_AnimatorNode.runtimeAnimatorController;
        }
    }

    void OnDestroy()
    {
        m_Furnitures.Clear();
        UIHomeDesign.OnItemStateChanged -= OnItemStateChanged;
        UIHomeDesign.OnOpenEvent -= OnUIOpen;
        UIHomeDesign.OnCloseEvent -= OnUIClose;
    }
    //taskid <0 normal >0 highligt illume others hide
    public void OnItemStateChanged(int taskId)
    {
        // Hides every outline, then picks one id: the last in enumeration order whose candidate is
        // active, or else the first id. For taskId >= 0 that id's boxes highlight only if taskId
        // equals TaskID. For a negative taskId they show Normal only when no candidate is active.
        // Example: with ids 10 and 11 and only 11 shown, taskId -1 leaves all outlines hidden.
        int hideId = -1;
        bool existActive = false;
        foreach (var pair in m_DottedBoxs)
        {
            if (hideId == -1)
                hideId = pair.Key;
            if (m_Furnitures.ContainsKey(pair.Key) && m_Furnitures[pair.Key].activeSelf)
            {
                hideId = pair.Key;
                existActive = true;
            }

            for (int i = 0; i < m_DottedBoxs[pair.Key].Length; i++)
            {
                m_DottedBoxs[pair.Key][i].UpdateState(FurnitureDottedBox.State.Hide);
            }
        }

        if (m_DottedBoxs.ContainsKey(hideId))
        {
            for (int i = 0; i < m_DottedBoxs[hideId].Length; i++)
            {
                if (taskId >= 0)
                {
                    m_DottedBoxs[hideId][i].UpdateState(TaskID == taskId ? FurnitureDottedBox.State.Highlight : FurnitureDottedBox.State.Hide);
                }
                else
                {
                    m_DottedBoxs[hideId][i].UpdateState(!existActive ? FurnitureDottedBox.State.Normal : FurnitureDottedBox.State.Hide);
                }
            }
        }
    }

    public FurnitureCustomEffect currentFurnitureCustomEffect;
    public GameObject currentSelection;
    public Animator currentAnimator;

    private void UpdateFurnitureEffect(GameObject furnitureObject)
    {
        currentFurnitureCustomEffect = furnitureObject.GetComponent<FurnitureCustomEffect>();

        // Without a custom effect the shared child Animator is used; with one, an Animator on the
        // effect's own object is used.
        currentAnimator = currentFurnitureCustomEffect == null ? m_mAnimator : GetCustomController(currentFurnitureCustomEffect.gameObject, currentFurnitureCustomEffect.animatorController);
    }

    /// <summary>
    /// The controller is set only on an Animator added here, so an existing Animator keeps its own
    /// controller.
    /// </summary>
    private Animator GetCustomController(GameObject go, RuntimeAnimatorController controller)
    {
        var animator = go.GetComponent<Animator>();
        if (animator == null)
        {
            animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
        }
        return animator;
    }

    /// <summary>
    /// Shows Normal outlines only on spots with no visible candidate.
    /// </summary>
    void OnUIOpen()
    {
        OnItemStateChanged(-1);
    }

    void OnUIClose()
    {
        foreach (var pair in m_DottedBoxs)
        {
            for (int i = 0; i < m_DottedBoxs[pair.Key].Length; i++)
            {
                m_DottedBoxs[pair.Key][i].UpdateState(FurnitureDottedBox.State.Hide);
            }
        }
    }

    /// <summary>
    /// Long-press action. It is skipped for task id 0 and for Delete_Prefab groups. Otherwise it
    /// plays a particle, pushes event 500015 with TaskID as an outline click does, and opens the
    /// decoration panel.
    /// </summary>
    void Active()
    {
        IxneLix.SceneResLoad.Furniture furniture = GetComponent<IxneLix.SceneResLoad.Furniture>();
        if (furniture.taskId == 0)
        {
            return;
        }

        PBFurnitureGroup furnitureGroup = PBFurnitureGroupsMgr.GetInstance().Get(furniture.groupId);
        if (furnitureGroup.action_code == EFurnitureMode.Delete_Prefab)
        {

            return;
        }

        //特效
        ParticleInstance instance = ParticleManager.GetInstance().GetParticleInstance("Scene_vfx_particle", EParticleType.UI);
        ParticleManager.GetInstance().AddCache(instance, 1f, true);

        instance.SetParent(transform);
        instance.SetPostion(transform.position);
        instance.SetRotation(Quaternion.identity);
        instance.SetScale(Vector3.one);

        ClientEventHelper.PushEvent(500015, TaskID);
        UIDecorationPanel.is3Choose1Mode = true;

        //关闭ui->打开家具面板
        UIBase ui = UIManager.Instance.FindOpenUI("UIMain");
        // With UIMain open, the panel waits for UIMain's close animation to finish.
        if (ui != null)
        {
            ui.PlayCloseAnimation(() =>
            {
                UIDecorationPanel.ShowDecorationPanel(TaskID);
            });
        }
        else
        {
            UIDecorationPanel.ShowDecorationPanel(TaskID);
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!CanInteractive)
            return;

        // Keeps the global MouseInFurniture flag in step with the pointer while the spot is
        // interactive.
        if (!LuaFramework.GameManager.MouseInFurniture)
        {
            LuaFramework.GameManager.MouseInFurniture = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!CanInteractive)
            return;

        if (LuaFramework.GameManager.MouseInFurniture)
        {
            LuaFramework.GameManager.MouseInFurniture = false;
        }
    }

    bool pressDown = false;
    float pressStartTime;
    bool sendNotify = false;

    bool IsCameraMoving = false;

    private bool canInteractive = false;

    /// <summary>
    /// Interaction needs the stored flag, the main control in Normal state and no magic cast
    /// running; the setter stores only the flag.
    /// </summary>
    public bool CanInteractive
    {
        get
        {
            return canInteractive&& UIMainCtrl.GetMainCtrlState()==(int)UIMainCtrl.eMainCtrl.Normal && !TaskManager.IsMagicCastRuning();
        }
        set
        {
            canInteractive = value;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!CanInteractive)
            return;

        // Presses only count on a spot whose task exists and has finished.
        if (TaskID == 0 || !TaskEnd) return;
        pressStartTime = Time.time;
        pressDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!CanInteractive)
        {
            pressDown = false;
            if (sendNotify)
                SendNotify(false);
            return;
        }

        if (TaskID == 0 || !TaskEnd) return;
        // Releasing before 0.6 seconds cancels the press and ends any notification.
        pressDown = false;
        IsCameraMoving = false;
        SendNotify(false);
    }

    /// <summary>
    /// For a press at 10.0 s, the first frame after 10.2 sends notify start. The else-if means the
    /// 0.6 check only runs on later frames, so around 10.61 Active runs once and notify stops.
    /// </summary>
    private void Update()
    {
        if (pressDown)
        {
            if (Time.time - pressStartTime > 0.2f && sendNotify==false)
            {
                SendNotify(true);   
            }
            else if (Time.time - pressStartTime > 0.6f)
            {
                Active();
                pressDown = false;
                SendNotify(false);
            }
        }
    }

    /// <summary>
    /// Records whether hold feedback is active and pushes event 500032 with that flag.
    /// </summary>
    private void SendNotify(bool start)
    {
        sendNotify = start;
        ClientEventHelper.PushEvent(500032, start);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!CanInteractive)
            return;

        if (TaskID == 0 || !TaskEnd) return;

        // A drag cancels a pending press, so dragging never reaches Active.
        if (pressDown)
        {
            pressDown = false;
            if(sendNotify)
                SendNotify(false);
        }
    }
}
