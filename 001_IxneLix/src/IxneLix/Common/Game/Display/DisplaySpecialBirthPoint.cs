/*
 * Birth point display for a cell with special chips. On start it subscribes to spawn, wait-state
 * and goal-panel events. Once the skeleton loads, it spawns hidden child chip displays at
 * placeholders and poses the skeleton at the start of "begin". The goal-panel event plays "begin"
 * and reveals the children. Spawns from its cell play "fire" once begin has played, plus an effect
 * at most once per wait state.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplaySpecialBirthPoint : DisplayChipContainer
	{
		[System.NonSerialized]
		public ICell CellOwner = null;

		/// <summary>
		/// Cleared on entering the wait state, so the fire effect plays at most once between wait
		/// states.
		/// </summary>
		private bool _hasBirthPlayEffect = false;
		/// <summary>
		/// Set when the goal-panel event plays "begin". Until then, spawns show no "fire"
		/// animation.
		/// </summary>
		private bool _hasPlayBeginAnim = false;


		public override void OnStart()
		{
			SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipSpawnFromBirthPoint += OnCellChipSpawnFromBirthPoint;
			SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter += OnEnterWait;
			ClientEventHelper.RegisterEvent(GameEventID.E_Game_ShowGamePanelGoal, OnGoalPanelClosed);
			m_spine.AddLoadedCallBack((s) => 
			{
				SpawnBirthChips();

				// Applies "begin" at time zero, then clears the tracks, so the skeleton holds that
				// pose without playing on.
				s.SpineAnimation.AnimationState.SetAnimation(0, "begin", false);
				s.SpineAnimation.Update(0f);
				s.SpineAnimation.LateUpdate();
				s.SpineAnimation.AnimationState.ClearTracks();
			});
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_ShowGamePanelGoal, OnGoalPanelClosed);
		}

		private void OnGoalPanelClosed(ClientEvent eve)
		{
			WwiseInterface.PostEvent(AK.EVENTS.SE_ELEMENT_BIRTH_START);
			// The callback given to DoAnim shows each child and fades it in over 0.2.
			AnimController.DoAnim("begin", false, (s) =>
			{
				for (int i = 0; i < _Children.Count; i++)
				{
					_Children[i].ShowChip();
					_Children[i].FadeIn(0.2f);
				}
			});
			_hasPlayBeginAnim = true;
		}

		private void OnEnterWait()
		{
			_hasBirthPlayEffect = false;
		}

		/// <summary>
		/// Picks the placeholder group by chip count: 3 or more uses "chip3", 2 uses "chip2", 1
		/// uses "chip1". No chips, or a missing group, spawns nothing.
		/// </summary>
		private void SpawnBirthChips()
		{
			if (null == CellOwner.BirthPoint.SpecialChips || CellOwner.BirthPoint.SpecialChips.Count == 0)
				return;

			DisplayChipPlaceholder[] placeholders = null;

			if (CellOwner.BirthPoint.SpecialChips.Count >= 3)
			{
				Transform chipParent = m_spine.SpineObj.transform.Find("chip3");	//根据数量不同放置点会不一样
				if (null != chipParent)
					placeholders = chipParent.GetComponentsInChildren<DisplayChipPlaceholder>();
			}
			else if (CellOwner.BirthPoint.SpecialChips.Count == 2)
			{
				Transform chipParent = m_spine.SpineObj.transform.Find("chip2");	//根据数量不同放置点会不一样
				if (null != chipParent)
					placeholders = chipParent.GetComponentsInChildren<DisplayChipPlaceholder>();
			}
			else
			{
				Transform chipParent = m_spine.SpineObj.transform.Find("chip1");	//根据数量不同放置点会不一样
				if (null != chipParent)
					placeholders = chipParent.GetComponentsInChildren<DisplayChipPlaceholder>();
			}

			if (null == placeholders)
				return;

			// Placeholder i gets SpecialChips[i], so the chip list must be at least as long as the
			// group. With four chips and three "chip3" placeholders, the fourth chip is not shown.
			for (int i = 0; i < placeholders.Length; i++)
			{
				DisplayChip displayChip = placeholders[i].SpawnChip(CellOwner.BirthPoint.SpecialChips[i]);
				_Children.Add(displayChip);
				// Hidden until the goal-panel event reveals it.
				displayChip.HideChip();
			}
		}

        /// <summary>
        /// Sits on the side opposite to gravity and is rotated by gravity. CellOwner must be set.
        /// </summary>
        public override void SetPosition(Vector3 pos)
        {
            MoveController.ImmediatelyMoveTo(GetPositionByGravity(pos, PositionUtils.GetNegativeGravity(CellOwner.Gravity)));
            m_spine.SetRotation(GetRotationByGravity(CellOwner.Gravity));
        }

		/// <summary>
		/// Ignores spawns from other cells.
		/// </summary>
		private void OnCellChipSpawnFromBirthPoint(ICell cell, ICellChip chip, IMoveProgress moveProgress)
        {
			if (CellOwner != cell)
				return;

			if (_hasPlayBeginAnim)
			{
				AnimController.DoAnim("fire", false, null);
			}

			if (!_hasBirthPlayEffect)
			{
				ParticleInstance effectInstance = LevelDisplayController.ShowEffect("fx_special_portal_fire", transform.position, 2f);
				effectInstance.SetRotation(transform.rotation);
                _hasBirthPlayEffect = true;
            }
        }
    }
}
