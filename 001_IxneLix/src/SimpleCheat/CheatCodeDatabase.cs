/*
 * Asset holding the configured cheat commands, plus a SetLevel handler that loads the named
 * level's config into the profile and selects its chapter.
 */
using IxneLix;
using IxneLix.Common.Game;
using IxneLix.SceneResLoad;
using UnityEngine;

namespace SimpleCheat
{
    //指令ScriptableObject
    [CreateAssetMenu(menuName = "SimpleCheat/Create CheatCodeDatabase")]
    public class CheatCodeDatabase : ScriptableObject
    {
        [SerializeField]
        public CommandRegistration[] cheatCodesConfiguration;

        public void SetLevel(string[] args)
        {
            if (args.Length == 0)
            {
                Debug.LogWarning("SetLevel: missing level name argument");
                return;
            }
            var name = args[0];
            // The first argument is the level name, used both for the config lookup and to find
            // the matching level in LevelManager.
            var levelData = AppFacade.Instance.gameConfigManager.GetXmlByName<IxneLix.Common.Config.PBLevelSetting>(name);
            SingletonBase<GlobalProfileData>.GetInstance().SetLevelData(levelData);
            // A game's level scene loads the chapter's level: the chapter of the named level is the one to play.
            foreach (var level in SingletonBase<LevelManager>.GetInstance().Levels.Values)
            {
                if (level.name == name)
                {
                    // Every level with this name calls SetChapter, so with duplicate names the
                    // last one visited wins.
                    SingletonBase<PlayerData>.GetInstance().SetChapter(level.id);
                }
            }
        }
    }
}
