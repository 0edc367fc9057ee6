/*
 * Wraps the list of PayModeDetail entries that PBEquip carries as its pay field, and prints the
 * list by formatting each entry in order.
 */
using System.Collections.Generic;
using ProtoBuf;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
namespace IxneLix.Common.Config
{
    [ProtoContract]
     public partial class PayMode
    {
        public PayMode() {}
        /// <summary>
        /// Has no setter, so protobuf-net fills the list by adding to the instance created here;
        /// the initializer keeps it non-null, which list2string needs.
        /// </summary>
        private List<PayModeDetail> _pay_deta = new List<PayModeDetail>();
        [ProtoMember(1)]
        public List<PayModeDetail> pay_deta
        {
            get { return _pay_deta; }
        }
  
        public override string ToString()
        {
            return string.Format("[PayMode]{{pay_deta:{0}}}", list2string(pay_deta));
        }
        /// <summary>
        /// Joins each element's text with ", " inside brackets: two entries print as [a, b], and an
        /// empty list prints as [].
        /// </summary>
        private string list2string(System.Collections.IList list)
        {
        	int cnt = list.Count;
        	string[] out_ary = new string[cnt];
        	for(int i=0;i<cnt;++i)
        	{
        		out_ary[i] = string.Format("{0}",list[i]);
        	}
        	return "[" + string.Join(", ",out_ary) + "]"; 
        }
    }

}
