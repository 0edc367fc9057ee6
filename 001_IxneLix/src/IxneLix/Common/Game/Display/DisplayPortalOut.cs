/*
 * Exit portal display whose skin is named after Index. When it has an owning cell, it plays the
 * portal effect as chips arrive through a straight portal link. It sits on the side opposite to
 * gravity, and each side's rotation mirrors the entrance portal's.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using System;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplayPortalOut : DisplayChip
	{
		[NonSerialized]
		public ICell CellOwner = null;
		[NonSerialized]
		public int Index;


		public override void OnStart()
		{
			SetSkin(Index.ToString());

			if (null != CellOwner)
			{
				SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipDrop += OnCellChipDrop;
			}
		}

		private void OnCellChipDrop(ICell fromCell, ICell toCell, ICellChip[] chip, int beginFrame, int animFrame, IMoveProgress moveProgress)
		{
			// Fires only when this portal's cell is the target and the source is the target's
			// straight-portal predecessor.
			if (toCell.PreStraightPortalCell == fromCell && toCell == this.CellOwner)
			{
				ShowEffect();
			}
		}

		/// <summary>
		/// The position uses the negated gravity side. Rotations are the entrance portal's turned
		/// 180 degrees; for example, bottom gravity gives 90 here, against -90 for the entrance.
		/// </summary>
		public void SetPosition(Vector3 pos, ESide side)
		{
			ESide negativeSide = PositionUtils.GetNegativeGravity(side);

			MoveController.ImmediatelyMoveTo(GetPositionByGravity(pos, negativeSide));

			switch (side)
			{
				case ESide.Side_Bottom:
					m_spine.SetRotation(Quaternion.Euler(0, 0, 90));
					break;
				case ESide.Side_Top:
					m_spine.SetRotation(Quaternion.Euler(0, 0, -90));
					break;
				case ESide.Side_Left:
					m_spine.SetRotation(Quaternion.identity);
					break;
				case ESide.Side_Right:
					m_spine.SetRotation(Quaternion.Euler(0, 0, -180));
					break;
			}
		}

		/// <summary>
		/// Without an owning cell the call does nothing.
		/// </summary>
		public override void SetPosition(Vector3 pos)
		{
            if(CellOwner != null)
			    SetPosition(pos, CellOwner.Gravity);
		}


        /// <summary>
        /// Plays the same effect as the entrance portal, at this portal's position and local
        /// rotation.
        /// </summary>
        public void ShowEffect()
        {
            ParticleInstance effectInstance = LevelDisplayController.ShowEffect("vfx_portal_in", transform.position, 2f);
            effectInstance.SetRotation(transform.localRotation);
        }
    }
}
