/*
 * Static helpers for the kite bonus's on-board visuals. They pick a skin by kite type and play the
 * "fire" animation with particles on the firing cell. They also take the bonus chip's display out
 * of DisplayContent and destroy it, and spawn a FlyingKite on a pooled spine. At the target cell,
 * a destroy particle is spawned, coloured to match the chip there.
 */
using DG.Tweening;
using DG.Tweening.Core;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using Spine.Unity;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class KiteEffect
	{
		/// <summary>
		/// KiteBomb gets skin "3", either rocket type gets "2", and every other type gets "1".
		/// </summary>
		public static void SetSkin(DisplayChip displayChip, eFlyKiteType flyKiteType)
		{
			if (flyKiteType == eFlyKiteType.KiteBomb)
			{
				displayChip.SetSkin("3");
			}
			else if (flyKiteType == eFlyKiteType.KiteHRocket || flyKiteType == eFlyKiteType.KiteVRocket)
			{
				displayChip.SetSkin("2");
			}
			else
			{
				displayChip.SetSkin("1");
			}
		}

		public static void OnFireWithBonus(ICell cell, ICell bonusCell, eFlyKiteType flyKiteType)
		{
			// The fire is "big" only when the bonus cell's chip is itself a kite.
			OnFire(cell, bonusCell.GetChipBonusType() == EBonusType.Bonus_Kite);
			
			var kiteChip = cell.GetChipByType(EChipType.CT_Bonus);
			if (kiteChip != null)
			{
				var kiteDisplay = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(kiteChip);
				if (kiteDisplay != null)
				{
					SetSkin(kiteDisplay, flyKiteType);
				}
			}
			
			var bonusChip = bonusCell.GetChipByType(EChipType.CT_Bonus);
			if (bonusChip != null)
			{
				var bonusDisplay = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(bonusChip);
				if (bonusDisplay != null)
				{
					// The display is removed from DisplayContent before it is destroyed, so later
					// GetChipObj lookups for that chip return nothing.
					SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(bonusChip);
					bonusDisplay.OnDestroyed(true, eCellDestroyType.TriggerBonus, true);
				}
			}
		}

		/// <summary>
		/// Returns without doing anything when the cell has no bonus chip, or that chip has no
		/// display object.
		/// </summary>
		public static void OnFire(ICell cell, bool isBig)
		{
			var chip = cell.GetChipByType(EChipType.CT_Bonus);
			if (chip == null)
			{
				return;
			}

			var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
			if (chipObj == null)
			{
				return;
			}

			var pos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);
			DisplayObjectActionQueue m_actionQueue = chipObj.AccquireActionQueue(false, false);
			// Everything below runs in the "fire" animation callback. The screen shakes only for a
			// big fire. Both particles sit at the cell position under the spawner root and are
			// handed straight back to AddCache with 2f, so no reference to them is kept here.
			m_actionQueue.RunAnim("fire", false, (str) =>
			{
				if (isBig)
				{
					GameConfig.Instance.ShakeAnimation.Play();
				}

				var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(isBig ? Match3Config.KiteBigEffect : Match3Config.KiteEffect, EParticleType.KiteEffect, LayerMask.NameToLayer("ChessBoard"));
				particle.SetParent(GameSingletonBase<Spawner>.Inst.Root);
				particle.SetPostion(pos);
				particle.SetRotation(Quaternion.identity);
				MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 2f, false);

				var effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteUnderEffect, EParticleType.KiteUnderEffect, LayerMask.NameToLayer("ChessBoard"));
				effect.SetParent(GameSingletonBase<Spawner>.Inst.Root);
				effect.SetPostion(pos);
				effect.SetRotation(Quaternion.identity);
				MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 2f, false);
			});
		}

		public static void OnFireEnd(ICell cell)
		{
			var chip = cell.GetChipByType(EChipType.CT_Bonus);
			if (chip == null)
			{
				return;
			}

			var chipObj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
			if (chipObj == null)
			{
				return;
			}

			// This follows the same remove-then-destroy order as OnFireWithBonus, but with false
			// as the last argument.
			SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
			chipObj.OnDestroyed(true, eCellDestroyType.TriggerBonus, false);
		}

		/// <summary>
		/// Takes a spine from SpineManager and adds a FlyingKite to its root object. The fields set
		/// here are the kite's whole input: OnStart reads the type, the target and FlyFrame, and
		/// Fly reads vectors.
		/// </summary>
		public static void OnFly(ICell cell, ICell targetCell, int beginFrame, int flyFrame, eFlyKiteType flyKiteType, Vector3[] vectors, bool triggerByRainbow)
		{
			var fromPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);
			var spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.KiteFlyingPrefab, ESpineType.Bonus, LayerMask.NameToLayer("ChessBoard"));
			spine.SetPostion(fromPos);
			spine.SetParent(GameSingletonBase<Spawner>.Inst.Root);
			spine.SetRotation(Match3Config.KiteFlyingOriginRotation);

			var flyKite = spine.rootTran.gameObject.AddComponent<FlyingKite>();
			flyKite.m_spine = spine;

			var targetPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(targetCell);
			flyKite.FromPos = fromPos;
			flyKite.TargetPos = targetPos;
			flyKite.BeginFrame = beginFrame;
			flyKite.FlyFrame = flyFrame;
			flyKite.FlyKiteType = flyKiteType;
			flyKite.vectors = vectors;
			flyKite.triggerByRainbow = triggerByRainbow;

			flyKite.MoveController.ImmediatelyMoveTo(fromPos);
		}

		/// <summary>
		/// The colour comes from the target's colour chip, but only if that chip has a display
		/// object. Otherwise it is a random id from 1 to 6, since the int Range excludes 7. No
		/// particle is spawned if DestroyChipEffect has no entry for the id.
		/// </summary>
		public static void OnEndEffect(ICell cell, ICell targetCell)
		{
			uint colorId = 0;
			var chip = targetCell.GetChipByType(EChipType.CT_Color);
			if (chip != null)
			{
				var obj = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
				if (obj != null)
				{
					colorId = chip.ChipId;
				}
			}

			if (colorId == 0)
			{
				colorId = (uint) Random.Range(1, 7);
			}

			string effect;
			if (Match3Config.DestroyChipEffect.TryGetValue(colorId, out effect))
			{
				var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(effect, EParticleType.DestroyChipEffect, LayerMask.NameToLayer("ChessBoard"));
				particle.SetParent(GameSingletonBase<Spawner>.Inst.Root);
				particle.SetPostion(GameSingletonBase<LevelDisplayController>.Inst.GetPos(targetCell));
				particle.SetRotation(Quaternion.identity);
				MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 2f, false);
			}
		}

		public static void OnEndEffectWithBonus(ICell cell, ICell targetCell, EBonusType bonusType)
		{
			// The bonus type does not change the effect, so this matches OnEndEffect.
			OnEndEffect(cell, targetCell);
		}
	}
}
