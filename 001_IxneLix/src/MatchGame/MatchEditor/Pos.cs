/*
 * A board cell's coordinates as a key: ContentGridPanel keeps its cell views by Pos, and the edge
 * lists of EditorGridSet match entries with Equal.
 */
namespace MatchGame.MatchEditor
{
    public struct Pos
    {
        public int x;
        public int y;

        public Pos(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equal(Pos other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            return obj is Pos && Equal((Pos)obj);
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }
    }
}
