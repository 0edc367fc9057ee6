/*
 * A suit expression: the animation state an actor plays and the attached effects it shows, looked
 * up by id.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Config
{
    [global::ProtoBuf.ProtoContract()]
    public class ConfSuitExpression
    {
        private int _id;
        private int _anim_state_type;
        private List<int> _effects = new List<int>();

        [global::ProtoBuf.ProtoMember(1)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        [global::ProtoBuf.ProtoMember(2)]
        public int anim_state_type
        {
            get { return _anim_state_type; }
            set { _anim_state_type = value; }
        }

        [global::ProtoBuf.ProtoMember(3)]
        public List<int> effects
        {
            get { return _effects; }
            set { _effects = value; }
        }
    }
}
