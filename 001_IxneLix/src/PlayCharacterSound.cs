/*
 * Plays a sound by posting the given name as a Wwise event.
 */
using UnityEngine;
using IxneLix;

public class PlayCharacterSound : MonoBehaviour
{
    public void PlaySound(string sound)
    {
        WwiseInterface.PostEventByName(sound);
    }
}
