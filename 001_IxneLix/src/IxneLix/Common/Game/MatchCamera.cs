/*
 * Describes a rectangular window of the chess board in runtime coordinates and decides whether
 * every goal inside it has been cleared. Setup must run before the bounds or ContainPos are used,
 * because it fills MinPos, MaxPos and the size from the config. IsAllCollected scans the window's
 * cells for goal chips, ignoring collection chips whose cell lies inside the next camera of
 * Level.Cameras. DefaultMatchCamera covers the whole board and defers to the level goal instead.
 */
namespace IxneLix.Common.Game
{
	using IxneLix.Common.Config;

	public class MatchCamera : PBDataHandler<PBCameraInfo>
	{
		private ChessBoard _chessBoard;

		public MatchCamera(PBCameraInfo data, int index) : base(data)
		{
			Index = index;
		}

		public int Index { get; private set; }

		public Position MinPos { get; protected set; }

		public Position MaxPos { get; protected set; }

		public int Width { get; protected set; }

		public int Height { get; protected set; }
	
		public virtual void Setup(ChessBoard chessBoard)
		{
			_chessBoard = chessBoard;
			MinPos = chessBoard.RuntimePos(Data.pos_min);
			MaxPos = chessBoard.RuntimePos(Data.pos_max);
			// Bounds are inclusive, hence the +1: min X 2 and max X 5 give a width of 4.
			Width = MaxPos.X - MinPos.X + 1;
			Height = MaxPos.Y - MinPos.Y + 1;
		}

		public bool ContainPos(int x, int y)
		{
			return x >= MinPos.X && y >= MinPos.Y && x <= MaxPos.X && y <= MaxPos.Y;
		}

		public bool ContainPos(Position pos)
		{
			return ContainPos(pos.X, pos.Y);
		}

		private MatchCamera GetNextCamera()
		{
			// Index is treated as this camera's position in Level.Cameras; the last camera has no
			// next one.
			if (Index < GameSingletonBase<LevelController>.Inst.Level.Cameras.Count-1)
			{
				return GameSingletonBase<LevelController>.Inst.Level.Cameras[Index + 1];
			}
			return null;
		}

		private bool IsCollectionNextPosInNextCamera(ICell cell)
		{
			var nextCamera = GetNextCamera();
			if (nextCamera == null)
			{
				return false;
			}

			if (nextCamera.ContainPos(cell.Pos))
			{
				return true;
			}
			return false;
		}

		private bool HasGoals()
		{
			for (var i = MinPos.X; i <= MaxPos.X; i++)
			{
				for (var j = MinPos.Y; j <= MaxPos.Y; j++)
				{
					var cell = _chessBoard.GetCell(i, j);
					if (cell != null)
					{
						var node = cell.FirstChipNode;
						while (node != null)
						{
							// A collection chip counts as unfinished only when its cell is not
							// also inside the next camera; any other chip counts when the level
							// goal names it.
							if (node.Value.ChipType == EChipType.CT_Collection)
							{
								if (!IsCollectionNextPosInNextCamera(cell))
								{
									return true;
								}
							} else if (GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsGoal(node.Value))
							{
								return true;
							}

							node = node.Next;
						}
					}
				}
			}
			return false;
		}

		public virtual bool IsAllCollected()
		{
			return !HasGoals();
		}
	}

	public class DefaultMatchCamera : MatchCamera
	{
		/// <summary>
		/// Has no config data and index 0. Setup and IsAllCollected are overridden, so Data and the
		/// board scan in HasGoals are not reached through this class.
		/// </summary>
		public DefaultMatchCamera() : base(null, 0)
		{
		}

		public override void Setup(ChessBoard chessBoard)
		{
			MinPos = new Position(0, 0);
			MaxPos = new Position(chessBoard.Data.width - 1, chessBoard.Data.height - 1);
			Width = chessBoard.Data.width;
			Height = chessBoard.Data.height;
		}

		public override bool IsAllCollected()
		{
			return GameSingletonBase<LevelController>.Inst.Level.LevelGoal.IsAllCollected();
		}
	}
}
