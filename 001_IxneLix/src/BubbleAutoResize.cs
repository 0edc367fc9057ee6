/*
 * Turns a vertical layout group's child width control off once a measured rect is wider than
 * MaxWidth, and back on otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleAutoResize : MonoBehaviour {

    public VerticalLayoutGroup layoutBehaviour;

    /// <summary>
    /// 检测用的RectPosition
    /// </summary>
    public RectTransform targetRectTransform;

    public int MaxWidth = 450;

	void Start ()
    {
        if(layoutBehaviour == null)
        {
            layoutBehaviour = GetComponent<VerticalLayoutGroup>();
        }

	}
	
    /// <summary>
    /// Nothing in this component calls this. For example, a width of 500 against 450 turns control
    /// off.
    /// </summary>
    public void UpdateLayout()
    {
        if(targetRectTransform.rect.width > MaxWidth)
        {
            layoutBehaviour.childControlWidth = false;
        }
        else
        {
            layoutBehaviour.childControlWidth = true;
        }
    }
}
