/*
 * The characters loaded in the current scene, by actor id (see AurorNodeRoadmap.GetActorId).
 */
namespace IxneLix.SceneResLoad
{
    public class CharacterMgr : ActorBaseMgr<Character>
    {
        private static CharacterMgr _instance;

        public static CharacterMgr GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CharacterMgr();
            }
            return _instance;
        }

        /// <summary>
        /// Shows every character (no fade: there is no rendering).
        /// </summary>
        public void ShowActorsSmooth()
        {
            ShowAll();
        }

        public void HideActorsSmooth()
        {
            HideAll();
        }

        /// <summary>
        /// The local player is loaded once and kept for every dialogue.
        /// </summary>
        public bool NeedLoadLocalPlayer(int id)
        {
            return !Has(id);
        }
    }
}
