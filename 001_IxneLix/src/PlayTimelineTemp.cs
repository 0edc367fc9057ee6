/*
 * Has no behavior: its Start and OnGUI handlers are both empty.
 */
using UnityEngine;
using UnityEngine.Playables;

public class PlayTimelineTemp : MonoBehaviour
{
    public PlayTimelineTemp()
    {
    }

    private void Start()
    {
    }

    private void OnGUI()
    {
    }
}
