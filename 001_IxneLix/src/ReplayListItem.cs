/*
 * List row for one replay: Start shows NameKey once, so it must be set before then, and
 * SetSelected turns the text red or black.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayListItem : MonoBehaviour
{
    private Text _text;

    [System.NonSerialized]
    public string NameKey;

    [System.NonSerialized]
    public string LevelId;

    void Start()
    {
        _text = GetComponentInChildren<Text>();
        _text.text = NameKey;
    }

    public void SetSelected(bool select)
    {
        if (select)
        {
            _text.color = Color.red;
        }
        else
        {
            _text.color = Color.black;
        }
    }
}
