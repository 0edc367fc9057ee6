/*
 * Fixes the numeric codes of enums that protobuf-net and XmlSerializer read and write, so each
 * member's number is part of stored data. Every ProtoEnum carries a Value equal to the member's
 * own number and a Name equal to its identifier. The XML-mapped enums add an XmlEnum with the same
 * text, so both serializers resolve a member by that number or text. Changing a number or an
 * XmlEnum string makes older data decode to a different member or, for XML, fail to read.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config {
	#region Enum

	/// <summary>
	/// Note! Every enum don't remove any entry in the middle.   
	/// Avoid any delete or  change name, in order not to break saved data.
	/// <para>1. If need remove, you can add comment，for example :Deprecated </para>
	/// <para>2. If you need change enum name, you can change the value directly, for example :EChipType(Chip, 1) --&gt; EChipType(SuperChip, 1)</para>
	/// <para>If you need add new, you can add to the bottom directly .</para> 
	/// </summary>
	[ProtoContract]
	public enum EqualityType {

		/// <summary>
		/// e_Quality_None is 0, which is also default(EqualityType) in C#, so a field that is never
		/// assigned holds this member and is written as 0.
		/// </summary>
		[ProtoEnum(Name = "e_Quality_None", Value = 0)]
		e_Quality_None = 0,

		[ProtoEnum(Name = "e_S", Value = 1)]
		e_S = 1,

		[ProtoEnum(Name = "e_A", Value = 2)]
		e_A = 2,

		[ProtoEnum(Name = "e_B", Value = 3)]
		e_B = 3,

		[ProtoEnum(Name = "e_C", Value = 4)]
		e_C = 4,
	}

	/// <summary>
	/// Note! Every enum don't remove any entry in the middle.   
	/// Avoid any delete or  change name, in order not to break saved data.
	/// <para>1. If need remove, you can add comment，for example :Deprecated </para>
	/// <para>2. If you need change enum name, you can change the value directly, for example :EChipType(Chip, 1) --&gt; EChipType(SuperChip, 1)</para>
	/// <para>If you need add new, you can add to the bottom directly .</para> 
	/// </summary>
	[ProtoContract]
	public enum EgenderType {

		/// <summary>
		/// Same pattern as above: 0 is the none entry and the C# default, so an unset gender reads
		/// as e_Gender_None.
		/// </summary>
		[ProtoEnum(Name = "e_Gender_None", Value = 0)]
		e_Gender_None = 0,

		[ProtoEnum(Name = "e_Boy", Value = 1)]
		e_Boy = 1,

		[ProtoEnum(Name = "e_Girl", Value = 2)]
		e_Girl = 2,
	}

	/// <summary>
	/// Note! Every enum don't remove any entry in the middle.   
	/// Avoid any delete or  change name, in order not to break saved data.
	/// <para>1. If need remove, you can add comment，for example :Deprecated </para>
	/// <para>2. If you need change enum name, you can change the value directly, for example :EChipType(Chip, 1) --&gt; EChipType(SuperChip, 1)</para>
	/// <para>If you need add new, you can add to the bottom directly .</para> 
	/// </summary>
	[ProtoContract]
	[XmlType("PBChipGrid")]
	public enum PBChipGrid {

		/// <summary>
		/// Values do not follow grid size. e_2x2 is 6, after e_3x3 at 5, so do not rank or compare
		/// grids by their number.
		/// </summary>
		[ProtoEnum(Name = "e_None", Value = 0)]
		[XmlEnum("e_None")]
		e_None = 0,

		[ProtoEnum(Name = "e_1x2", Value = 1)]
		[XmlEnum("e_1x2")]
		e_1x2 = 1,

		[ProtoEnum(Name = "e_2x1", Value = 2)]
		[XmlEnum("e_2x1")]
		e_2x1 = 2,

		[ProtoEnum(Name = "e_2x3", Value = 3)]
		[XmlEnum("e_2x3")]
		e_2x3 = 3,

		[ProtoEnum(Name = "e_3x2", Value = 4)]
		[XmlEnum("e_3x2")]
		e_3x2 = 4,

		[ProtoEnum(Name = "e_3x3", Value = 5)]
		[XmlEnum("e_3x3")]
		e_3x3 = 5,

		[ProtoEnum(Name = "e_2x2", Value = 6)]
		[XmlEnum("e_2x2")]
		e_2x2 = 6,

		[ProtoEnum(Name = "e_1x1", Value = 7)]
		[XmlEnum("e_1x1")]
		e_1x1 = 7,
	}

	/// <summary>
	/// Note! Every enum don't remove any entry in the middle.   
	/// Avoid any delete or  change name, in order not to break saved data.
	/// <para>1. If need remove, you can add comment，for example :Deprecated </para>
	/// <para>2. If you need change enum name, you can change the value directly, for example :EChipType(Chip, 1) --&gt; EChipType(SuperChip, 1)</para>
	/// <para>If you need add new, you can add to the bottom directly .</para> 
	/// </summary>
	[ProtoContract]
	[XmlType("EpointUI")]
	public enum EpointUI {

		/// <summary>
		/// Here XmlEnum comes before ProtoEnum, which has no effect because attribute order does
		/// not matter. Both attributes still map E_None to 0 and to the text E_None.
		/// </summary>
		[XmlEnum("E_None")]
		[ProtoEnum(Name = "E_None", Value = 0)]
		E_None = 0,

		[XmlEnum("E_Step")]
		[ProtoEnum(Name = "E_Step", Value = 1)]
		E_Step = 1,

		/// <summary>
		/// E_Item1 to E_Item3 take 2 to 4, so an item slot i from 1 to 3 corresponds to value i +
		/// 1. For example, E_Item2 is slot 2 and value 3.
		/// </summary>
		[XmlEnum("E_Item1")]
		[ProtoEnum(Name = "E_Item1", Value = 2)]
		E_Item1 = 2,

		[XmlEnum("E_Item2")]
		[ProtoEnum(Name = "E_Item2", Value = 3)]
		E_Item2 = 3,

		[XmlEnum("E_Item3")]
		[ProtoEnum(Name = "E_Item3", Value = 4)]
		E_Item3 = 4,

		[XmlEnum("E_Goal")]
		[ProtoEnum(Name = "E_Goal", Value = 5)]
		E_Goal = 5,
	}

	/// <summary>
	/// Note! Every enum don't remove any entry in the middle.   
	/// Avoid any delete or  change name, in order not to break saved data.
	/// <para>1. If need remove, you can add comment，for example :Deprecated </para>
	/// <para>2. If you need change enum name, you can change the value directly, for example :EChipType(Chip, 1) --&gt; EChipType(SuperChip, 1)</para>
	/// <para>If you need add new, you can add to the bottom directly .</para> 
	/// </summary>
	[XmlType("PhaseTaskType")]
	[ProtoContract]
	public enum PhaseTaskType {

		[XmlEnum("PhaseTask_None")]
		[ProtoEnum(Name = "PhaseTask_None", Value = 0)]
		PhaseTask_None = 0,

		/// <summary>
		/// Scenario, Exploration and MagicMoment are 1 to 3 here but 0 to 2 in TaskType, so a
		/// direct cast between the two shifts by one. For example, PhaseTask_Scenario (1) cast to
		/// TaskType gives Exploration.
		/// </summary>
		[ProtoEnum(Name = "PhaseTask_Scenario", Value = 1)]
		[XmlEnum("PhaseTask_Scenario")]
		PhaseTask_Scenario = 1,

		[XmlEnum("PhaseTask_Exploration")]
		[ProtoEnum(Name = "PhaseTask_Exploration", Value = 2)]
		PhaseTask_Exploration = 2,

		[XmlEnum("PhaseTask_MagicMoment")]
		[ProtoEnum(Name = "PhaseTask_MagicMoment", Value = 3)]
		PhaseTask_MagicMoment = 3,
	}

	#endregion
}
