/*
 * Places a wall on a cell edge. It offsets by half a cell toward the side, turns left and right
 * walls 90 degrees, and after loading rewrites the signs of the skeleton child "0" to suit the
 * orientation.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplayWall : DisplayBlock
	{
		public void SetPosition(Vector3 pos, eWallSide side)
		{
			// Keeps the child's offset sizes but forces x negative, and y negative for up/down
			// walls or positive for left/right ones. For example, (3,-2) on a Right wall becomes
			// (-3,2).
			m_spine.AddLoadedCallBack(s => {
				Transform animObj = s.SpineObj.transform.Find("0");
				if (animObj != null)
				{
					Vector3 localPos = animObj.localPosition;
					float x = Mathf.Abs(localPos.x);
					float y = Mathf.Abs(localPos.y);

					switch (side)
					{
						case eWallSide.Up:
						case eWallSide.Down:
							animObj.localPosition = new Vector3(-x, -y);
							break;
						case eWallSide.Right:
						case eWallSide.Left:
							animObj.localPosition = new Vector3(-x, y);
							break;
					}
				}
			});
			
			// For example, an Up wall moves to pos plus half a CellSize upward, onto the top edge.
			switch (side)
			{
				case eWallSide.Up:
					MoveController.ImmediatelyMoveTo(pos + Vector3.up * GameSingletonBase<LevelDisplayController>.Inst.CellSize / 2);
					break;
				case eWallSide.Right:
					MoveController.ImmediatelyMoveTo(pos + Vector3.right * GameSingletonBase<LevelDisplayController>.Inst.CellSize / 2);
					this.transform.localRotation = Quaternion.Euler(0, 0, 90);
					break;
				case eWallSide.Down:
					MoveController.ImmediatelyMoveTo(pos + Vector3.down * GameSingletonBase<LevelDisplayController>.Inst.CellSize / 2);
					break;
				case eWallSide.Left:
					MoveController.ImmediatelyMoveTo(pos + Vector3.left * GameSingletonBase<LevelDisplayController>.Inst.CellSize / 2);
					this.transform.localRotation = Quaternion.Euler(0, 0, 90);
					break;
			}
		}

		public override void SetPosition(Vector3 pos)
		{
			// ChipOwner must be a ChipWall to supply the side.
			eWallSide side = (ChipOwner as ChipWall).Side;
			SetPosition(pos, side);
		}
	}
}
