/*
 * The mouse button a brush or palette handler acts on. The pointer handlers hand it Unity's
 * PointerEventData.InputButton as it is, so it converts from that implicitly and keeps the same
 * numbers (left 0, right 1, middle 2); handlers compare it with its named values or with 0 (left).
 * Left, LeftMouseButton and EEditorSimulateMouseButton_Left are the same button.
 */
using UnityEngine.EventSystems;

namespace MatchGame.MatchEditor
{
    public struct eEditorSimulateMouseButton
    {
        public static readonly eEditorSimulateMouseButton Left = new eEditorSimulateMouseButton((int)PointerEventData.InputButton.Left);
        public static readonly eEditorSimulateMouseButton Right = new eEditorSimulateMouseButton((int)PointerEventData.InputButton.Right);
        public static readonly eEditorSimulateMouseButton LeftMouseButton = Left;
        public static readonly eEditorSimulateMouseButton EEditorSimulateMouseButton_Left = Left;

        private readonly int _value;

        private eEditorSimulateMouseButton(int value)
        {
            _value = value;
        }

        public static implicit operator eEditorSimulateMouseButton(PointerEventData.InputButton button)
        {
            return new eEditorSimulateMouseButton((int)button);
        }

        public static bool operator ==(eEditorSimulateMouseButton a, eEditorSimulateMouseButton b)
        {
            return a._value == b._value;
        }

        public static bool operator !=(eEditorSimulateMouseButton a, eEditorSimulateMouseButton b)
        {
            return a._value != b._value;
        }

        public static bool operator ==(eEditorSimulateMouseButton a, int b)
        {
            return a._value == b;
        }

        public static bool operator !=(eEditorSimulateMouseButton a, int b)
        {
            return a._value != b;
        }

        public override bool Equals(object obj)
        {
            return obj is eEditorSimulateMouseButton && ((eEditorSimulateMouseButton)obj)._value == _value;
        }

        public override int GetHashCode()
        {
            return _value;
        }

        public override string ToString()
        {
            return ((PointerEventData.InputButton)_value).ToString();
        }
    }
}
