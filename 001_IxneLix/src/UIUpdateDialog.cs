/*
 * Hooks the close image and the cancel and retry buttons in Awake; each of the three handlers
 * hides the dialog by deactivating its game object.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIUpdateDialog : MonoBehaviour
{
    public Image closeButton;
    public Button cancleButton;
    public Button retryButton;
    

    void Awake()
    {
        EventTriggerListener.Get(closeButton.gameObject).onClick = OnClickClose;
        cancleButton.onClick.AddListener(OnClickCancle);
        retryButton.onClick.AddListener(OnClickRetry);
    }

    void OnClickCancle()
    {
        gameObject.SetActive(false);
    }

    void OnClickRetry()
    {
        OnClickCancle();
    }

    void OnClickClose(GameObject go)
    {
        OnClickCancle();
    }
}
