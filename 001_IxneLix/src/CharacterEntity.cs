/*
 * Defines the shared behaviour of character entities. A character owns a move manager, a
 * character-state manager and, when given a positive FSM id, an animation FSM manager. BuildEntity
 * creates the first two, and OnUpdate ticks each manager that exists before easing the model
 * toward its target facing. Position updates from other entities enter through
 * OnEntityUpdatePosition, which feeds the move manager and the sync ability and then switches to
 * the walk or stand state. EntityShowData is a separate plain holder for display fields.
 */
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using LuaFramework;

/// <summary>
/// 角色基类
/// </summary>
public abstract class CharacterEntity : EntityBase
{
    /// <summary>
    /// Null until BuildEntity runs, which is why every public wrapper below checks it before use.
    /// </summary>
    protected CharacterStateManager mCharacterStateManager;
    protected CSMoveManager mMoveManager;
    protected EntityAutoMoveAbility m_AutoMove;     //自动移动功能 模拟自动寻路
    protected EntityMoveSysAbility m_MoveSys;       //移动、同步功能 同步客户端位置给服务器
    protected EntityAnimationFsmManager m_AnimFsmManager;   //动作管理器

    /// <summary>
    /// Exposed through the virtual radius getter, so subclasses may report a different value.
    /// </summary>
    protected float m_Radius;   // 角色半径

    public override CK_ActorInstance GetInstance()
    {
        return mInstance;
    }

    public EntityAutoMoveAbility autoMoveAbility { get { return m_AutoMove; } }
    public EntityMoveSysAbility moveSysAbility { get { return m_MoveSys; } }
    public CSMoveManager moveManager { get { return mMoveManager; } }
    public CharacterStateManager characterStateManager { get { return mCharacterStateManager; } }
    public EntityAnimationFsmManager animFsmManager { get { return m_AnimFsmManager; } }

    /// <summary>
    /// Always returns true. The animation FSM is not built here; it exists only after a subclass
    /// calls InitAnimFsmManager with a positive id.
    /// </summary>
    protected override bool BuildEntity(PBEntityInfo c_data)
    {
        InitMoveManager();
        InitCharacterStateManager();
        return true;
    }

    protected override bool ChangeEntity(PBEntityInfo c_data)
   {
        return true;
    }

    /// <summary>
    /// The managers are cleared but not set to null, so a later BuildEntity reuses them through the
    /// Init methods. Attached effects are removed before the base clear runs.
    /// </summary>
    public override void Clear()
    {
        if (mMoveManager != null)
        {
            mMoveManager.Clear();
        }

        if (mCharacterStateManager != null)
        {
            mCharacterStateManager.Clear();
        }

        if (m_AnimFsmManager != null)
        {
            m_AnimFsmManager.Clear();
        }

        RemoveAllAttachFx();

        base.Clear();
    }

    public virtual float radius
    {
        get { return m_Radius; }
    }

    /// <summary>
    /// entity update loop
    /// </summary>
    /// <param name="deltaTime"></param>
    public override void OnUpdate(float deltaTime)
    {
        // Order per frame: state logic, then movement, then animation, then the direction turn.
        if (mCharacterStateManager != null)
        {
            mCharacterStateManager.Update();
        }

        if (mMoveManager != null)
        {
            mMoveManager.Update();
        }

        if (m_AnimFsmManager != null)
        {
            m_AnimFsmManager.Update();
        }

        UpdateDirection(deltaTime);
    }

    /// <summary>
    /// set character current pos
    /// </summary>
    /// <param name="pos"></param>
    public override void SetPosition(Vector3 pos)
    {
        // The caller's y is discarded and replaced by the height computed for that x/z. The
        // logical position updates even when no model instance exists yet.
        mPosition = pos;
        mPosition.y = MathUtils.ComputePosHeight(mPosition);

        if (mInstance != null)
            mInstance.MoveTo(mPosition);
    }

    public void PlayAnimation(string aniName, float crossFadeTime = 0.2f, float speed = 1.0f)
    {
        if (mInstance == null)
        {
            return;
        }

        // A crossFadeTime of zero or less plays the clip without blending.
        bool crossFade = crossFadeTime > 0.0f;
        mInstance.PlayAnim(aniName, crossFade, speed, crossFadeTime);
    }

    public float GetAnimationLength()
    {
        // Requires mInstance to be non-null; there is no guard here.
        return mInstance.GetAnimationLength();
    }

    public bool IsPlayOver()
    {
        if (mInstance == null)
        {
            // A missing model counts as finished, so callers waiting for the clip to end do not
            // wait forever.
            return true;
        }

        return mInstance.IsPlayOver();
    }

    public override bool SetDirection(Vector3 dir, float turnSeconds = 0.2f)
    {
        // After the base accepts the direction, a remaining turn time of zero or less means an
        // instant turn, as LookAtPos requests with 0, so the model is snapped now. Otherwise
        // UpdateDirection rotates it over the following frames.
        if (base.SetDirection(dir, turnSeconds) == false)
            return false;

        if (mChangeDirectionLeftSeconds <= 0.0f)
        {
            if (mInstance != null)
            {
                mInstance.transform.forward = m_Direction;
            }
        }

        return true;
    }

    /// <summary>
    /// Reuses an existing manager, but Init is called on every build so it is bound to this entity
    /// again.
    /// </summary>
    protected void InitMoveManager()
    {
        if (mMoveManager == null)
        {
            mMoveManager = new CSMoveManager();
        }
        mMoveManager.Init(this);
    }

    protected void InitCharacterStateManager()
    {
        if (mCharacterStateManager == null)
        {
            mCharacterStateManager = new CharacterStateManager();
        }
        mCharacterStateManager.Init(this);
    }

    protected void InitAnimFsmManager(int fsmId)
    {
        // A non-positive id leaves the manager untouched and builds no FSM. If no manager exists,
        // the animation wrappers below do nothing.
        if (fsmId <= 0)
        {
            return;
        }
        if (m_AnimFsmManager == null)
        {
            m_AnimFsmManager = new EntityAnimationFsmManager();
        }
        m_AnimFsmManager.Init(this);
        m_AnimFsmManager.BuildFsm(fsmId);
    }

    protected void UpdateDirection(float deltaTime)
    {
        if (mChangeDirectionLeftSeconds > 0)
        {
            // The slerp step uses the share of the remaining time that this frame consumes. With
            // 0.2s left and a delta of 0.05, it moves 0.25 of the way. The next frame has 0.15
            // left and moves 1/3 of the way. The frame that drives the time to zero sets forward
            // exactly, so the turn ends precisely on m_Direction.
            float oldLeftSeconds = mChangeDirectionLeftSeconds;

            mChangeDirectionLeftSeconds -= deltaTime;

            if (mChangeDirectionLeftSeconds <= 0.0f)
            {
                mChangeDirectionLeftSeconds = 0.0f;

                if (mInstance != null)
                {
                    mInstance.transform.forward = m_Direction;
                }
            }
            else
            {
                if (mInstance != null)
                {
                    mInstance.transform.rotation = Quaternion.Slerp(mInstance.transform.rotation,
                        m_DirectionQuaternion,
                        deltaTime / oldLeftSeconds);
                }
            }
        }
    }

    /// <summary>
    /// Subclasses may override this; by default it reports walkSpeed.
    /// </summary>
    public virtual float GetCurrentSpeed()
    {
        return walkSpeed;
    }

    public bool IsUser()
    {
        // Returns false when EntityManager has no user entity yet.
        if (SingletonBase<EntityManager>.GetInstance().userEntity != null && entityId == SingletonBase<EntityManager>.GetInstance().userEntity.entityId)
        {
            return true;
        }

        return false;
    }

    public void OnEntityUpdatePosition(EBehaviorState moveType, Vector3 pos)
    {
        // The facing is read before any state change, so the move manager and the sync ability
        // both receive the direction the entity had on arrival.
        Vector3 dirVec = GetDirection();
        if (mMoveManager != null)
        {
            mMoveManager.SetMoveStatus(moveType, pos, dirVec);
        }
        if (moveSysAbility != null)
        {
            // A stand update syncs a zero direction, which marks the entity as not moving.
            if (moveType == EBehaviorState.State_Stand)
            {
                moveSysAbility.SetSynDir(Vector3.zero, false);
            }
            else
            {
                moveSysAbility.SetSynDir(dirVec, false);
            }
        }

        switch (moveType)
        {
            case EBehaviorState.State_Walk:
                {
                    ChangeCharacterState(CharacterState.ID.WALK);
                    // Without a current state, the entity jumps straight to the position instead
                    // of walking there. Move types other than walk, stand and stop only update the
                    // move manager and the sync direction.
                    var csBase = GetCharacterState();
                    if (csBase != null)
                        csBase.MoveByElseEntity(pos, dirVec);
                    else
                        SetPosition(pos);
                }
                break;
            case EBehaviorState.State_Stand:
            case EBehaviorState.State_Stop:
                OnUpdateStand(pos, dirVec);
                break;
        }
    }

    private void OnUpdateStand(Vector3 pos, Vector3 dirVec)
    {
        // A zero vector is treated as "no position given" and replaced by the current position.
        if (pos == Vector3.zero)
        {
            pos = GetPosition();
        }
        // 是否在服务器站立地点的0.2米距离内，并且状态不是站立，那么走过去，并继续原有状态
        if (MathUtils.IsLessThen(pos, GetPosition(), 0.04f) == false)
        {
            //走到stand点的状态，应不受锁的影响（如走了一段距离被锁了，表现了锁状态，此时stand effect又来，则走到stand点再表现） 
            this.ChangeCharacterState(CharacterState.ID.WALK);
            // The cast fails if the state manager is missing or did not enter the walk state. In
            // that case the code falls through and snaps to the target instead of walking.
            var walkState = GetCharacterState() as CharacterStateWalk;
            if (walkState != null)
            {
                walkState.MoveByElseEntityThenStop(pos, dirVec);
                // Returns early so the walk state can finish the approach and stop on arrival,
                // rather than snapping now.
                return;
            }
        }
        
        // 停止移动
        if (mMoveManager != null)
        {
            // Movement is stopped before the snap, so the move manager does not pull the entity
            // away from the stand point on its next update.
            mMoveManager.Stop();
        }
        SetPosition(pos);
        ChangeCharacterState(CharacterState.ID.STAND);
    }

    public void LookAtPos(Vector3 tarPos)
    {
        var currentPos = GetPosition();
        var direct = tarPos - currentPos;
        // Only x and z are checked, so a target directly above or below leaves the facing
        // unchanged. Turn time 0 makes the turn instant.
        if (direct.x == 0 && direct.z == 0)
        {
            return;
        }
        SetDirection(direct, 0.0f);
    }

    public void LookAtTarget(uint targetID)
    {
        // Unknown ids and entities that are not characters are ignored.
        CharacterEntity target = SingletonBase<EntityManager>.GetInstance().GetEntity(targetID) as CharacterEntity;
        if (target == null)
        {
            return;
        }

        LookAtPos(target.GetPosition());
    }

    public bool IsLocked()
    {
        if (mCharacterStateManager != null)
        {
            return mCharacterStateManager.IsLocked();
        }

        return false;
    }

    public void Lock(float lockTime)
    {
        if (mCharacterStateManager != null)
        {
            mCharacterStateManager.Lock(lockTime);
        }
    }

    /// <summary>
    /// True if either the move manager or the auto-move ability reports motion.
    /// </summary>
    public bool IsMoving()
    {
        if (mMoveManager != null && mMoveManager.IsMoving())
        {
            return true;
        }
        if (autoMoveAbility != null && autoMoveAbility.is_moving == true)
        {
            return true;
        }
        return false;
    }

    public bool IsSelfMoving()
    {
        // Same as IsMoving, except the move manager is asked through IsSelfMoving.
        if (mMoveManager != null && mMoveManager.IsSelfMoving())
        {
            return true;
        }
        if (autoMoveAbility != null && autoMoveAbility.is_moving == true)
        {
            return true;
        }
        return false;
    }

    public void SendClientMove(bool move, bool forceSend)
    {
        if (moveSysAbility != null)
        {
            moveSysAbility.SendClientMove(move, forceSend);
        }
    }

    public void ChangeCharacterState(CharacterState.ID characterState, bool force = false)
    {
        if (mCharacterStateManager != null)
        {
            mCharacterStateManager.SetCurrentID(characterState, force);
        }
    }

    public CharacterState GetCharacterState()
    {
        if (mCharacterStateManager != null)
        {
            return mCharacterStateManager.GetCurrentState();
        }

        return null;
    }

    public CharacterState.ID GetCharacterStateID()
    {
        if (mCharacterStateManager != null)
        {
            return mCharacterStateManager.GetCurrentID();
        }

        // With no state manager, the entity is reported as standing.
        return CharacterState.ID.STAND;
    }

    public void PlayAnimation(ANIMATION_ID id)
    {
        if (animFsmManager != null)
        {
            animFsmManager.PlayAnimation(id);
        }
    }

    public void PlayAnimation()
    {
        if (animFsmManager != null)
        {
            animFsmManager.PlayAnimation();
        }
    }

    public void AddSuitExpression(int suit_id, List<long> attachFxIDList = null, bool manager_self = true)
    {
        // Nothing is played or attached when the config or its effect list is missing.
        ConfSuitExpression suitData = Util.LoadConfigByID<ConfSuitExpression>(suit_id);
        if (suitData == null || suitData.effects == null)
        {
            return;
        }
        // The animation is queued only when the FSM accepts the play request.
        if (animFsmManager != null && animFsmManager.PlayAnimation((ANIMATION_ID)(suitData.anim_state_type)))
        {
            animFsmManager.QueueAnimation();
        }
        long fxID = 0;
        for (var i = 0; i < suitData.effects.Count; ++i)
        {
            // Each effect is attached in config order, and its id is appended to the caller's list
            // when one is given. manager_self is passed through to AddAttachFx.
            fxID = AddAttachFx(suitData.effects[i], manager_self);
            if (attachFxIDList != null)
            {
                attachFxIDList.Add(fxID);
            }
        }
    }
}

/// <summary>
/// Display-only data; every field keeps its default until a caller assigns it.
/// </summary>
public class EntityShowData
{
    public string m_name;               // 昵称
    public string m_Headicon;           // 头像名
    public int m_Vip;                   // vip等级
    public int m_Level;                 // player等级

    public EntityShowData()
    {
    }
}
