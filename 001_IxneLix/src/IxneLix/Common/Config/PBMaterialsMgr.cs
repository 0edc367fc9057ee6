/*
 * Loads the furniture material table and serves it by id through a dictionary and in load order
 * through the list. It keeps the same rules as the character manager: call Init once before use,
 * because a duplicate id throws while loading.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

namespace IxneLix.Common.Config
{
    public class PBMaterialsMgr : SingletonBase<PBMaterialsMgr>
    {
        private const string XmlPath = "furniture_materials";
        private List<PBMaterial> _list;
        private Dictionary<int, PBMaterial> _elements = new Dictionary<int, PBMaterial>();
        /// <summary>
        /// Shared empty material that Get returns for every unknown id, so callers can't tell a
        /// miss from a real entry without ContainsKey.
        /// </summary>
        private PBMaterial _default = new PBMaterial();

        public void Init()
        {
            PBMaterials xml = AppFacade.Instance.gameConfigManager.GetXmlByName<PBMaterials>(XmlPath);
            foreach (var material in xml.materials)
            {
                _elements.Add(material.id, material);
            }
            _list = xml.materials;
        }

        public PBMaterial Get(int id)
        {
            PBMaterial material;
            if (_elements.TryGetValue(id, out material))
            {
                return material;
            }
            else
            {
                Debug.LogError($"Can`t find PBMaterial in PBMaterialsMgr: " + id);
                // Logs the error and still returns the default, so rendering code keeps running
                // with empty material data.
                return _default;
            }
        }

        public bool ContainsKey(int id)
        {
            return _elements.ContainsKey(id);
        }

        public bool TryGetValue(int id, out PBMaterial value)
        {
            return _elements.TryGetValue(id, out value);
        }

        public List<PBMaterial>.Enumerator GetEnumerator()
        {
            // Throws before Init, since _list stays null until then.
            return _list.GetEnumerator();
        }

        public PBMaterial this[int index] => _list[index];
    }
}
