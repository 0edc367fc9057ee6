/*
 * Present in a scene when players may be owed items (for instance after an install that reset their
 * files). The player's resources live in the Lua layer, so CheckCompensation hands the check to Lua's
 * "CheckCompensation" handler.
 */
using IxneLix.Common.ClientEvents;
using UnityEngine;

public class PlayerCompensation : MonoBehaviour
{
    public static PlayerCompensation Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void CheckCompensation()
    {
        ClientEventHelper.PostEventToLua("CheckCompensation");
    }
}
