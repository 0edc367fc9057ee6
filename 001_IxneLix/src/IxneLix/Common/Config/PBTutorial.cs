/*
 * Defines one tutorial by id and folder, with a repeat flag and an ordered list of
 * PBTutorialSteps. protobuf-net reads these as fields 1 to 4. XmlSerializer reads the attributes
 * id, folder and repeat, plus repeated steps elements.
 */
using System.Collections.Generic;
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{

    [XmlTypeAttribute("PBTutorial")]
    [ProtoContract()]
    public class PBTutorial
    {
        private string _id;

        [XmlAttributeAttribute("id")]
        [ProtoMember(1)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _folder;

        [XmlAttributeAttribute("folder")]
        [ProtoMember(2)]
        public string folder
        {
            get { return _folder; }
            set { _folder = value; }
        }
        /// <summary>
        /// Starts as false; XmlSerializer reads the attribute as xs:boolean, so true, false, 1 and
        /// 0 are accepted.
        /// </summary>
        private bool _repeat = false;

        [XmlAttributeAttribute("repeat")]
        [ProtoMember(3)]
        public bool repeat
        {
            get { return _repeat; }
            set { _repeat = value; }
        }
        private List<PBTutorialSteps> _steps = new List<PBTutorialSteps>();

        /// <summary>
        /// XmlElement on the list writes each step as its own steps element directly under the
        /// tutorial, with no wrapper; list order is kept.
        /// </summary>
        [ProtoMember(4)]
        [XmlElementAttribute("steps")]
        public List<PBTutorialSteps> steps
        {
            get { return _steps; }
            set { _steps = value; }
        }

        public override string ToString()
        {
            return $"[PBTutorial]{{id:{id}, folder:{folder}, repeat:{repeat}, steps:{list2string(steps)}}}";
        }
        string list2string(System.Collections.IList list)
        {
            int size = list.Count;
            string[] array = new string[size];
            for (int i = 0; i < size; ++i)
            {
                array[i] = $"{list[i]}";
            }
            return "[" + string.Join(", ", array) + "]";
        }
    }
}
