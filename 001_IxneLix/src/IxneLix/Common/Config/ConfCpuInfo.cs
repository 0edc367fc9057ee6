/*
 * One CPU entry with a cpuType, a name and an int value, stored under protobuf tags 1 to 3;
 * ToString prints all three.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - CpuInfo
	/// </summary>
	[ProtoContract()]
	public class ConfCpuInfo
	{
		
		
		/// <summary>
		/// Per its summary, the text is expected to be low, avg or high, but nothing here checks
		/// it.
		/// </summary>
		private string _cpuType;
		
		private string _name;
		
		private int _value;
		
	
		/// <summary>
		/// low;avg;high
		/// </summary>
		[ProtoMember(1)]
		public string cpuType
		{
			get	{ return _cpuType; }
			set { _cpuType = value; }
		}
		
		/// <summary>
		/// classic
		/// </summary>
		[ProtoMember(2)]
		public string name
		{
			get	{ return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// 1
		/// </summary>
		[ProtoMember(3)]
		public int value
		{
			get	{ return _value; }
			set { _value = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfCpuInfo]{{cpuType:{0}, name:{1}, value:{2}}}", cpuType, name, value);
		}
		
			
	}
}
