/*
 * Turns rainbow-bonus events from the bonus logic into chip animations, particles and background
 * spines. Setup subscribes every handler to BonusLogicDelegate, and the handlers keep their state
 * in RainbowEffectCached, which stores chips, particles and backgrounds under the cell they belong
 * to. A single rainbow fires first and caches its chip and fire particle under the rainbow cell.
 * Each lightning then sends a path particle to a target, and the end effect clears those entries
 * and removes its own particles after animFrame frames. A rainbow–rainbow pair is cached mostly
 * under the second cell at Combine and released at FireEnd.
 */
using DG.Tweening;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
public class RainbowEffect
{
    /// <summary>
    /// Subscribes with +=, so calling it twice makes each event run its handler twice.
    /// </summary>
    public static void Setup()
    {
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowFire += OnFire;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowFireWithBonus += OnFireWithBonus;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowLightning += OnLightning;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnRainbowLightningWithBonus += OnLightningWithBonus;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowEndEffect += OnEndEffect;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowEndEffectWithBonus += OnEndEffectWithBonus;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowTargetFire += OnTargetFire;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowRainbowCombine += OnBonusRainbowRainbowCombine;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowRainbowFire += OnBonusRainbowRainbowFire;
        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowRainbowFireEnd += OnBonusRainbowRainbowFireEnd;
    }

    /// <summary>
    /// Waits until the chip's spine has loaded, then puts every Renderer under it into the named
    /// sorting layer.
    /// </summary>
    public static void SetLayer(DisplayChip diplayChip, string name)
    {
        diplayChip.m_spine.AddLoadedCallBack(delegate(SpineInstance s)
        {
            var renderers = s.GetComponentsInChildren<Renderer>();
            for (var i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingLayerName = name;
            }
        });
    }

    /// <summary>
    /// Does nothing unless the cell holds a bonus chip that has a display object.
    /// </summary>
    public static void OnFire(ICell cell, ICell[] affectCells)
    {

        ICellChip rainbowChip = cell.GetChipByType(EChipType.CT_Bonus);
        if(rainbowChip == null)
        {
            return;
        }
        var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(rainbowChip);
        if (chipObj == null)
        {
            return;
        }
        SetLayer(chipObj, "MatchEffect");
  
        var actionQueue = chipObj.AccquireActionQueue(false, true);
        actionQueue.RunAnim("fire", false);
        var actionQueueEffect = chipObj.AccquireActionQueue(false, false);
        // The fire particle spawns Match3Config.RainbowEffectDelayFrame queued frames later, at
        // the chip's position at that moment, and is cached under the cell so OnEndEffect can
        // remove it with ClearChipEffect.
        actionQueueEffect.PushDelayAction(Match3Config.RainbowEffectDelayFrame, () =>
        {
            ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEffect, EParticleType.RainbowEffect, LayerMask.NameToLayer("ChessBoard"));
            particle.SetParent(Spawner.Inst.Root);
            particle.SetPostion(chipObj.transform.position);
            particle.SetRotation(Quaternion.identity);
            RainbowEffectCached.Inst.AddChipEffect(cell, particle);
        });
        // After RemoveChipObj, OnEndEffect finds the chip through RainbowEffectCached under this
        // cell.
        SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(rainbowChip);
        RainbowEffectCached.Inst.AddChip(cell, chipObj);
    }

    /// <summary>
    /// Same steps as OnFire, with all entries cached under rainbowCell for OnEndEffectWithBonus.
    /// </summary>
    public static void OnFireWithBonus(ICell rainbowCell, ICell fireCell)
    {
        ICellChip rainbowChip = rainbowCell.GetChipByType(EChipType.CT_Bonus);
        if (rainbowChip == null)
        {
            return;
        }

        var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(rainbowChip);
        if(chipObj == null)
        {
            return;
        }

        SetLayer(chipObj, "MatchEffect");

        var actionQueue = chipObj.AccquireActionQueue(false, true);
        actionQueue.RunAnim("fire", false);
        var actionQueueEffect = chipObj.AccquireActionQueue(false, false);
        actionQueueEffect.PushDelayAction(Match3Config.RainbowEffectDelayFrame, () =>
        {
            ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEffect, EParticleType.RainbowEffect, LayerMask.NameToLayer("ChessBoard"));
            particle.SetParent(Spawner.Inst.Root);
            particle.SetPostion(chipObj.transform.position);
            particle.SetRotation(Quaternion.identity);
            RainbowEffectCached.Inst.AddChipEffect(rainbowCell, particle);
        });
        SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(rainbowChip);
        RainbowEffectCached.Inst.AddChip(rainbowCell, chipObj);
    }

    /// <summary>
    /// Moves the particle in a straight line from fromCell to targetCell over animFrame frames on
    /// the given queue, at a fixed depth.
    /// </summary>
    private static void PlayLightningMove(DisplayObjectActionQueue ac, int animFrame, ParticleInstance particle, ICell fromCell, ICell targetCell)
    {
        var pos0 = LevelDisplayController.Inst.GetPos(fromCell);
        var pos1 = LevelDisplayController.Inst.GetPos(targetCell);
        // Depth comes from the target cell, so paths to different cells get different z values;
        // for example, X=3 and Y=5 give 3.0005.
        var z = targetCell.Pos.X + targetCell.Pos.Y / 10000f;
        particle.SetPostion(new Vector3(pos0.x, pos0.y, z));
        // Holds the particle at its start point for one queued frame before the move begins.
        ac.PushEmpty(1);
        ac.PushActionRunInUpdate(animFrame, (pastTime, dueTime) =>
        {
            // pastTime/dueTime runs from 0 toward 1, so halfway through the frames the particle
            // sits midway between the cells.
            var v = Vector3.Lerp(pos0, pos1, pastTime / dueTime);
            particle.SetPostion(new Vector3(v.x, v.y, z));
        });
        // Snaps to the exact target, since the last update's fraction need not reach 1.
        ac.PushAction(() =>
        {
            particle.SetPostion(new Vector3(pos1.x, pos1.y, z));
        });
    }

    /// <summary>
    /// Only a target with a colour chip that has a display object gets a lightning; otherwise
    /// nothing is spawned.
    /// </summary>
    public static void OnLightning(ICell cell, ICell targetCell, int animFrame)
    {
        ICellChip chip = targetCell.GetChipByType(EChipType.CT_Color);
        if(chip != null)
        {
            var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
            if(chipObj != null)
            {
                // The path runs on the target chip's action queue, so it plays in order with the
                // other actions queued on that chip.
                var ac = chipObj.AccquireActionQueue(false, false);
                ParticleInstance path = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightPathEffect, EParticleType.RainbowLightPathEffect, LayerMask.NameToLayer("ChessBoard"));
                path.SetParent(Spawner.Inst.Root);
                path.SetRotation(Quaternion.identity);

                var trail = path.GetComponentInChildren<TrailRenderer>();
                if(trail != null)
                {
                    // Trail points last 100 seconds, so the trail does not fade during the flight.
                    trail.time = 100;
                }

                PlayLightningMove(ac, animFrame, path, cell, targetCell);
                // Cached as a hit effect under the rainbow cell, so OnEndEffect's
                // ClearHitEffect(cell) removes every path from this rainbow.
                RainbowEffectCached.Inst.AddHitEffect(cell, path);
                // The hit particle exists only for chip ids listed in HitChipEffect. It is pushed
                // after the move, so it appears at the target when the path arrives, and it is
                // also cached under the rainbow cell.
                if(Match3Config.HitChipEffect.TryGetValue(chip.ChipId, out string hitEffect))
                {
                    ac.PushAction(() =>
                    {
                        ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(hitEffect, EParticleType.HitChipEffect, LayerMask.NameToLayer("ChessBoard"));
                        particle.SetParent(Spawner.Inst.Root);
                        particle.SetPostion(LevelDisplayController.Inst.GetPos(targetCell));
                        particle.SetRotation(Quaternion.identity);
                        RainbowEffectCached.Inst.AddHitEffect(cell, particle);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Works like OnLightning, but the path starts from fireCell instead of the rainbow cell.
    /// </summary>
    public static void OnLightningWithBonus(ICell rainbowCell, ICell fireCell, ICell targetCell, int animFrame, EBonusType bonusType)
    {
        ICellChip chip = targetCell.GetChipByType(EChipType.CT_Color);
        if (chip != null)
        {
            var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
            if (chipObj != null)
            {
                var ac = chipObj.AccquireActionQueue(false, false);
                ParticleInstance path = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightPathEffect, EParticleType.RainbowLightPathEffect, LayerMask.NameToLayer("ChessBoard"));
                path.SetParent(Spawner.Inst.Root);
                path.SetRotation(Quaternion.identity);

                var trail = path.GetComponentInChildren<TrailRenderer>();
                if (trail != null)
                {
                    trail.time = 100;
                }

                PlayLightningMove(ac, animFrame, path, fireCell, targetCell);
                RainbowEffectCached.Inst.AddHitEffect(rainbowCell, path);
                if (Match3Config.HitChipEffect.TryGetValue(chip.ChipId, out string hitEffect))
                {
                    ac.PushAction(() =>
                    {
                        ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(hitEffect, EParticleType.HitChipEffect, LayerMask.NameToLayer("ChessBoard"));
                        particle.SetParent(Spawner.Inst.Root);
                        particle.SetPostion(LevelDisplayController.Inst.GetPos(targetCell));
                        particle.SetRotation(Quaternion.identity);
                        // The path is cached under rainbowCell, but this hit particle goes under
                        // targetCell, so OnTargetFire for that cell clears it.
                        RainbowEffectCached.Inst.AddHitEffect(targetCell, particle);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Plays a screen shake and replaces the rainbow chip's fire particle with the end particle. It
    /// also adds a destroy particle on each affected cell that has one configured.
    /// </summary>
    public static void OnEndEffect(ICell cell, ICell[] affectCells, int animFrame)
    {
        GameConfig.Instance.ShakeAnimation.Play();

        var chip = RainbowEffectCached.Inst.GetChip(cell);
        if(chip != null)
        {
            ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEndEffect, EParticleType.RainbowEndEffect, LayerMask.NameToLayer("ChessBoard"));
            particle.SetParent(Spawner.Inst.Root);
            particle.SetPostion(chip.transform.position);
            particle.SetRotation(Quaternion.identity);
            RainbowEffectCached.Inst.AddEffect(cell, particle);
            RainbowEffectCached.Inst.ClearChipEffect(cell);
        }
        
        // Runs even when no chip was cached, so the cell's chip entry is cleared in every case.
        RainbowEffectCached.Inst.ClearChip(cell);
        foreach(ICell item in affectCells)
        {
            if(!item.HasDestroyableChips)
            {
                continue;
            }
            // Only the first destroyable chip of each cell gets a particle. Cells are skipped when
            // they have no destroyable chips, no configured effect for that chip id, or no display
            // object.
            var cellChip = item.DestroyableChips[0];
            if (Match3Config.DestroyChipEffect.TryGetValue(cellChip.ChipId, out string strEffect))
            {
                var displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cellChip);
                if(displayChip == null)
                {
                    continue;
                }
                ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(strEffect, EParticleType.DestroyChipEffect, LayerMask.NameToLayer("ChessBoard"));
                particle.SetParent(Spawner.Inst.Root);
                particle.SetPostion(displayChip.transform.position);
                particle.SetRotation(Quaternion.identity);
                // Cached under the rainbow cell, not the affected cell, so the single ClearEffect
                // below removes all of them.
                RainbowEffectCached.Inst.AddEffect(cell, particle);
            }
        }

        RainbowEffectCached.Inst.ClearHitEffect(cell);

        // The closure captures cell. End and destroy particles are cleared animFrame frames later,
        // while the hit effects were cleared at once just above.
        FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
        {
            RainbowEffectCached.Inst.ClearEffect(cell);
        }, animFrame);
    }

    /// <summary>
    /// Handles the rainbow cell as OnEndEffect does, but with no shake and no per-cell destroy
    /// particles.
    /// </summary>
    public static void OnEndEffectWithBonus(ICell rainbowCell, ICell fireCell, ICell[] affectCells, int animFrame)
    {
        var chip = RainbowEffectCached.Inst.GetChip(rainbowCell);
        if (chip != null)
        {
            ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEndEffect, EParticleType.RainbowEndEffect, LayerMask.NameToLayer("ChessBoard"));
            particle.SetParent(Spawner.Inst.Root);
            particle.SetPostion(chip.transform.position);
            particle.SetRotation(Quaternion.identity);
            RainbowEffectCached.Inst.AddEffect(rainbowCell, particle);
            RainbowEffectCached.Inst.ClearChipEffect(rainbowCell);
        }

        RainbowEffectCached.Inst.ClearChip(rainbowCell);
        RainbowEffectCached.Inst.ClearHitEffect(rainbowCell);

        FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
        {
            RainbowEffectCached.Inst.ClearEffect(rainbowCell);
        }, animFrame);
    }

    /// <summary>
    /// Clears the hit effects cached under the target cell, such as the hit particle from
    /// OnLightningWithBonus.
    /// </summary>
    public static void OnTargetFire(ICell targetCell)
    {
        RainbowEffectCached.Inst.ClearHitEffect(targetCell);
    }

    /// <summary>
    /// Sets up a rainbow–rainbow combination: a sound, a background spine at the origin scaled 100
    /// times, a swap particle between the two cells, and both chips moved to the MatchEffect
    /// sorting layer.
    /// </summary>
    private static void OnBonusRainbowRainbowCombine(ICell cell0, ICell cell1)
    {
        Match3Sound.PlayRainbowRainbow();
        SpineInstance backgroundSpine = Spawner.Inst.SpawnSpine("rr_background", ESpineType.Bonus);
        backgroundSpine.SetPostion(Vector3.zero);
        backgroundSpine.SetScale(new Vector3(100, 100, 1));
        backgroundSpine.AddLoadedCallBack((sp) =>
        {
            var anim = backgroundSpine.rootTran.GetComponentInChildren<Animation>();
            if(anim != null)
            {
                anim.Play("rainbow_rainbow_fadein");
            }
        });
        // The background and swap particle are stored under cell1, which the fire and fire-end
        // handlers use to find them again.
        RainbowEffectCached.Inst.AddBackground(cell1, backgroundSpine);

        // match effect
        Vector3 pos0 = LevelDisplayController.Inst.GetPos(cell0);
        Vector3 pos1 = LevelDisplayController.Inst.GetPos(cell1);
        ParticleInstance matchEffect = Spawner.Inst.SpawnEffect("vfx_color_color_change", EParticleType.Other);
        // Placed at the midpoint of the two cells; for example, (0,0) and (2,0) give (1,0).
        matchEffect.SetPostion( (pos0 + pos1) / 2);
        RainbowEffectCached.Inst.AddEffect(cell1, matchEffect);

        ICellChip rainbow0 = cell0.GetChipByType(EChipType.CT_Bonus);
        ICellChip rainbow1 = cell1.GetChipByType(EChipType.CT_Bonus);

        // Unlike OnFire, the chip objects stay in DisplayContent. They are also cached so that
        // FireEnd's ClearChip acts on both cells.
        if (rainbow0 != null)
        {
            var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(rainbow0);
            if(chipObj != null)
            {
                SetLayer(chipObj, "MatchEffect");
                RainbowEffectCached.Inst.AddChip(cell0, chipObj);
            }
        }

        if (rainbow1 != null)
        {
            var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(rainbow1);
            if (chipObj != null)
            {
                SetLayer(chipObj, "MatchEffect");
                RainbowEffectCached.Inst.AddChip(cell1, chipObj);
            }
        }
    }

    public static void OnBonusRainbowRainbowFire(ICell cell0, ICellChip chip0, ICell cell1, ICellChip chip1)
    {
        // Null when Combine cached no background for cell1, and then no fade-out plays.
        var backgroundSpine = RainbowEffectCached.Inst.GetBackground(cell1);
        if(backgroundSpine != null)
        {
            // Going through AddLoadedCallBack, as the fade-in does, plays the fade-out only once
            // the spine has loaded.
            backgroundSpine.AddLoadedCallBack((sp) =>
            {
                var anim = backgroundSpine.rootTran.GetComponentInChildren<Animation>();
                if (anim != null)
                {
                    anim.Play("rainbow_rainbow_fadeout");
                }
            });
        }

        Vector3 pos0 = LevelDisplayController.Inst.GetPos(cell0);
        Vector3 pos1 = LevelDisplayController.Inst.GetPos(cell1);
        ParticleInstance fireEffect = Spawner.Inst.SpawnEffect("vfx_caiqiu_release", EParticleType.Other);
        fireEffect.SetPostion((pos0 + pos1) / 2);
        // The release particle is not stored in RainbowEffectCached but handed to
        // ParticleManager.AddCache, so FireEnd does not clear it.
        MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(fireEffect, 2, true);
    }

    /// <summary>
    /// Removes what Combine cached: the background, particles and chip effects under cell1, and the
    /// chip entries of both cells.
    /// </summary>
    public static void OnBonusRainbowRainbowFireEnd(ICell cell0, ICellChip chip0, ICell cell1, ICellChip chip1)
    {
        RainbowEffectCached.Inst.RemoveBackground(cell1);
        RainbowEffectCached.Inst.ClearEffect(cell1);
        RainbowEffectCached.Inst.ClearChipEffect(cell1);
        RainbowEffectCached.Inst.ClearChip(cell0);
        RainbowEffectCached.Inst.ClearChip(cell1);
    }
}
}
