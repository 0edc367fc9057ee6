/*
 * Dotted outline drawn around a furniture spot, with a highlighted and a normal sprite that
 * UpdateState swaps or hides as a whole. FurnitureInstance gives each box a back reference, and a
 * click on the box pushes client event 500015 with that furniture's task ID.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using IxneLix.Common.ClientEvents;

[ExecuteInEditMode]
public class FurnitureDottedBox : MonoBehaviour, IPointerClickHandler
{
    public SpriteRenderer HighlightSprite;
    public SpriteRenderer NormalSprite;
    private FurnitureInstance _FurnitureInstance;

    public enum State
    {
        Hide,
        Highlight,
        Normal
    }

    void Awake()
    {
        // Gives the child select_box_02 a BoxCollider when it lacks one, sized to its sprite with
        // 0.2 depth, so pointer clicks can hit it.
        Transform t = transform.Find("select_box_02");
        if (t != null)
        {
            SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                BoxCollider boxCollider = sr.GetComponent<BoxCollider>();
                if (boxCollider == null)
                {
                    boxCollider = sr.gameObject.AddComponent<BoxCollider>();
                    boxCollider.size = new Vector3(sr.size.x, sr.size.y, 0.2f);
                }

                // Both outline sprites are shrunk only while they equal the child's size, so
                // repeated Awake calls under ExecuteInEditMode shrink them once: a 2 x 1 box
                // becomes 1.95 x 0.95.
                if (sr.size == HighlightSprite.size)
                {
                    HighlightSprite.size = sr.size - new Vector2(0.05f, 0.05f);
                    NormalSprite.size = sr.size - new Vector2(0.05f, 0.05f);
                }
            }
        }
    }

    public void UpdateState(State state)
    {
        switch (state)
        {
            case State.Hide:
                {
                    gameObject.SetActive(false);
                }
                break;
            case State.Highlight:
                {
                    gameObject.SetActive(true);
                    HighlightSprite.gameObject.SetActive(true);
                    NormalSprite.gameObject.SetActive(false);
                }
                break;
            case State.Normal:
                {
                    gameObject.SetActive(true);
                    HighlightSprite.gameObject.SetActive(false);
                    NormalSprite.gameObject.SetActive(true);
                }
                break;
        }
    }

    public void SetFurnitureInstance(FurnitureInstance furnitureInstance)
    {
        _FurnitureInstance = furnitureInstance;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Boxes without a FurnitureInstance ignore clicks.
        if (_FurnitureInstance != null)
        {
            ClientEventHelper.PushEvent(500015, _FurnitureInstance.TaskID);
        }
    }
}
