/*
 * Fills one statistics row: the object's own Text holds the title, and its LevelInfoDes child
 * holds the value.
 */
using UnityEngine;
using UnityEngine.UI;

using IxneLix.Common.Utility;

public class EditorBIItem : MonoBehaviour
{
    public Text lblTitle;
    public Text lblDes;

    void Awake()
    {
        lblTitle = GetComponent<Text>();
        lblDes = transform.Find("LevelInfoDes").GetComponent<Text>();
    }

    public void SetDes(string title,string des)
    {
        lblTitle.text = title;
        lblDes.text = des;
    }
}
