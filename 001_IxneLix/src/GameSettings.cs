/*
 * Project-wide UI settings asset ("GameSettings" under Resources): the scale for screens narrower
 * than 16:9 (UIAutoAdaptor) and the font texts fall back to (LocalizationText).
 */
using UnityEngine;

public class GameSettings : ScriptableObject
{
    private static GameSettings _instance;

    public float adaptScale = 1f;
    public Font defaultFont;

    public static GameSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UnityEngine.Resources.Load<GameSettings>("GameSettings");
            }
            return _instance;
        }
    }
}
