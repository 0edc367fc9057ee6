/*
 * Singleton cache that reads character animation records from the "character_animations" XML on
 * construction, keyed by record id, and separately keeps a prefab name per id set through
 * SavePrefab.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Match3;

namespace IxneLix.AurorNode
{
    public class CharacterAnimtions : SingletonBase<CharacterAnimtions>
    {
        private readonly Dictionary<string, PBCharacterAnimation> _characterAnims =
            new Dictionary<string, PBCharacterAnimation>();

        private readonly Dictionary<int, string> _characterPrefabs = new Dictionary<int, string>();

        public CharacterAnimtions()
        {
            Load();
        }

        public List<string> GetNodeAnimNames(AurorNodeBase aurorNode)
        {
            return new List<string>();
        }

        public void SavePrefab(int id, string name)
        {
            _characterPrefabs[id] = name;
        }

        public string GetPrefab(int id)
        {
            string prefab;
            // Unknown ids leave prefab null, so null is returned.
            _characterPrefabs.TryGetValue(id, out prefab);
            return prefab;
        }

        public void Reload()
        {
            // Only the animation records are reloaded, and saved prefab names are kept; clearing
            // first avoids duplicate-key errors from Load.
            _characterAnims.Clear();
            Load();
        }

        private List<string> GetAnims(string prefab)
        {
            if (string.IsNullOrEmpty(prefab))
                return new List<string>();

            List<string> anims;
            PBCharacterAnimation characterAnim;
            if (_characterAnims.TryGetValue(prefab, out characterAnim))
            {
                // Returns the stored list itself, so changes by a caller alter the cache; unknown
                // or empty prefab names give a new empty list.
                anims = characterAnim.animations;
            }
            else
            {
                anims = new List<string>();
            }
            return anims;
        }

        private void Load()
        {
            PBCharacterAnimations animations = MatchGame.MatchEditor.PathUtility.GetXmlPath("character_animations").LoadPbFromXmlFile<PBCharacterAnimations>();
            foreach(var anim in animations.pb_animations)
            {
                // Add throws if two records share an id.
                _characterAnims.Add(anim.id, anim);
            }
        }
    }
}
