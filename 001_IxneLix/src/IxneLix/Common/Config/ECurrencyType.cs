/*
 * Lists the currencies that configuration can name. Protobuf stores the number and XML stores the
 * attribute text, so changing either one breaks existing data.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config{
	[ProtoContract()]
	[XmlType("ECurrencyType")]
	public enum ECurrencyType
	{
		
		[XmlEnum("Currency_None")]
		[ProtoEnum(Name="Currency_None", Value=0)]
		Currency_None = 0,
		
		[XmlEnum("Currency_Star")]
		[ProtoEnum(Name="Currency_Star", Value=1)]
		Currency_Star = 1,
		
		[XmlEnum("Currency_Coin")]
		[ProtoEnum(Name="Currency_Coin", Value=2)]
		Currency_Coin = 2,
	}
}
