/*
 * A per-cell registry, keyed by ICell, of display chips, three separate particle lists and spine
 * backgrounds, so later calls can recycle them by cell. Each Add has a matching Get or Clear. The
 * Clear methods give particles back to ParticleManager and spines to SpineManager, then drop the
 * entry. They do nothing for an unknown cell.
 */
using System.Collections.Generic;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class RainbowEffectCached : GameSingletonBase<RainbowEffectCached>
	{
		private Dictionary<ICell, DisplayChip> _chips = new Dictionary<ICell, DisplayChip>();
		private Dictionary<ICell, List<ParticleInstance>> _effects = new Dictionary<ICell, List<ParticleInstance>>();
		private Dictionary<ICell, List<ParticleInstance>> _hitEffects = new Dictionary<ICell, List<ParticleInstance>>();
		private Dictionary<ICell, List<ParticleInstance>> _chipEffects = new Dictionary<ICell, List<ParticleInstance>>();
		private Dictionary<ICell, SpineInstance> _backgrounds = new Dictionary<ICell, SpineInstance>();

		public void AddChip(ICell cell, DisplayChip chipScript)
		{
			// Dictionary.Add throws if the cell already has a chip.
			_chips.Add(cell, chipScript);
		}

		public DisplayChip GetChip(ICell cell)
		{
			DisplayChip chip;
			if (_chips.TryGetValue(cell, out chip))
			{
				return chip;
			}
			return null;
		}

		public void ClearChip(ICell cell)
		{
			DisplayChip chip;
			if (_chips.TryGetValue(cell, out chip))
			{
				// The layer goes back to "Default" before the chip is destroyed and its entry
				// removed.
				RainbowEffect.SetLayer(chip, "Default");
				chip.OnDestroyed(true, eCellDestroyType.TriggerBonus, true);
				_chips.Remove(cell);
			}
		}

		public void AddEffect(ICell cell, ParticleInstance effect)
		{
			List<ParticleInstance> list;
			// Creates the list on first use. Repeated adds for a cell pile up until ClearEffect.
			if (!_effects.TryGetValue(cell, out list))
			{
				list = new List<ParticleInstance>();
				_effects.Add(cell, list);
			}
			
			list.Add(effect);
		}

		public void AddHitEffect(ICell cell, ParticleInstance effect)
		{
			List<ParticleInstance> list;
			if (!_hitEffects.TryGetValue(cell, out list))
			{
				list = new List<ParticleInstance>();
				_hitEffects.Add(cell, list);
			}

			list.Add(effect);
		}

		public void AddChipEffect(ICell cell, ParticleInstance effect)
		{
			List<ParticleInstance> list;
			if (!_chipEffects.TryGetValue(cell, out list))
			{
				list = new List<ParticleInstance>();
				_chipEffects.Add(cell, list);
			}

			list.Add(effect);
		}

		public void ClearEffect(ICell cell)
		{
			List<ParticleInstance> list;
			if (_effects.TryGetValue(cell, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					// Every particle in the list is cached, then the whole list is dropped.
					// ClearHitEffect and ClearChipEffect follow the same pattern.
					MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(list[i]);
				}
				_effects.Remove(cell);
			}
		}

		public void ClearHitEffect(ICell cell)
		{
			List<ParticleInstance> list;
			if (_hitEffects.TryGetValue(cell, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(list[i]);
				}
				_hitEffects.Remove(cell);
			}
		}

		public void ClearChipEffect(ICell cell)
		{
			List<ParticleInstance> list;
			if (_chipEffects.TryGetValue(cell, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(list[i]);
				}
				_chipEffects.Remove(cell);
			}
		}

		public void AddBackground(ICell cell, SpineInstance background)
		{
			// A second background for the same cell is ignored, and the first one is kept.
			if (!_backgrounds.ContainsKey(cell))
			{
				_backgrounds.Add(cell, background);
			}
		}

		public SpineInstance GetBackground(ICell cell)
		{
			if (_backgrounds.ContainsKey(cell))
			{
				var spine = _backgrounds[cell];
				return spine;
			}
			return null;
		}

		public void RemoveBackground(ICell cell)
		{
			if (_backgrounds.ContainsKey(cell))
			{
				var spine = _backgrounds[cell];
				// The spine goes back to SpineManager before its entry is removed.
				MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine);
				_backgrounds.Remove(cell);
			}
		}
	}
}
