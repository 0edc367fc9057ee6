/*
 * Outlines a group of cells with a LineRenderer. OnStart takes the corner points from
 * GetTipsFramePositions and feeds them to the line found under the Effect particle. The tracer
 * starts at the first cell's top-left corner and walks the boundary clockwise, adding a point at
 * each turn, until it heads up again at the start cell.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class DisplaySwapTipEffect : DisplayObject
	{
		public ParticleInstance Effect = null;
		public Position[] CellPoss;

		public override void OnStart()
		{
			// Effect must be assigned and contain a LineRenderer before Start runs.
			LineRenderer line = Effect.rootTran.GetComponentInChildren<LineRenderer>();
			List<Vector3> framePoses = GetTipsFramePositions(CellPoss);
            line.positionCount = framePoses.Count;
			line.SetPositions(framePoses.ToArray());
		}

		private List<Vector3> GetTipsFramePositions(Position[] cellPoss)
		{
			// Sorts the CellPoss array in place. The comparer's first element becomes the start
			// cell, and tracing stops only when it is reached again while heading Top. cellPoss
			// must not be empty.
			System.Array.Sort(cellPoss, new PositionComparer());

			List<Vector3> framePoints = new List<Vector3>();

			// Half a cell, so ±cellSize from a cell center reaches its corners.
			float cellSize = GameSingletonBase<LevelDisplayController>.Inst.CellSize * 0.5f;
			Position startPos = cellPoss[0];
			framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(-cellSize, cellSize, 0));

			// side is the current direction of travel; tracing starts by heading right along the
			// top edge.
			ESide side = ESide.Side_Right;
			while (!(side == ESide.Side_Top && startPos == cellPoss[0]))
			{
				// Heading right: if both Right and UpRight exist, the outline turns up at this
				// cell's top-right corner. If only Right exists, it keeps going. With no Right, it
				// turns down at the top-right corner.
				if (side == ESide.Side_Right)
				{
					if (System.Array.IndexOf(cellPoss, startPos.Right) >= 0)
					{
						if (System.Array.IndexOf(cellPoss, startPos.UpRight) >= 0)
						{
							framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(cellSize, cellSize, 0));
							side = ESide.Side_Top;
							startPos = startPos.Right;
						}
						else
						{
							startPos = startPos.Right;
						}
						
					}
					else
					{
						framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(cellSize, cellSize, 0));
						side = ESide.Side_Bottom;
					}
				}
				else if (side == ESide.Side_Bottom)
				{
					// Heading down the right edge: with DownRight it turns right at the
					// bottom-right corner and steps diagonally. With only Down it continues;
					// otherwise it turns left there.
					if (System.Array.IndexOf(cellPoss, startPos.Down) >= 0)
					{
						if (System.Array.IndexOf(cellPoss, startPos.DownRight) >= 0)
						{
							framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(cellSize, -cellSize, 0));
							side = ESide.Side_Right;
							startPos = startPos.DownRight;
						}
						else
						{
							startPos = startPos.Down;
						}
						
					}
					else
					{
						framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(cellSize, -cellSize, 0));
						side = ESide.Side_Left;
					}
				}
				else if(side == ESide.Side_Left)
				{
					// Heading left along the bottom edge: with DownLeft it turns down at the
					// bottom-left corner. With only Left it continues; otherwise it turns up
					// there.
					if (System.Array.IndexOf(cellPoss, startPos.Left) >= 0)
					{
						if (System.Array.IndexOf(cellPoss, startPos.DownLeft) >= 0)
						{
							framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(-cellSize, -cellSize, 0));
							side = ESide.Side_Bottom;
							startPos = startPos.DownLeft;
						}
						else
						{
							startPos = startPos.Left;
						}
					}
					else
					{
						framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(-cellSize, -cellSize, 0));
						side = ESide.Side_Top;
					}
				}
				else if(side == ESide.Side_Top)
				{
					// Heading up the left edge: with UpLeft it turns left at the top-left corner.
					// With only Up it continues; otherwise it turns right there.
					if (System.Array.IndexOf(cellPoss, startPos.Up) >= 0)
					{
						if (System.Array.IndexOf(cellPoss, startPos.UpLeft) >= 0)
						{
							framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(-cellSize, cellSize, 0));
							side = ESide.Side_Left;
							startPos = startPos.UpLeft;
						}
						else
						{
							startPos = startPos.Up;
						}
					}
					else
					{
						framePoints.Add(GameSingletonBase<LevelDisplayController>.Inst.GetPos(startPos) + new Vector3(-cellSize, cellSize, 0));
						side = ESide.Side_Right;
					}
				}
			}
			// A single cell yields four points: top-left, top-right, bottom-right, bottom-left.
			return framePoints;
		}
	}
}
