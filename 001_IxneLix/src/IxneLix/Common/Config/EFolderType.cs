/*
 * Names folder groups for configuration data, numbered from zero, so E_Folder_Designer is what an
 * unset protobuf field reads as.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace IxneLix.Common.Config{
	[ProtoContract()]
	[XmlType("EFolderType")]
	public enum EFolderType
	{
		
		[XmlEnum("E_Folder_Designer")]
		[ProtoEnum(Name="E_Folder_Designer", Value=0)]
		E_Folder_Designer = 0,
		
		[XmlEnum("E_Folder_Main")]
		[ProtoEnum(Name="E_Folder_Main", Value=1)]
		E_Folder_Main = 1,
		
		[XmlEnum("E_Folder_Test")]
		[ProtoEnum(Name="E_Folder_Test", Value=2)]
		E_Folder_Test = 2,
	}
}
