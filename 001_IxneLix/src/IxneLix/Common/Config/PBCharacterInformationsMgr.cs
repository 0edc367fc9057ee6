/*
 * Loads the character table once through the game config manager and keeps it two ways: a
 * dictionary by id for lookups, and the loaded list for ordered enumeration and positional reads.
 * Init must run first, because enumerating or indexing before it hits a null list.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

namespace IxneLix.Common.Config
{
    public class PBCharacterInformationsMgr : SingletonBase<PBCharacterInformationsMgr>
    {
        private const string XmlPath = "CharacterInformations";

        private List<PBCharacterInformation> _list;
        /// <summary>
        /// Filled only by Init, where Dictionary.Add throws on a repeated id, so a duplicate id in
        /// the table or a second Init call stops loading.
        /// </summary>
        private Dictionary<int, PBCharacterInformation> _elements = new Dictionary<int, PBCharacterInformation>();
        /// <summary>
        /// One shared instance is returned for every missing id, so a change made to it after one
        /// miss shows up on all later misses.
        /// </summary>
        private PBCharacterInformation _default = new PBCharacterInformation();

        public void Init()
        {
            PBCharacterInformations xml = AppFacade.Instance.gameConfigManager.GetXmlByName<PBCharacterInformations>(XmlPath);
            foreach (var element in xml.characterInfos)
            {
                _elements.Add(element.id, element);
            }
            _list = xml.characterInfos;
        }

        public PBCharacterInformation Get(int id)
        {
            PBCharacterInformation information;
            if (_elements.TryGetValue(id, out information))
            {
                return information;
            }
            else
            {
                Debug.LogError($"Can`t find PBCharacterInformation in PBCharacterInformationsMgr: " + id);
                // A miss is logged as an error but still returns a usable object; use TryGetValue
                // or ContainsKey when a miss is expected.
                return _default;
            }
        }

        public bool ContainsKey(int id)
        {
            return _elements.ContainsKey(id);
        }

        public bool TryGetValue(int id, out PBCharacterInformation value)
        {
            return _elements.TryGetValue(id, out value);
        }

        public List<PBCharacterInformation>.Enumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Position follows the table's load order, not id order; an index outside 0 to Count-1
        /// throws.
        /// </summary>
        public PBCharacterInformation this[int index] => _list[index];
    }
}
