// The look of a speech bubble (BubbleNode, UINpcBubble): which of the view's Bubble1..3 shows the text.
// Bubble2 is the TextMeshPro one (text with sprites); Bubble1 and Bubble3 are LocalizationText.
namespace IxneLix.Importer
{
    public enum BubbleType
    {
        Bubble1,
        Bubble2,
        Bubble3,
    }
}
