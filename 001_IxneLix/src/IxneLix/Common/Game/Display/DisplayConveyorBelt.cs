/*
 * Renders one conveyor belt cell. Initialize derives a Direction from the previous, current and
 * next belt positions. OnStart turns it into a skin (straight middle or turning end), a fire
 * animation and a flip and rotation. Where the previous belt cell is not adjacent, portal displays
 * with a shared index are spawned at both ends. The spine stays paused except during Move, which
 * either slides chips to the adjacent cell or, across a portal, shows a masked chip entering the
 * target while a temporary copy leaves the source.
 */
using IxneLix.Common.Config;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplayConveyorBelt : DisplayChip
	{
		/// <summary>
		/// Values 1 to 4 are straight steps. A turn is encoded as entry step times 10 plus exit
		/// step, so Left then Bottom gives 14, LeftBottom.
		/// </summary>
		public enum Direction
		{
			None = 0,
			Left = 1,
			Right = 2,
			Top = 3,
			Bottom = 4,
			LeftBottom = 14,
			LeftTop = 13,
			RightBottom = 24,
			RightTop = 23,
			TopLeft = 31,
			TopRight = 32,
			BottomLeft = 41,
			BottomRight = 42,
		}

		Direction _Direction;

        public DisplayPortalIn DisplayPortalIn { get; private set; }
        public DisplayPortalOut DisplayPortalOut { get; private set; }

		string _FireName;
		private void StopAnim()
		{
			m_spine.AddLoadedCallBack(s=>
			{
				s.SpineAnimation.timeScale = 0;
			});
		}

		public void StartAnim()
		{
			m_spine.AddLoadedCallBack(s =>
			{
				s.SpineAnimation.timeScale = 1;
			});
		}

		public override void Initialize(ICellChip chip)
		{
			base.Initialize(chip);

			var path = chip as ChipConveyorBelt;
			// A belt end with no previous or next cell falls back to Right.
			if (path.Prev == null || path.Next == null)
			{
				_Direction = Direction.Right;
				return;
			}

			_Direction = GetDirection(path.Prev.Cell.Pos, chip.Cell.Pos,path.Next.Cell.Pos);
		}

		public override void OnStart()
		{
			base.OnStart();

			// Values below 10 are straight runs using the middle skin and the fire animation.
			// Turns use the end skin and fire2.
			SetSkin((int)_Direction < 10 ? "middle" : "end");

			_FireName = (int)_Direction < 10 ? "fire" : "fire2";

			m_spine.AddLoadedCallBack(s =>
			{
				s.AnimaState.SetAnimation(0,_FireName,true);
			});

			// Paused from the start. Move resumes the animation for the length of a move.
			StopAnim();

			// Each direction is drawn by flipping and rotating the same artwork. LeftBottom uses
			// it unchanged.
			switch (_Direction)
			{
				case Direction.Left:
					SetFlipX(false);
					SetFlipY(true);
					break;
				case Direction.Right:
					SetFlipX(true);
					SetFlipY(false);
					break;
				case Direction.Top:
					SetFlipX(true);
					SetFlipY(false);
					m_spine.SetRotation(Quaternion.Euler(0, 0, 90));
					break;
				case Direction.Bottom:
					SetFlipX(false);
					SetFlipY(true);
					m_spine.SetRotation(Quaternion.Euler(0, 0, 90));
					break;
				case Direction.LeftBottom:
					break;
				case Direction.BottomRight:
					SetFlipX(true);
					SetFlipY(true);
					m_spine.SetRotation(Quaternion.Euler(0, 0, -90));
					break;
				case Direction.RightTop:
					m_spine.SetRotation(Quaternion.Euler(0, 0, 180));
					break;
				case Direction.TopLeft:
					m_spine.SetRotation(Quaternion.Euler(0, 0, 270));
					break;
				case Direction.TopRight:
					SetFlipX(false);
					SetFlipY(true);
					m_spine.SetRotation(Quaternion.Euler(0, 0, 270));
					break;
				case Direction.RightBottom:
					SetFlipX(false);
					SetFlipY(true);
					m_spine.SetRotation(Quaternion.Euler(0, 0, 180));
					break;
				case Direction.BottomLeft:
					SetFlipX(false);
					SetFlipY(true);
					m_spine.SetRotation(Quaternion.Euler(0, 0, 90));
					break;
				case Direction.LeftTop:
					SetFlipX(false);
					SetFlipY(true);
					break;
				default:
					break;
			}

			var path = ChipOwner as ChipConveyorBelt;
			if (path.Prev != null) // 没有前一个节点就没门
            {
				var prePos = path.Prev.Cell.Pos;
				var pos = path.Cell.Pos;
				// A previous cell that is not a direct neighbour means the belt jumps, so a portal
				// marks each end. Both portals get the same index.
				if (!IsNeighborPos(prePos, pos)) 
				{
					var index = GameSingletonBase<Spawner>.Inst.GetPortalIndex();
					DisplayPortalOut = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplayPortalOut>("portal_in");
					DisplayPortalOut.Index = index;
					DisplayPortalOut.SetPosition(GameSingletonBase<LevelDisplayController>.Inst.GetPos(pos), GetSide());

					// The portal-in is only created if the previous belt already has a display in
					// DisplayContent. It is stored on that belt so the belt's Move shows its
					// effect.
					var preDisplayCB = GetDisplayConveyorBelt(path.Prev.Cell);
					if (preDisplayCB != null)
                    {
						var displayPortalIn = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplayPortalIn>("portal_in");
						displayPortalIn.Index = index;
						displayPortalIn.SetPosition(GameSingletonBase<LevelDisplayController>.Inst.GetPos(prePos), preDisplayCB.GetSide());
						preDisplayCB.DisplayPortalIn = displayPortalIn;
					}
				}
            }
		}

        private Direction GetDirection(Position prePos, Position pos, Position nextPos)
		{
			// Moving leftward and then downward gives pre Left (1) and next Bottom (4), which
			// combine to 14.
			var pre = GetDirection(prePos, pos);
			var next = GetDirection(pos, nextPos);
			// A step between non-neighbours (a portal jump) gives None, so the other step decides
			// alone. Equal steps are a straight run.
			if (pre == Direction.None)
				return next;
			if (next == Direction.None)
				return pre;

			if (pre == next)
				return pre;

			return (Direction)((int)pre * 10 + (int)next);
		}

		private Direction GetDirection(Position prePos, Position pos)
		{
			if (pos.IsLeftNeighborOf(prePos))
				return Direction.Left;
			if (pos.IsRightNeighborOf(prePos))
				return Direction.Right;
			if (pos.IsUpNeighborOf(prePos))
				return Direction.Top;
			if (pos.IsDownNeighborOf(prePos))
				return Direction.Bottom;

			return Direction.None;
		}

        private bool IsNeighborPos(Position pos1, Position pos2)
        {
			return pos1.IsLeftNeighborOf(pos2) || pos1.IsRightNeighborOf(pos2) || pos1.IsUpNeighborOf(pos2) || pos1.IsDownNeighborOf(pos2);
        }

		private DisplayConveyorBelt GetDisplayConveyorBelt(ICell cell)
        {
			var cb = cell.GetChipByType(EChipType.CT_ConveyorBelt);
			if (cb != null)
				return SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cb) as DisplayConveyorBelt;
			return null;
        }

		/// <summary>
		/// Returns Side_None when the cell has no belt display.
		/// </summary>
		private ESide GetSide(ICell cell)
        {
			var displayCB = GetDisplayConveyorBelt(cell);
			if (displayCB != null)
				return displayCB.GetSide();
			else
				return ESide.Side_None;
		}

		/// <summary>
		/// Reduces a direction to its entry step: LeftTop and LeftBottom both give Side_Left, and
		/// None gives Side_None.
		/// </summary>
		private ESide GetSide()
        {
			switch (_Direction)
			{
				case Direction.Left:
				case Direction.LeftTop:
				case Direction.LeftBottom:
					return ESide.Side_Left;
				case Direction.Right:
				case Direction.RightTop:
				case Direction.RightBottom:
					return ESide.Side_Right;
				case Direction.Top:
				case Direction.TopLeft:
				case Direction.TopRight:
					return ESide.Side_Top;
				case Direction.Bottom:
				case Direction.BottomLeft:
				case Direction.BottomRight:
					return ESide.Side_Bottom;
			}
			return ESide.Side_None;
        }


        public void Move(ICell fromCell, ICell toCell, List<ICellChip> moveChips, int beginFrame, int animFrame)
		{
            if (DisplayPortalIn != null)
				DisplayPortalIn.ShowEffect();
            if (DisplayPortalOut != null)
                DisplayPortalOut.ShowEffect();
			StartAnim();
			// The belt pauses again after animFrame frames.
			GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, ()=> 
			{
				StopAnim();
			}, animFrame);

			// For adjacent cells, each chip's display slides to the target cell over animFrame
			// frames.
			if (IsNeighborPos(fromCell.Pos, toCell.Pos))
            {
				for (int i = 0; i < moveChips.Count; i++)
				{
					var chip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(moveChips[i]);
					if (chip == null)
						continue;
					chip.MoveController.MoveTo(animFrame, GameSingletonBase<LevelDisplayController>.Inst.GetPos(toCell));
				}
			}
            else
            {
				// Across a portal, prePos is one step before the target along the target belt's
				// side, and nextPos is one step past the source along the source belt's side.
				var prePos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(PositionUtils.GetPrePosByGravity(toCell.Pos, GetSide(toCell)));
				var curPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(toCell);
				var fromCellPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(fromCell);
				var nextPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(PositionUtils.GetNextPosByGravity(fromCell.Pos, GetSide(fromCell)));
				for (int i = 0; i < moveChips.Count; i++)
				{
					var chip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(moveChips[i]);
					if (chip != null)
					{
						// The real display jumps to prePos and slides into the target, masked to
						// the target cell so it only shows inside it. The mask is cleared when the
						// move ends.
						chip.MoveController.ImmediatelyMoveTo(prePos);
						chip.SetMask(toCell);
						var q = chip.AccquireActionQueue(true, false);
						q.RunMove(animFrame, curPos);
						q.PushAction(() =>
						{
							chip.SetMask(null);
						});

						// A temporary copy slides from the source out to nextPos under the source
						// cell's mask and is then destroyed, so the chip seems to leave one portal
						// and come out of the other.
						var tmpDisplayChip = GameSingletonBase<Spawner>.Inst.SpawnChip(moveChips[i]);
						tmpDisplayChip.MoveController.ImmediatelyMoveTo(fromCellPos);
						tmpDisplayChip.SetMask(fromCell);
						q = tmpDisplayChip.AccquireActionQueue(true, false);
						q.RunMove(animFrame, nextPos);
						q.PushAction(()=>
						{
							GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(tmpDisplayChip);
						});
					}
				}
			}
		}
	}
}
