/*
 * Plays the display side of rocket bonuses. Horizontal fire, vertical fire and a rocket–rocket
 * pair each run a rocket chip's "fire" animation with a screen shake from its animation event.
 * They then destroy that chip's display and spawn an "fx_boom_2" spine at the cell, which is
 * handed to SpineManager's cache. Each fire method returns silently when the cell has no bonus
 * chip or no display object. Missile spawning creates a particle at the start cell and attaches a
 * DisplayRocketMissile built from it and the logic missile.
 */
using DG.Tweening;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
public class RocketEffect 
{
    /// <summary>
    /// Does nothing unless the cell holds a bonus chip that has a display object.
    /// </summary>
    public static void OnFireHRocket(ICell cell)
    {
        ICellChip rocket = cell.GetChipByType(EChipType.CT_Bonus);
        if(rocket == null)
        {
            return;
        }

        var chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(rocket);
        if (chipScript == null)
        {
            return;
        }

        var actionQueue = chipScript.AccquireActionQueue(false, true);
        // The shake fires from the animation's event callback. The destroy is queued after the
        // animation, so the chip display goes only once that step is done.
        actionQueue.RunAnim("fire", false, (evt) =>
        {
            GameConfig.Instance.ShakeAnimation.Play();
        });
       
        actionQueue.PushAction(() =>
        {
            chipScript.OnDestroyed(true, eCellDestroyType.TriggerBonus, true);
        });

        // The explosion spine is not stored here; it is passed to SpineManager.AddCache.
        SpineInstance spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("fx_boom_2", ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
        spine.SetParent(Spawner.Inst.Root);
        spine.SetPostion(LevelDisplayController.Inst.GetPos(cell));
        spine.SetRotation(Quaternion.identity);
        spine.SetScale(Vector3.one);

        MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine, 2, false);
    }

    /// <summary>
    /// Both cells need a bonus chip with a display object, or nothing happens.
    /// </summary>
    public static void OnFireRocketRocket(ICell cell1, ICell cell2)
    {
        ICellChip rocket1 = cell1.GetChipByType(EChipType.CT_Bonus);
        ICellChip rocket2 = cell2.GetChipByType(EChipType.CT_Bonus);
        if (rocket1 == null || rocket2 == null)
        {
            return;
        }

        var chipScript1 = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(rocket1);
        var chipScript2 = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(rocket2);
        if (chipScript1 == null || chipScript2 == null)
        {
            return;
        }

        // The first rocket is destroyed at once with no animation; only the second plays the fire
        // animation, and the explosion sits on cell2.
        chipScript1.OnDestroyed(true, eCellDestroyType.TriggerBonus, true);

        var actionQueue = chipScript2.AccquireActionQueue(false, true);
        actionQueue.RunAnim("fire",false , (evt) =>
        {
            GameConfig.Instance.ShakeAnimation.Play();
        });

        actionQueue.PushAction(() =>
        {
            chipScript2.OnDestroyed(true, eCellDestroyType.TriggerBonus, true);
        });

        SpineInstance spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("fx_boom_2", ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
        spine.SetParent(Spawner.Inst.Root);
        spine.SetScale(Vector3.one);
        spine.SetRotation(Quaternion.identity);
        spine.SetPostion(LevelDisplayController.Inst.GetPos(cell2));

        MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine, 2, false);
    }

    /// <summary>
    /// Empty handler, so no effect is shown for this event.
    /// </summary>
    public static void OnHRocketEffect(Position pos)
    {
    }

    /// <summary>
    /// Same sequence as OnFireHRocket, for the vertical rocket.
    /// </summary>
    public static void OnFireVRocket(ICell cell)
    {
        ICellChip rocket = cell.GetChipByType(EChipType.CT_Bonus);
        if (rocket == null)
        {
            return;
        }

        var chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(rocket);
        if (chipScript == null)
        {
            return;
        }

        var actionQueue = chipScript.AccquireActionQueue(false, true);
        actionQueue.RunAnim("fire", false, (evt) =>
        {
            GameConfig.Instance.ShakeAnimation.Play();
        });

        actionQueue.PushAction(() =>
        {
            chipScript.OnDestroyed(true, eCellDestroyType.TriggerBonus, true);
        });

        SpineInstance spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("fx_boom_2", ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
        spine.SetParent(Spawner.Inst.Root);
        spine.SetPostion(LevelDisplayController.Inst.GetPos(cell));
        spine.SetRotation(Quaternion.identity);
        spine.SetScale(Vector3.one);

        MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine, 2, false);
    }

    public static void OnVRocketEffect(Position pos)
    {
    }

    public static void OnRocketMissileSpawn(Position startPos, RocketMissile rocketMissile, string rocketType)
    {
        // rocketType names the particle to spawn, and the particle type is HRocketEffect whatever
        // rocketType is.
        ParticleInstance missile = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(rocketType, EParticleType.HRocketEffect, LayerMask.NameToLayer("ChessBoard"));
        missile.SetParent(Spawner.Inst.Root);
        missile.SetScale(Vector3.one);
        missile.SetRotation(Quaternion.identity);
        missile.SetPostion(LevelDisplayController.Inst.GetPos(startPos));

        // The component is added to the particle's root GameObject and initialised with both the
        // particle and the logic missile.
        var displayRM = missile.rootTran.gameObject.AddComponent<DisplayRocketMissile>();
        displayRM.Initialize(missile, rocketMissile);
    }
}
}
