using UnityEngine;

public class TestDaily : MonoBehaviour
{

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            IxneLix.UI.UIManager.Instance.OpenUI("UIPopUp_DailyBonus");
        }
    }
}
