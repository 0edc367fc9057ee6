// Stand-in for the Wwise sound engine's Unity API (AkSoundEngine): posting events by id or by name, setting
// states, stopping everything. No sound is played: posting an event hands out a new playing id, and the sound
// engine keeps the current state of each state group.
using System.Collections.Generic;
using UnityEngine;

public enum AKRESULT
{
    AK_Success = 1,
    AK_Fail = 2,
}

public static class AkSoundEngine
{
    public const uint AK_INVALID_PLAYING_ID = 0;

    private static uint _lastPlayingId;
    private static readonly Dictionary<uint, uint> _states = new Dictionary<uint, uint>();

    public static uint PostEvent(uint in_eventID, GameObject in_gameObjectID)
    {
        return ++_lastPlayingId;
    }

    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        return string.IsNullOrEmpty(in_pszEventName) ? AK_INVALID_PLAYING_ID : ++_lastPlayingId;
    }

    public static AKRESULT SetState(uint in_stateGroup, uint in_state)
    {
        _states[in_stateGroup] = in_state;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetState(string in_pszStateGroup, string in_pszState)
    {
        return SetState(GetIDFromString(in_pszStateGroup), GetIDFromString(in_pszState));
    }

    public static void StopAll()
    {
    }

    // Wwise's id of a name: 32-bit FNV-1 hash of the lower-case name.
    public static uint GetIDFromString(string in_pszString)
    {
        uint hash = 2166136261;
        foreach (char c in in_pszString.ToLowerInvariant())
        {
            hash = (hash * 16777619) ^ (byte)c;
        }
        return hash;
    }
}
