/*
 * Static helpers that stage the visuals of a bonus bomb going off at a cell, on the "ChessBoard"
 * layer. OnFire and OnBonusBombRocketFire look up the cell's bonus chip and its DisplayChip, then
 * play the chip's "fire" animation through its action queue. Both also spawn an "fx_boom" Spine
 * effect at the cell position straight away. OnFireEffect only spawns particle effects. Every
 * spawned particle or Spine instance is parented under Spawner's root and handed to its manager
 * through AddCache with the same arguments.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Common.Game.Display;

namespace IxneLix.Common.Game.Display
{
    public class BombEffect
    {
        public BombEffect()
        {
            
        }

        /// <summary>
        /// Returns without any effect if the cell has no bonus chip or that chip has no display
        /// object. The explosion particles, chip removal and screen shake are inside the handler
        /// passed to RunAnim, so they happen when the fire animation calls that handler. The Spine
        /// boom below starts straight away. isBig only chooses between BigBombEffect and
        /// BombEffect.
        /// </summary>
        public static void OnFire(ICell cell, ICell[] affectCells, bool isBig)
        {
            ICellChip cellChip = cell.GetChipByType(EChipType.CT_Bonus);
            if (cellChip == null)
            {
                return;
            }
            DisplayChip chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cellChip);
            if (chipScript == null)
            {
                return;
            }
            // Read once here; the handler below uses this copy of the position.
            UnityEngine.Vector3 pos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);
            DisplayObjectActionQueue actionQueue = chipScript.AccquireActionQueue(false, true);
            actionQueue.RunAnim("fire", false, delegate(string a)
            {
                ParticleInstance particleInstance = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance((!isBig) ? Match3Config.BombEffect : Match3Config.BigBombEffect, EParticleType.BombEffect, UnityEngine.LayerMask.NameToLayer("ChessBoard"));
                particleInstance.SetParent(Spawner.Inst.Root);
                particleInstance.SetPostion(pos);
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particleInstance, 2f, false);
                // The chip leaves DisplayContent and receives OnDestroyed only here, so until the
                // handler runs, the cell still maps to this display chip.
                SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(cellChip);
                chipScript.OnDestroyed(true, eCellDestroyType.TriggerBonus, true);
                ParticleInstance particleInstance2 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombUnderEffect, EParticleType.BombUnderEffect, UnityEngine.LayerMask.NameToLayer("ChessBoard"));
                particleInstance2.SetParent(Spawner.Inst.Root);
                particleInstance2.SetPostion(pos);
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particleInstance2, 2f, false);
                GameConfig.Instance.ShakeAnimation.Play();
            });
            SpineInstance spineInstance = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("fx_boom", ESpineType.Other, UnityEngine.LayerMask.NameToLayer("ChessBoard"));
            spineInstance.SetParent(Spawner.Inst.Root);
            spineInstance.SetPostion(pos);
            spineInstance.SetRotation(UnityEngine.Quaternion.identity);
            spineInstance.SetScale(UnityEngine.Vector3.one);
            MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spineInstance, 2f, false);
        }

        /// <summary>
        /// Plays the same two particle effects as OnFire, immediately, with no chip, animation or
        /// shake, and always with the small BombEffect.
        /// </summary>
        public static void OnFireEffect(ICell cell, ICell[] affectCells)
        {
            UnityEngine.Vector3 pos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);
            ParticleInstance particleInstance = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombEffect, EParticleType.BombEffect, UnityEngine.LayerMask.NameToLayer("ChessBoard"));
            particleInstance.SetParent(Spawner.Inst.Root);
            particleInstance.SetPostion(pos);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particleInstance, 2f, false);
            ParticleInstance particleInstance2 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombUnderEffect, EParticleType.BombUnderEffect, UnityEngine.LayerMask.NameToLayer("ChessBoard"));
            particleInstance2.SetParent(Spawner.Inst.Root);
            particleInstance2.SetPostion(pos);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particleInstance2, 2f, false);
        }

        public static void OnBonusBombRocketFire(ICell cell)
        {
            ICellChip cellChip = cell.GetChipByType(EChipType.CT_Bonus);
            if (cellChip == null)
            {
                return;
            }
            DisplayChip chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cellChip);
            if (chipScript == null)
            {
                return;
            }
            // Unlike in OnFire, the chip is removed from DisplayContent before its animation
            // starts, so lookups for this cell no longer find it while the animation plays. Only
            // OnDestroyed waits for the handler.
            SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(cellChip);
            DisplayObjectActionQueue actionQueue = chipScript.AccquireActionQueue(false, true);
            actionQueue.RunAnim("fire", false, delegate(string a)
            {
                chipScript.OnDestroyed(true, eCellDestroyType.TriggerBonus, true);
            });
            // Same Spine boom setup as in OnFire; no particle effects are spawned on this path.
            UnityEngine.Vector3 pos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);
            SpineInstance spineInstance = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("fx_boom", ESpineType.Other, UnityEngine.LayerMask.NameToLayer("ChessBoard"));
            spineInstance.SetParent(Spawner.Inst.Root);
            spineInstance.SetPostion(pos);
            spineInstance.SetRotation(UnityEngine.Quaternion.identity);
            spineInstance.SetScale(UnityEngine.Vector3.one);
            MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spineInstance, 2f, false);
        }
    }
}
