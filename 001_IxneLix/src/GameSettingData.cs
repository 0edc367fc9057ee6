/*
 * Asset with starting values for tutorial progress, gold, magic power, lives and chapter; Range
 * only clamps Inspector editing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GameSettingData", fileName = "GameSettingData")]
public class GameSettingData : ScriptableObject {
    [Range(0, 999)]public int TutorialProgress = 0;
    [Range(0, 10000)]public int Gold = 0;
    [Range(0, 10000)]public int MagicPower = 0;
    [Range(0, 5)]public int PlayerLife = 5;
    [Range(0, 999)]public int Chapter = 1;
}
