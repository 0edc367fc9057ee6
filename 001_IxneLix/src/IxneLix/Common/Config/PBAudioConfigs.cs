/*
 * The audio config table (the sounds AudioMgr plays by id).
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    [XmlType("PBAudioConfigs")]
    [ProtoContract()]
    public class PBAudioConfigs
    {
        /// <summary>
        /// XmlElement on a list writes each entry as its own repeated audio_configs element, with
        /// no wrapping element.
        /// </summary>
        [XmlElement("audio_configs")]
        [ProtoMember(1)]
        public List<PBAudioConfig> audio_configs
        {
            get { return _audio_configs; }
            set { _audio_configs = value; }
        }
        /// <summary>
        /// The list starts empty, not null, so a fresh table can be added to or looped over at
        /// once.
        /// </summary>
        private List<PBAudioConfig> _audio_configs = new List<PBAudioConfig>();
    }
}
