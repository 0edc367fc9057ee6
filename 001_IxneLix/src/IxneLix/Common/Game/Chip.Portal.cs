/*
 * A portal holds a fixed destination position and an assignable cell, and its Setup does nothing.
 */
namespace IxneLix.Common.Game
{
    public class Portal
    {
        public Portal(Position pos)
        {
            DestPos = pos;
        }

        public ICell Cell { get; set; }
        public Position DestPos { get; private set; }

        public void Setup()
        {
        }
    }
}
