/*
 * Client-side scene entities built from an entity record (PBEntityInfo), plus helpers for
 * animation queuing, scripted walking and movement syncing. EntityBase keeps the id, the record,
 * position, facing, walk speed, owned attached effects and display data, and its subclasses create
 * or replace the actor instance through the ActorInstanceUtils singleton. CreateEntity stores the
 * record and id, runs the subclass BuildEntity, then applies facing and position, while
 * ChangedEntity updates speed and record before ChangeEntity. EntityAnimationFsmManager maps
 * character states to configured clips and plays queued clips once the current one finishes.
 * EntityAutoMoveAbility steps a character toward a target each update, and EntityMoveSysAbility
 * throttles how often move and stop are sent.
 */
using UnityEngine;
using UnityEngine.Events;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using System;
using System.Collections.Generic;
using LuaFramework;

/// <summary>
/// Subclasses supply the actor instance through BuildEntity and ChangeEntity, plus per-frame
/// update, positioning and the equipment hooks. The base class owns the record, facing, speed and
/// effect bookkeeping.
/// </summary>
public abstract class EntityBase
{
    protected int m_EntityId;
    protected PBEntityInfo m_PBEntity;
    /// <summary>
    /// Remaining turn time set by SetDirection: turnSeconds times the angle from
    /// MathUtils.GetAngle, divided by 180. For example, 0.2 with an angle of 90 gives 0.1.
    /// </summary>
    protected float mChangeDirectionLeftSeconds = 0f;
    /// <summary>
    /// Pending-rotation flag. SetRotation raises it, and ItemEntity.OnUpdate applies
    /// m_DirectionQuaternion once and then lowers it.
    /// </summary>
    protected bool m_isrotation;

    /// <summary>
    /// Scene actor for this entity. Subclass BuildEntity and ChangeEntity assign it, and Clear
    /// hands it back to ActorManager and nulls it.
    /// </summary>
    protected CK_ActorInstance mInstance = null; 
    public abstract EEntityType entityType { get; }
    protected Vector3 mPosition = Vector3.zero;
    protected Vector3 m_Direction = Vector3.forward;
    /// <summary>
    /// Written by both SetDirection (look rotation of the new facing) and SetRotation (Euler
    /// angles), so whichever ran last decides what ItemEntity applies.
    /// </summary>
    protected Quaternion m_DirectionQuaternion = new Quaternion();
    protected float m_WalkSpeed = 4.5f;
    /// <summary>
    /// Multiplier applied by the walkSpeed getter. The stored base speed is not changed by it.
    /// </summary>
    protected float mSpeedModifer = 1.0f;
    /// <summary>
    /// Ids of attached effects this entity owns. RemoveAttachFx and RemoveAllAttachFx act only on
    /// ids listed here.
    /// </summary>
    protected List<long> m_AttachFxIDList = new List<long>();
    protected bool mIsOnmount = false;
    Vector3 m_TmpVec3 = new Vector3();

    protected EntityBase() { }

    public PBEntityInfo pbEntity
    {
        get { return m_PBEntity; }
    }
    /// <summary>
    /// Flattens dir onto the XZ plane and normalizes it. It returns false when the result equals
    /// the current facing or has almost no horizontal part, e.g. (0,1,0) becomes zero and is
    /// rejected. The turn time is computed from the old facing before m_Direction is overwritten,
    /// so that order matters. The quaternion is refreshed only when the turn time is positive.
    /// </summary>
    public virtual bool SetDirection(Vector3 dir, float turnSeconds = 0.2f)
    {
        dir.y = 0.0f;
        Vector3 dest = dir;
        dest.Normalize();
        if (m_Direction == dest || (Mathf.Abs(dest.x) < 0.001f && Mathf.Abs(dest.z) < 0.001f)) return false;
        if (turnSeconds > 0.0f)
            mChangeDirectionLeftSeconds = turnSeconds * MathUtils.GetAngle(m_Direction, dest) / 180.0f;
        else
            mChangeDirectionLeftSeconds = 0.0f;
        m_Direction = dest;
        if (mChangeDirectionLeftSeconds > 0.0f)
        {
            m_DirectionQuaternion.SetLookRotation(m_Direction);
        }
        else
            mChangeDirectionLeftSeconds = 0.0f;
        return true;
    }

    /// <summary>
    /// Treats dir as Euler angles in degrees and only flags the rotation. m_Direction stays as it
    /// was.
    /// </summary>
    public void SetRotation(Vector3 dir)
    {
        m_DirectionQuaternion =  Quaternion.Euler(dir);
        m_isrotation = true;
    }

    /// <summary>
    /// Converts the angle with MathUtils.RadianToVector3 and drops the bool result of the vector
    /// overload.
    /// </summary>
    public void SetDirection(float angle, float turnSeconds = 0.2f)
    {
        SetDirection(MathUtils.RadianToVector3(angle), turnSeconds);
    }
    public Vector3 GetDirection()
    {
        return m_Direction;
    }
    public Vector3 GetPosition()
    {
        return mPosition;
    }

    /// <summary>
    /// Uses the head bone's world position when the instance has that bone. Otherwise it falls back
    /// to 2 units above the stored position.
    /// </summary>
    public Vector3 GetHeadPosition()
    {
        if (mInstance != null)
        {
            var node = mInstance.GetBoneByIndex((int)EStickBone.fx_Head);
            if (node != null) return node.position;
        }
        m_TmpVec3.Set(mPosition.x, mPosition.y + 2.0f, mPosition.z);
        return m_TmpVec3;
    }

    /// <summary>
    /// An id of -1 is logged together with the previous id, but it is still stored.
    /// </summary>
    public int entityId 
    { 
        get { return m_EntityId; }
        set 
        {
            if (value == -1)
            {
                Debug.LogError(">>>>>>>>>>>>>>>>>" + m_EntityId);
            }
            m_EntityId = value;
        } 
    }

    public bool isOnmount
    {
        get { return mIsOnmount; } 
        set { mIsOnmount = value; } 
    }
    
    /// <summary>
    /// The record is stored before the null check, so a null record also clears m_PBEntity. The id
    /// is set before BuildEntity because subclasses name the instance after entityId. Facing and
    /// position come last so that SetPosition can reach the freshly built instance.
    /// </summary>
    public bool CreateEntity(PBEntityInfo pbEntity)
    {
        m_PBEntity = pbEntity;
        if (m_PBEntity == null)
        {
            return false;
        }
        entityId = (int)pbEntity.entity_id;
        BuildEntity(pbEntity);
        Vector3 worldPos = new Vector3(pbEntity.position.x,pbEntity.position.y,pbEntity.position.z) ;
        SetDirection(pbEntity.angle,0.2f);
        SetPosition(worldPos);
        return true;
    }

    public delegate void ViewDataChangeDelegate(EntityShowData entityData);


    /// <summary>
    /// Speeds below 0.0001 are ignored and the previous walk speed is kept. The record is replaced
    /// before the subclass ChangeEntity runs, so the hook sees the new data in both places.
    /// </summary>
    public bool ChangedEntity(PBEntityInfo pbEntity)
    {
        if (pbEntity == null)
        {
            return false;
        }
        if (pbEntity.speed >=0.0001f)
        {
            m_WalkSpeed = pbEntity.speed;
        }
        m_PBEntity = pbEntity;
        return ChangeEntity(pbEntity); 
    }

    /// <summary>
    /// Needs an existing record. Loads the template for p_char_id and forwards its actorType to the
    /// subclass hook.
    /// </summary>
    public bool TackOffEntity(uint p_entityid, int p_char_id)
    {
        if (pbEntity == null)
        {
            return false;
        }

        ConfPlayerTemplete nota = Util.LoadConfigByID<ConfPlayerTemplete>(p_char_id);
        return TackOffEntity(p_entityid,nota.actorType);
    }


    /// <summary>
    /// Needs an existing record, then forwards to the subclass TakeOffAcc.
    /// </summary>
    public bool TakeOffAccEntity(uint p_entityid, EActorElementType p_type)
    {
        if (pbEntity == null)
        {
            return false;
        }
        return TakeOffAcc(p_entityid,p_type);
    }

    /// <summary>
    /// Needs an existing record. Loads the accessory template by id and passes the whole template
    /// to the subclass overload.
    /// </summary>
    public bool ChangeAccessry(uint p_entityid, int p_acc_id)
    {
        if (pbEntity == null)
        {
            return false;
        }

        ConfPlayerTemplete acc = Util.LoadConfigByID<ConfPlayerTemplete>(p_acc_id);
        return ChangeAccessry(p_entityid,acc);
    }







    protected abstract bool BuildEntity(PBEntityInfo c_data);
    protected abstract bool ChangeEntity(PBEntityInfo c_data);
    protected abstract bool TackOffEntity(uint p_entityid,EActorElementType p_type);
    protected abstract bool TakeOffAcc(uint p_entityid, EActorElementType p_type);
    protected abstract bool ChangeAccessry(uint p_entityid, ConfPlayerTemplete p_data);


    /// <summary>
    /// Effective speed is base times modifier, e.g. 4.5 × 1.2 = 5.4. Assigning sets only the base.
    /// </summary>
    public float walkSpeed
    {
        get { return m_WalkSpeed * speedModifer; }
        set { m_WalkSpeed = value; }
    }
    public float speedModifer
    {
        get { return mSpeedModifer; }
        set { mSpeedModifer = value; }
    }
    /// <summary>
    /// OnRemoveAction fires first, while id, record and instance are still set, so listeners can
    /// read them. Only then is the state reset and the instance returned to ActorManager.
    /// </summary>
    public virtual void Clear()
    {
        OnRemove();
        m_EntityId = 0;
        m_PBEntity = null;
        if(mInstance != null)
        {
            MonoBehaviourSingle<IxneLix.Common.ActorManager>.GetInstance().RemoveInstance(mInstance);
            mInstance = null;            
        }        
    }

    public abstract void OnUpdate(float deltaTime);

    public abstract void SetPosition(Vector3 pos);

    public abstract CK_ActorInstance GetInstance();

    public virtual Transform GetBone( string boneName)
    {
        return null;
    }

    public virtual void Scale(float scale)
    {
       
    }

    /// <summary>
    /// Re-applies the stored position through the subclass SetPosition.
    /// </summary>
    public virtual void ResetPosHeight()
    {
        SetPosition(mPosition);
    }


    #region Attach

    /// <summary>
    /// Registers the effect with AttachedFxManager under this entity's id. With manager_self the id
    /// is recorded here, so RemoveAllAttachFx destroys it; otherwise the caller must remove it.
    /// </summary>
    public long AddAttachFx(int effectID, bool manager_self = true)
    {               
        long attachID = SingletonBase<AttachedFxManager>.GetInstance().AddAttachFxByEffectID((int)effectID, (uint)entityId, 0);
        if (manager_self)
        {
            m_AttachFxIDList.Add(attachID);
        }
        return attachID;
    }

    public void RemoveAttachFx(long attachFxID)
    {
        //如果没有记录，则表示由其他地方管理  这边不loop
        if (!m_AttachFxIDList.Contains(attachFxID)) return;
        // Destroys with a delay of 0.0 and only then drops the id from the list.
        SingletonBase<AttachedFxManager>.GetInstance().DestoryAttachedFx(attachFxID, 0.0f);
        m_AttachFxIDList.Remove(attachFxID);
    }

    /// <summary>
    /// Destroys every owned effect with a delay of 0.0 and then empties the list in one step.
    /// </summary>
    public void RemoveAllAttachFx()
    {
        int nCnt = m_AttachFxIDList.Count;
        for(int i = 0; i < nCnt; ++i)
        {            
            SingletonBase<AttachedFxManager>.GetInstance().DestoryAttachedFx(m_AttachFxIDList[i], 0.0f);
        }
        m_AttachFxIDList.Clear();
    }

    public virtual void AttachedFx(AttachedFX attachedFx, EAttachMode attachMode, EStickBone bone, Vector3 offset)
    {
        if (attachedFx == null || attachedFx.particleTran == null) return;
        Attach(attachedFx.particleTran, attachMode, bone, offset);
    }

    /// <summary>
    /// Does nothing without a target or instance. Spawn moves the object by offset without a bone.
    /// UserBone attaches to the bone. Follow and BoneUnFollow make the same MoveObjectToPosition
    /// call with the bone. AttachWeapon attaches only to the two weapon bones and otherwise just
    /// logs a warning. Modes not listed here are ignored.
    /// </summary>
    public virtual void Attach(Transform attachTran, EAttachMode attachMode, EStickBone bone, Vector3 offset)
    {
        if (attachTran == null || mInstance == null) return;
        switch(attachMode)
        {
            case EAttachMode.Spawn:
                mInstance.MoveObjectToPosition(attachTran, offset, true);
                break;
            case EAttachMode.UserBone:                
                mInstance.AttachingSth(attachTran, (int)bone,true, offset);
                break;
            case EAttachMode.Follow:
                mInstance.MoveObjectToPosition((int)bone, attachTran, offset, false);                
                break;
            case EAttachMode.AttachWeapon:
                if(bone == EStickBone.fx_WeaponL01 || bone == EStickBone.fx_WeaponR01)
                {
                    mInstance.AttachingSth(attachTran, (int)bone, true, offset);
                }
                else
                {
                    Debug.LogWarning("武器挂点配置错误:bone" + bone.ToString());
                }
                break;
            case EAttachMode.BoneUnFollow:
                mInstance.MoveObjectToPosition((int)bone, attachTran, offset, false);
                break;
        }
    }
    #endregion

    /// <summary>
    /// Raised by OnRemove, which Clear calls before resetting the entity.
    /// </summary>
    public event UnityAction OnRemoveAction;

    protected string m_Showname;   
    public string Show_name
    {
        get { return m_Showname; }
    }
    protected string m_Headicon;
    public string Headicon
    {
        get {
            return m_Headicon;
        }
    }
    protected int m_Vip;
    public int Vip
    {
        get { return m_Vip; }
    }
    protected int m_Level;
    public int Level
    {
        get { return m_Level; }
    }

    /// <summary>
    /// Copies name, head icon, vip and level from the display data. The argument must not be null.
    /// </summary>
    public void SetViewData(EntityShowData entityshowdata)
    {
        m_Showname = entityshowdata.m_name;
        m_Headicon = entityshowdata.m_Headicon;
        m_Vip = entityshowdata.m_Vip;
        m_Level = entityshowdata.m_Level;
    }

    public void OnRemove()
    {
        if (OnRemoveAction != null)
        {
            OnRemoveAction();
        }
    }
}



/// <summary>
/// Builds on CharacterEntity's BuildEntity and ChangeEntity first, then creates or changes the
/// player actor through ActorInstanceUtils.
/// </summary>
public class PlayerEntity : CharacterEntity
{
    public PlayerEntity() { }

    public override EEntityType entityType
    {
        get { return EEntityType.ET_Player; }
    }


    /// <summary>
    /// Stops if the base build fails. Records whose entity_type is ET_User get a "Player:" prefix
    /// on the instance name, while others are named by the bare id.
    /// </summary>
    protected override bool BuildEntity(PBEntityInfo c_data)
    {
#pragma warning disable 0219
        bool bRes = base.BuildEntity(c_data);
        if (!bRes)
        {
            return false;
        }
        mInstance = SingletonBase<ActorInstanceUtils>.GetInstance().CreatePlayerInstance(c_data);

        if (c_data.entity_type == EEntityType.ET_User)
        {
            mInstance.name = "Player:" + entityId.ToString();
        }
        else
        {
            mInstance.name = entityId.ToString();
        }

        return true;
    }

    /// <summary>
    /// Replaces mInstance with whatever ChangePlayerInstance returns. The name is set without the
    /// "Player:" prefix, even for the user.
    /// </summary>
    protected override bool ChangeEntity(PBEntityInfo c_data)
    {
        bool bRes = base.ChangeEntity(c_data);
        if (!bRes)
        {
            return false;
        }
        mInstance = SingletonBase<ActorInstanceUtils>.GetInstance().ChangePlayerInstance(c_data);
        mInstance.name = entityId.ToString();
        return true;
    }
#pragma warning restore 0219
    /// <summary>
    /// Forwards to ActorInstanceUtils and reports true regardless of the outcome.
    /// </summary>
    protected override bool TackOffEntity(uint p_entityid,EActorElementType p_type)
    {
        SingletonBase<ActorInstanceUtils>.GetInstance().TakeOff(p_entityid, p_type);
        return true;
    }

    protected override bool TakeOffAcc(uint p_entityid, EActorElementType p_type)
    {
        SingletonBase<ActorInstanceUtils>.GetInstance().TackoffAccessry(p_entityid,p_type);
        return true;
    }

    protected override bool ChangeAccessry(uint p_entityid, ConfPlayerTemplete p_data)
    {
        SingletonBase<ActorInstanceUtils>.GetInstance().ChangeAccessry(p_entityid, p_data);
        return true;
    }
}

/// <summary>
/// Bone-less object entity. It derives directly from EntityBase and creates its item actor without
/// any character logic.
/// </summary>
public class ItemEntity : EntityBase
{
    public ItemEntity() { }

    public override EEntityType entityType
    {
        get { return EEntityType.ET_ObjectsWithoutBones; }
    }


    public override CK_ActorInstance GetInstance()
    {
        return mInstance;
    }

    /// <summary>
    /// Applies a pending SetRotation once. Assumes mInstance exists whenever the flag is set.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        if (m_isrotation)
        {
            m_isrotation = false;
            this.mInstance.transform.rotation = m_DirectionQuaternion;
        }         
    }

    /// <summary>
    /// The position is stored even without an instance, and the actor is moved only when one
    /// exists.
    /// </summary>
    public override void SetPosition(Vector3 pos)
    {
        mPosition = pos;
        if (mInstance != null)
        {
            mInstance.SetPostion(this.mPosition);
        }
    }

    /// <summary>
    /// Creates the item actor and names it by entityId, which CreateEntity has already set.
    /// </summary>
    protected override bool BuildEntity(PBEntityInfo c_data)
    {
        mInstance = SingletonBase<ActorInstanceUtils>.GetInstance().CreateItemInstance(c_data);
        mInstance.name = entityId.ToString();
        return true;
    }


    protected override bool ChangeEntity(PBEntityInfo c_data)
    {
        mInstance = SingletonBase<ActorInstanceUtils>.GetInstance().ChangeItemInstance(c_data);
        mInstance.name = entityId.ToString();
        return true;
    }

    /// <summary>
    /// A crossfade time of zero or less turns off crossfading, but the value is still passed
    /// through.
    /// </summary>
    public void PlayAnimation(string aniName, float crossFadeTime = 0.2f, float speed = 1.0f)
    {
        if (mInstance == null) return;
        bool crossFade = crossFadeTime > 0.0f;
        mInstance.PlayAnim(aniName, crossFade, speed, crossFadeTime);
    }

    public float GetAnimationLength()
    {
        return mInstance.GetAnimationLength();
    }

    /// <summary>
    /// With no instance, playback counts as finished.
    /// </summary>
    public bool IsPlayOver()
    {
        if (mInstance == null) return true;
        return mInstance.IsPlayOver();
    }
    /// <summary>
    /// Items have no equipment, so the three equipment hooks do nothing and return true.
    /// </summary>
    protected override bool TackOffEntity(uint p_entityid,EActorElementType p_type)
    {
        return true;
    }

    protected override bool TakeOffAcc(uint p_entityid, EActorElementType p_type)
    {
        return true;
    }

    protected override bool ChangeAccessry(uint p_entityid, ConfPlayerTemplete p_data)
    {
        return true;
    }
}


/// <summary>
/// NPC entity. Its ChangeEntity uses the same CreateNPCInstance call as BuildEntity, after the
/// CharacterEntity step succeeds.
/// </summary>
public class NPCEntity : CharacterEntity
{
    public NPCEntity() { }

    public override EEntityType entityType
    {
        get { return EEntityType.ET_NPC; }
    }

    protected override bool BuildEntity(PBEntityInfo c_data)
    {
        bool bRes = base.BuildEntity(c_data);
        if (!bRes)
        {
            return false;
        }
        mInstance = SingletonBase<ActorInstanceUtils>.GetInstance().CreateNPCInstance(c_data);

        mInstance.name = this.entityId.ToString();

        return true;
    }

    protected override bool ChangeEntity(PBEntityInfo c_data)
    {
        bool bRes = base.ChangeEntity(c_data);
        if (!bRes)
        {
            return false;
        }
        mInstance = SingletonBase<ActorInstanceUtils>.GetInstance().CreateNPCInstance(c_data);
        mInstance.name = this.entityId.ToString();
        return true;
    }


    /// <summary>
    /// NPC equipment hooks do nothing and return true.
    /// </summary>
    protected override bool TackOffEntity(uint p_entityid, EActorElementType p_type)
    {
        return true;
    }

    protected override bool TakeOffAcc(uint p_entityid, EActorElementType p_type)
    {
        return true;
    }
    protected override bool ChangeAccessry(uint p_entityid, ConfPlayerTemplete p_data)
    {
        return true;
    }

}


/// <summary>
/// Locally controlled entity. Adds load-completion handling, the user layer, and the auto-move and
/// move-sync abilities on top of PlayerEntity.
/// </summary>
public class UserEntity : PlayerEntity
{
    public UserEntity() { }
    private CK_CharacterInstance m_ci;
    public override EEntityType entityType
    {
        get { return EEntityType.ET_User; }
    }

    /// <summary>
    /// The base result is not checked. The load callback is hooked only when the cast succeeds, yet
    /// the layer call dereferences mInstance in any case. The entity starts in STAND before new
    /// auto-move and move-sync abilities are created and bound to this entity.
    /// </summary>
    protected override bool BuildEntity(PBEntityInfo c_data)
    {
        base.BuildEntity(c_data);
        if (mInstance != null)
        {
            m_ci = mInstance as CK_CharacterInstance;
            m_ci.loadedHandler = new CK_CharacterInstance.Loadedcomplete(OnLoadedCompleteCallBack);
        }       

        LayerUtility.SetObjLayer(mInstance.tran, LayerUtility.UserLayer, true);
        ChangeCharacterState(CharacterState.ID.STAND, false);
        m_AutoMove = new EntityAutoMoveAbility();
        m_AutoMove.Init(this);
        m_MoveSys = new EntityMoveSysAbility();
        m_MoveSys.Init(this);
        return true;
    }
    protected override bool ChangeEntity(PBEntityInfo c_data)
    {
        return base.ChangeEntity(c_data);
    }

    /// <summary>
    /// Any non-zero direction cancels auto-move, so manual input takes over. A zero direction is
    /// forwarded as a stop request with sending enabled.
    /// </summary>
    public void FaceToDirMove(Vector3 dir)
    {
        if (dir != Vector3.zero && m_AutoMove != null)
        {
            m_AutoMove.StopAutoMove();
        }
        if (moveSysAbility != null)
        {
            moveSysAbility.SetSynDir(dir, true);
        }
    }

    /// <summary>
    /// Runs the base update first, then advances auto-move.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);
        if (m_AutoMove != null)
        {
            m_AutoMove.OnUpdate(deltaTime);
        }
    }

    /// <summary>
    /// Unhooks the callback only once the loaded object is on the user layer. Objects on other
    /// layers leave it registered.
    /// </summary>
    private void OnLoadedCompleteCallBack(GameObject obj)
    {
        if (obj.layer != LayerUtility.UserLayer) return;
        m_ci.loadedHandler = null;
    }
}



/// <summary>
/// Pooled entry for one queued clip, reused through EntityAnimationFsmManager's static pool.
/// </summary>
public class QueueAnimationParameter
{
    public string animation = null;
    public float crossFadeTime = 0.0f;
}

/// <summary>
/// Per-character animation driver. BuildFsm fills a state-type-to-config map. PlayAnimation plays a
/// configured clip at once and drops anything queued. QueueAnimation appends clips that Update
/// starts one at a time once the character reports its current clip finished.
/// </summary>
public class EntityAnimationFsmManager
{
    /// <summary>
    /// Pool shared by all managers and created on first use.
    /// </summary>
    static ObjectPool<QueueAnimationParameter> mCachePool = null;


    private CharacterEntity m_Character;
    private Dictionary<int, ConfFSMStateInfo> mDicConfFSMStateInfo = new Dictionary<int, ConfFSMStateInfo>();
    private List<QueueAnimationParameter> mQueueAnimParamList = new List<QueueAnimationParameter>();    
    private static QueueAnimationParameter GetQueueAnimParam()
    {
        if (EntityAnimationFsmManager.mCachePool == null)
        {
            EntityAnimationFsmManager.mCachePool = new ObjectPool<QueueAnimationParameter>(null, null);
        }
        return EntityAnimationFsmManager.mCachePool.Get();
    }

    private static void ReleaseQueueAnimParam(QueueAnimationParameter queueAnimParam)
    {
        if (EntityAnimationFsmManager.mCachePool == null || queueAnimParam == null) return;
        EntityAnimationFsmManager.mCachePool.Release(queueAnimParam);
    }

    public void Init(CharacterEntity character)
    {
        m_Character = character;        
    }

    /// <summary>
    /// When the config is missing, the previous map is kept. With duplicate state_type entries, the
    /// later one wins.
    /// </summary>
    public void BuildFsm(int fsmId)
    {
        ConfFSMInfo confFSMInfo = Util.LoadConfigByID<ConfFSMInfo>(fsmId);
        if (confFSMInfo == null) return;
        mDicConfFSMStateInfo.Clear();
        for (int i = 0; i < confFSMInfo.stateList.Count; i++)
        {
            ConfFSMStateInfo stateInfo = confFSMInfo.stateList[i];            
            mDicConfFSMStateInfo[stateInfo.state_type] = stateInfo;
        }
    }

    /// <summary>
    /// Returns every queued entry to the pool before emptying the list.
    /// </summary>
    public void Clear()
    {
        if (mQueueAnimParamList == null) return;
        for (int i = 0; i < mQueueAnimParamList.Count; i++)
        {
            EntityAnimationFsmManager.ReleaseQueueAnimParam(mQueueAnimParamList[i]);
        }
        mQueueAnimParamList.Clear();
    }


    public bool PlayAnimation()
    {
        return PlayAnimation(GetAnimationID());
    }

    /// <summary>
    /// Fails for None, for a missing character or for an id with no config. The crossfade value is
    /// scaled by 0.001, so 250 in config becomes 0.25. The queue is cleared first so earlier queued
    /// clips don't follow this one.
    /// </summary>
    public bool PlayAnimation(ANIMATION_ID id)
    {
        if (id == ANIMATION_ID.None || m_Character == null) return false;
        ConfFSMStateInfo stateInfo = GetConfFSMStateInfo(id);
        if (stateInfo == null)
        {
            Debug.LogWarning(string.Format("======== Anim ID {0} no config ======", id));
            return false;
        }

        Clear();
        float crossFadeTime = stateInfo.crossFadeTime * 0.001f;

        m_Character.PlayAnimation(stateInfo.animation, crossFadeTime, 1.0f);
        return true;
    }

    public float GetAnimationLength()
    {
        return m_Character.GetAnimationLength();
    }

    public void QueueAnimation()
    {
        QueueAnimation(GetAnimationID());
    }

    public void QueueAnimation(ANIMATION_ID id)
    {
        if (id == ANIMATION_ID.None || m_Character == null) return;
        ConfFSMStateInfo stateInfo = GetConfFSMStateInfo(id);
        if (stateInfo == null)
        {
            Debug.LogWarning(string.Format("======== Anim ID {0} no config ======", id));
            return;
        }
        QueueAnimation(stateInfo.animation, 0.001f * stateInfo.crossFadeTime);
    }

    /// <summary>
    /// Takes a pooled entry, fills it and appends it. A null from the pool skips the request.
    /// </summary>
    public void QueueAnimation(string animName, float crossFadeTime)
    {
        QueueAnimationParameter queueAnim = EntityAnimationFsmManager.GetQueueAnimParam();
        if (queueAnim == null) return;
        queueAnim.animation = animName;
        queueAnim.crossFadeTime = crossFadeTime;
        QueueAnimation(queueAnim);
    }

    public ANIMATION_ID GetAnimationID()
    {
        if (m_Character == null || m_Character.characterStateManager == null)
        {
            return ANIMATION_ID.None;
        }
        return GetAnimationID(m_Character.characterStateManager.GetCurrentID());
    }

    /// <summary>
    /// WALK maps to the riding or plain walk clip depending on isOnmount, and STAND maps to the
    /// stand clip. Every other state gives None, which makes PlayAnimation return false and
    /// QueueAnimation return without queuing.
    /// </summary>
    public ANIMATION_ID GetAnimationID(CharacterState.ID characterStateID)
    {
        ANIMATION_ID id = ANIMATION_ID.None;
        switch (characterStateID)
        {
            case CharacterState.ID.WALK:
                if(m_Character.isOnmount)
                {
                    id = ANIMATION_ID.Ride_Walk_NoBattle;
                }
                else
                {
                    id = ANIMATION_ID.Walk_NoBattle;
                }                
                break;
            case CharacterState.ID.STAND:
                id = ANIMATION_ID.Stand_NoBattle;
                break;
            default: break;
        }
        return id;
    }

    /// <summary>
    /// Starts at most one queued clip per call, and only after IsPlayOver reports true. The head
    /// entry is taken off the list even when it is null.
    /// </summary>
    public void Update()
    {
        if (m_Character == null) return;
        if (mQueueAnimParamList == null || mQueueAnimParamList.Count == 0) return;
        if (!m_Character.IsPlayOver()) return;
        QueueAnimationParameter queueAnim = mQueueAnimParamList[0];
        if (queueAnim != null)
        {
            m_Character.PlayAnimation(queueAnim.animation, queueAnim.crossFadeTime, 1.0f);
        }
        mQueueAnimParamList.RemoveAt(0);
    }

    private ConfFSMStateInfo GetConfFSMStateInfo(ANIMATION_ID id)
    {
        ConfFSMStateInfo stateInfo = null;
        if (mDicConfFSMStateInfo.TryGetValue((int)id, out stateInfo))
        {
            return stateInfo;
        }
        return null;
    }

    private void QueueAnimation(QueueAnimationParameter queueAnim)
    {
        if (mQueueAnimParamList == null || queueAnim == null) return;
        mQueueAnimParamList.Add(queueAnim);
    }
}

/// <summary>
/// Walks a character in a straight line from its position to a target on the XZ plane. Each step is
/// sized by its current speed, and the completion callback reports true on arrival and false on
/// failure.
/// </summary>
public class EntityAutoMoveAbility 
{
    public delegate void MoveCompleteDelegate(bool result);
    public delegate void ModifyEndPosFunc(ref Vector3 pos);
    MoveCompleteDelegate path_complete;

    CharacterEntity m_Entity = null;
    Vector3[] m_PathPoints = null;
    /// <summary>
    /// Index of the path point being walked to. Starts at 1 because point 0 is the start position.
    /// </summary>
    int m_PathIndex = -1;
    int m_MapId = 0;
    Vector3 m_BeginPos = Vector3.zero;
    Vector3 m_EndPos = Vector3.zero;
    bool m_AutoMoving = false;
    bool m_IsMoving = false;
    /// <summary>
    /// Arrival radius. A position counts as arrived when it is strictly closer to the end point
    /// than this.
    /// </summary>
    float m_TargetRange = 2.0f;

    public bool auto_moving
    {
        get { return m_AutoMoving; }
    }

    public bool is_moving
    {
        get { return m_IsMoving; }
    }

    public void Init(CharacterEntity entity)
    {
        m_Entity = entity;
    }

    /// <summary>
    /// Stepping pauses while the character's moveManager reports it is moving.
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        if (!m_AutoMoving) return;
        if (m_Entity != null && m_Entity.moveManager != null && m_Entity.moveManager.IsMoving())
        {
            return;
        }

        if (m_IsMoving)
        {
            MoveUpdate(deltaTime);
        }
    }

    /// <summary>
    /// A request repeating the current target is ignored without replacing or calling the callback.
    /// The target height is zeroed. If the character is already within range, it completes with
    /// true at once; otherwise a two-point path from the current position is started.
    /// </summary>
    public void AutoMove(int map_id, Vector3 pos, MoveCompleteDelegate fun, float targetRange = 2.0f, ModifyEndPosFunc endPosModifyFunc = null)
    {
        if (m_Entity == null)
        {
            OnMoveWay(false);
            return;
        }
        if (!CheckValidity(map_id, pos)) return;
        m_AutoMoving = true;
        m_TargetRange = targetRange;
        m_MapId = map_id;
        path_complete = fun;

        m_BeginPos = m_Entity.GetPosition();
        m_EndPos = pos;
        m_EndPos.y = 0.0f;

        if (CheckRange(ref m_BeginPos))
        {
            OnMoveWay(true);
            return;
        }
        StartAutoMove(new Vector3[] { m_BeginPos, m_EndPos });
    }



    public void StopAutoMove()
    {
        Reset();
    }
    /// <summary>
    /// A single-point path sets index 1 past its end, so MoveToTargetPos completes it with true
    /// straight away.
    /// </summary>
    void StartAutoMove(Vector3[] pathPos)
    {
        if (m_Entity == null || pathPos == null || pathPos.Length < 1)
        {
            OnMoveWay(false);
            return;
        }
        m_PathPoints = pathPos;
        m_PathIndex = 1;
        MoveToTargetPos();
    }

    /// <summary>
    /// Completes with success once the current position is inside the arrival radius.
    /// </summary>
    void CheckPosition(float deltaTime)
    {
        Vector3 curPos = m_Entity.GetPosition();

        if (CheckRange(ref curPos))
        {
            OnMoveWay(true);
        }
    }

    /// <summary>
    /// Past the last point it reports success. Otherwise it enters WALK, faces the next point and
    /// sends a forced move.
    /// </summary>
    void MoveToTargetPos()
    {
        if (m_Entity == null)
        {
            OnMoveWay(false);
            return;
        }
        if (m_PathPoints == null)
        {
            OnMoveWay(false);
            return;
        }

        if (m_PathPoints.Length <= m_PathIndex)
        {
            OnMoveWay(true);
            return;
        }
        m_IsMoving = true;
        m_Entity.ChangeCharacterState(CharacterState.ID.WALK);
        m_Entity.LookAtPos(m_PathPoints[m_PathIndex]);
        m_Entity.SendClientMove(true, true);
    }

    /// <summary>
    /// Step is speed × deltaTime, e.g. 5 × 0.02 = 0.1. If the point is nearer than the step, the
    /// character snaps to it and moves to the next point. Otherwise it steps along its facing; if
    /// the new position is already past the target (the dot product is at most zero), it snaps as
    /// well. Regular steps send unforced moves, which the sender throttles.
    /// </summary>
    void MoveUpdate(float deltaTime)
    {
        if (m_PathPoints == null || m_PathIndex < 0 || m_PathIndex >= m_PathPoints.Length)
        {
            return;
        }
        Vector3 curPos = m_Entity.GetPosition();
        Vector3 toPos = m_PathPoints[m_PathIndex];

        float deltaMove = m_Entity.GetCurrentSpeed() * deltaTime;
        float distance = (toPos - curPos).magnitude;

        if (distance < 0.0001f || distance <= deltaMove)
        {
            m_Entity.SetPosition(toPos);
            m_PathIndex++;
            MoveToTargetPos();
            return;
        }

        m_Entity.LookAtPos(toPos);
        Vector3 dir = m_Entity.GetDirection();
        Vector3 newPos = curPos + dir * deltaMove;

        Vector3 moveDir = toPos - newPos;

        if (Vector3.Dot(dir, moveDir) <= 0)
        {
            m_Entity.SetPosition(toPos);
            m_PathIndex++;
            MoveToTargetPos();
            return;
        }
        m_Entity.SetPosition(newPos);
        m_Entity.SendClientMove(true, false);   
    }


    /// <summary>
    /// True means a new request: a different map, or a target that moved more than 0.1 on x or z.
    /// Height is ignored. For example, on the same map (10,0,5) against a current end of
    /// (10.05,3,5) gives false. Reset sets the map to -1, so a later request with a real map id
    /// passes.
    /// </summary>
    bool CheckValidity(int map_id, Vector3 pos)
    {
        if (m_MapId != map_id) return true;
        if (Math.Abs(pos.x - m_EndPos.x) > 0.1f || Math.Abs(pos.z - m_EndPos.z) > 0.1f)
        {
            return true;
        }
        return false;
    }

    bool CheckRange(ref Vector3 curPos)
    {
        return MathUtils.GetDistance(m_EndPos, curPos) < m_TargetRange;
    }

    /// <summary>
    /// A stop is sent and STAND entered only if a walk was in progress, so resetting while idle
    /// stays silent.
    /// </summary>
    void Reset()
    {
        m_MapId = -1;
        m_BeginPos = Vector3.zero;
        m_EndPos = Vector3.zero;
        m_AutoMoving = false;
        m_PathPoints = null;

        if (m_IsMoving && m_Entity != null)
        {
            m_Entity.SendClientMove(false, true);
            m_Entity.ChangeCharacterState(CharacterState.ID.STAND);
        }
        m_IsMoving = false;     
    }

    /// <summary>
    /// Reset runs before the callback so a new AutoMove started inside the callback is not wiped.
    /// Callback exceptions are logged, not rethrown.
    /// </summary>
    void OnMoveWay(bool result)
    {
        Reset();
        if (path_complete == null) return;
        try
        {
            path_complete(result);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}

/// <summary>
/// Decides when facing changes and stops are sent. Angle -1 means no direction (stopped).
/// </summary>
public class EntityMoveSysAbility
{
    CharacterEntity m_Character;
    bool m_IsClientMove = false;
    /// <summary>
    /// Time gathered since the last client-move send, compared against C_SEND_INTERVAL.
    /// </summary>
    float mSendTime = 0.0f;
    const float C_SEND_INTERVAL = 0.2f;    
    float mSynAngle = -1;
    float mOldAngle = -1;

    private float m_fram_frequency = 5.0f;   //帧频的隔几帧引擎
    public float fram_frequency
    {
        get { return m_fram_frequency; }
        set { m_fram_frequency = value; }
    }
    /// <summary>
    /// Countdown for unchanged-angle calls, reloaded from fram_frequency.
    /// </summary>
    private float m_fram = 5.0f;

    public void Init(CharacterEntity character)
    {
        m_Character = character;
        m_fram = this.fram_frequency;
    }

    public void Clear()
    {
        mSynAngle = -1.0f;
        mOldAngle = -1.0f;
        mSendTime = 0.0f;
    }

    /// <summary>
    /// Stop requests are ignored while a client move is active. With sendMsg false, both angles are
    /// just recorded. An unchanged angle outside client moves is sent only when the countdown hits
    /// 0: with frequency 5, five calls decrement it and the sixth sends and reloads it. A changed
    /// angle reloads it and sends at once. On stop, mSynAngle falls back to the last real angle.
    /// </summary>
    public void SetSynDir(Vector3 synDir, bool sendMsg)
    {
        bool stop = synDir == Vector3.zero;
        if (m_IsClientMove && stop)
        {
            return;
        }

        float angle = stop ? -1 : MathUtils.Vector3ToAngle(synDir);
        if (!sendMsg)
        {
            mSynAngle = angle;
            mOldAngle = angle;
            return;
        }
        mSynAngle = angle;

        if (!MathUtils.IfAngleChanged(mSynAngle, mOldAngle) && !m_IsClientMove)
        {
            if(m_fram ==0) 
            {
                m_fram = this.m_fram_frequency;
            }
            else
            {
                this.m_fram--;
                return;
            }
        }
        else
        {
            m_fram = this.m_fram_frequency;
        }
        m_IsClientMove = false;
        if (MathUtils.floatEqual(mSynAngle, -1))
        {
            mSynAngle = mOldAngle;
        }
        else
        {
            mOldAngle = angle;
        }
        if (stop)
        {
            SendStopProtocol();
        }
        else
        {
            SendMoveProtocol();
        }
    }

    /// <summary>
    /// Marks a client move, which makes SetSynDir ignore stops. Time.deltaTime is added on every
    /// call, and sends happen at most every 0.2 s of that total unless forced.
    /// </summary>
    public void SendClientMove(bool move, bool forceSend)
    {
        m_IsClientMove = true;

        mSendTime += Time.deltaTime;
        if (mSendTime < C_SEND_INTERVAL && !forceSend)
        {
            return;
        }
        mSendTime = 0.0f;
        if (!move)
        {
            SendStopProtocol();
        }
        else
        {
            SendMoveProtocol();
        }
    }

    /// <summary>
    /// While a client move is active or no angle is synced, the angle is taken from the character's
    /// facing.
    /// </summary>
    float GetSynAngle()
    {
        if (m_IsClientMove || mSynAngle < 0)
        {
            if (m_Character != null)
            {
                return MathUtils.Vector3ToAngle(m_Character.GetDirection());
            }
        }
        return mSynAngle;
    }

    /// <summary>
    /// Guards against a missing character, then goes to the walk sender.
    /// </summary>
    void SendMoveProtocol()
    {
        if (m_Character == null)
        {
            return;
        }
        SendWalkProtocolToServer();
    }

    /// <summary>
    /// Guards against a missing character, then goes to the stand sender.
    /// </summary>
    void SendStopProtocol()
    {
        if (m_Character == null)
        {
            return;
        }
        SendStandProtocolToServer();
    }

    void SendWalkProtocolToServer()
    {
        if (m_Character == null)
        {
            return;
        }

        Vector3 position = m_Character.GetPosition();
    }

    void SendStandProtocolToServer()
    {
        if (m_Character == null)
        {
            return;
        }

        Vector3 position = m_Character.GetPosition();
    }
}
