/*
 * Command objects with Do and Undo. The chip operations carry the grid cell X, Y and the ChipLayer
 * they act on.
 */
namespace MatchGame.MatchEditor
{
    public abstract class EditorOperation
    {
        public abstract void Do();

        //撤销
        public abstract void Undo();
    }

    /// <summary>
    /// Base for chip operations; holds the cell coordinates and layer that subclasses target.
    /// </summary>
    public abstract class EditorOperationForClip : EditorOperation
    {
        public int X;
        public int Y;
        public int ChipLayer;
    }

    public class EditorOperationAddChip : EditorOperationForClip
    {
        public override void Do()
        {
        }

        public override void Undo()
        {
        }
    }

    public class EditorOperationRemoveChip : EditorOperationForClip
    {
        public override void Do()
        {

        }

        public override void Undo()
        {

        }
    }

    public class EditorOperationChangeChipLayer : EditorOperationForClip
    {
        public override void Do()
        {

        }

        public override void Undo()
        {

        }
    }
}
