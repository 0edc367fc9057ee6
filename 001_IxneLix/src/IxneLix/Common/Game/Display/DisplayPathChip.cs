/*
 * Path tile displays that encode each tile's orientation as a Direction worked out from its
 * neighbours in the path: a single step is a value from 1 to 4, and a corner is two digits, the
 * first step times ten plus the second step. OnStart waits for the spine object to load, then
 * applies the matching flip and rotation and moves the shadow to suit. GetSide and GetNextSide
 * read the first and the last step back out as sides.
 */
using IxneLix.Common.Config;
using UnityEngine;
using Spine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayPathChip : DisplayBlock
    {
        /// <summary>
        /// In a corner value the tens digit is the step into the tile and the units digit is the
        /// step out, so LeftBottom = 14 is a Left step followed by a Bottom step.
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

        protected Direction _Direction;

        public override void Initialize(ICellChip chip)
        {
            base.Initialize(chip);

            ChipPathBase path = chip as ChipPathBase;
            // Single tiles and tiles with no neighbours default to Right.
            if (path.Count == 1 || (path.Prev == null && path.Next == null))
            {
                _Direction = Direction.Right;
            }
            else if (path.Count == 2)
            {
                // In a two-tile path both tiles take the step from the head's first cell to its
                // second.
                _Direction = GetDirection(path.Head.Path[0].Cell.Pos, path.Head.Path[1].Cell.Pos);
            }
            else if (path.Prev == null)
            {
                // The first tile uses its step toward the next tile, and the last tile below uses
                // the step from the previous tile.
                _Direction = GetDirection(chip.Cell.Pos, path.Next.Cell.Pos);
            }
            else if (path.Next == null)
            {
                _Direction = GetDirection(path.Prev.Cell.Pos, chip.Cell.Pos);
            }
            else
            {
                // A middle tile becomes a corner when its two steps differ, otherwise a straight
                // piece.
                _Direction = GetDirection(path.Prev.Cell.Pos, chip.Cell.Pos, path.Next.Cell.Pos);
            }
        }
        
        public override void OnStart()
        {
            base.OnStart();
            // Flips and rotation need the loaded spine object, so they wait for the load callback.
            m_spine.AddLoadedCallBack( s=>
            {
                SetFlipRotation();
                SetShadowOffset();
            });
        }

        void SetFlipRotation()
        {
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
                    m_spine.SetRotation(Quaternion.Euler(0, 0, 90f));
                    break;
                case Direction.Bottom:
                    SetFlipX(false);
                    SetFlipY(true);
                    m_spine.SetRotation(Quaternion.Euler(0, 0, 90f));
                    break;
                // LeftBottom uses the artwork as drawn; every other case flips or rotates it, and
                // None changes nothing.
                case Direction.LeftBottom:
                    
                    break;
                case Direction.BottomRight:
                    SetFlipX(true);
                    SetFlipY(true);
                    m_spine.SetRotation(Quaternion.Euler(0, 0, -90f));
                    break;
                case Direction.RightTop:
                    m_spine.SetRotation(Quaternion.Euler(0, 0, 180f));
                    break;
                case Direction.TopLeft:
                    m_spine.SetRotation(Quaternion.Euler(0, 0, 270f));
                    break;
                case Direction.TopRight:
                    SetFlipX(false);
                    SetFlipY(true);
                    m_spine.SetRotation(Quaternion.Euler(0, 0, 270f));
                    break;
                case Direction.RightBottom:
                    SetFlipX(false);
                    SetFlipY(true);
                    m_spine.SetRotation(Quaternion.Euler(0, 0, 180f));    
                    break;
                case Direction.BottomLeft:
                    SetFlipX(false);
                    SetFlipY(true);
                    m_spine.SetRotation(Quaternion.Euler(0, 0, 90f));    
                    break;
                case Direction.LeftTop:
                    SetFlipX(false);
                    SetFlipY(true);
                    break;
                default:
                    break;
            }
        }

        void SetShadowOffset()
        {
            Renderer shadow = GetShadow();
            if(shadow == null)
            {
                return;
            }

            Transform shadowTransform = shadow.transform;
            // Takes the magnitudes and swaps them so that posX holds the larger one: a local
            // offset of (0.1,-0.3) becomes posX 0.3 and posY 0.1, and a Left tile then places the
            // shadow at (-0.3,-0.1).
            float posX = Mathf.Abs(shadowTransform.localPosition.x);
            float posY = Mathf.Abs(shadowTransform.localPosition.y);
            if (posX < posY)
            {
                float tempPos = posX;
                posX = posY;
                posY = tempPos;
            }
            
            switch (_Direction)
            {
                case Direction.Left:
                case Direction.Right:
                    shadowTransform.localPosition = new Vector3(-posX, -posY);
                    break;
                case Direction.Top:
                case Direction.Bottom:
                    shadowTransform.localPosition = new Vector3(-posY, posX);
                    break;
                case Direction.LeftTop:
                case Direction.LeftBottom:
                    shadowTransform.localPosition = new Vector3(-posX, -posY);
                    break;
                case Direction.BottomRight:
                case Direction.TopLeft:
                case Direction.TopRight:
                    shadowTransform.localPosition = new Vector3(posY, -posX);
                    break;
                case Direction.RightTop:
                case Direction.RightBottom:
                    shadowTransform.localPosition = new Vector3(posX, posY);
                    break;
                case Direction.BottomLeft:
                    shadowTransform.localPosition = new Vector3(-posY, posX);
                    break;
            }
        }
        
        /// <summary>
        /// If either step is not to a neighbour (None), the other step is used; two equal steps
        /// stay straight; otherwise the result is combined, for example Left then Bottom gives 14.
        /// </summary>
        protected Direction GetDirection(Position prePos, Position pos, Position nextPos)
        {
            Direction dir0 = GetDirection(prePos, pos);
            Direction dir1 = GetDirection(pos, nextPos);
            if (dir0 == Direction.None)
            {
                return dir1;
            }

            if (dir1 == Direction.None)
            {
                return dir0;
            }

            if (dir0 == dir1)
            {
                return dir0;
            }

            return (Direction)((int)dir0 * 10 + (int)dir1);
        }

        /// <summary>
        /// A step moves "Left" when pos is the left neighbour of prePos; the tests run in the order
        /// left, right, up, down, and cells that are not neighbours give None.
        /// </summary>
        protected Direction GetDirection(Position prePos, Position pos)
        {
            if (pos.IsLeftNeighborOf(prePos))
            {
                return Direction.Left;
            }

            if (pos.IsRightNeighborOf(prePos))
            {
                return Direction.Right;
            }

            if (pos.IsUpNeighborOf(prePos))
            {
                return Direction.Top;
            }

            if (pos.IsDownNeighborOf(prePos))
            {
                return Direction.Bottom;
            }

            return Direction.None;
        }
        
		/// <summary>
		/// Side from the step into the tile (the tens digit of a corner), for example LeftTop gives
		/// Side_Left.
		/// </summary>
		public ESide GetSide()
    	{
    		switch (_Direction)
    		{
    			case Direction.Left:
    			case Direction.LeftBottom:
    			case Direction.LeftTop:
    				return ESide.Side_Left;
        
    			case Direction.Right:
    			case Direction.RightBottom:
    			case Direction.RightTop:
    				return ESide.Side_Right;
            
    			case Direction.Top:
    			case Direction.TopLeft:
    			case Direction.TopRight:
    				return ESide.Side_Top;

    			case Direction.Bottom:
    			case Direction.BottomLeft:
    			case Direction.BottomRight:
    				return ESide.Side_Bottom;

                default:
                    return ESide.Side_None;
    		}
    	}

		/// <summary>
		/// Side from the step out of the tile (the units digit of a corner), for example LeftTop
		/// gives Side_Top.
		/// </summary>
		public ESide GetNextSide()
    	{
    		switch (_Direction)
    		{
    			case Direction.Left:
    			case Direction.TopLeft:
    			case Direction.BottomLeft:
    				return ESide.Side_Left;
        
    			case Direction.Right:
    			case Direction.TopRight:
    			case Direction.BottomRight:
    				return ESide.Side_Right;
            
    			case Direction.Top:
    			case Direction.LeftTop:
    			case Direction.RightTop:
    				return ESide.Side_Top;

    			case Direction.Bottom:
    			case Direction.LeftBottom:
    			case Direction.RightBottom:
    				return ESide.Side_Bottom;

                default:
                    return ESide.Side_None;
    		}
    	}
    }
}
