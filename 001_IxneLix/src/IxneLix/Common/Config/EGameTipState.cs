/*
 * Names the tip or panel states the game signals, from room events such as entering, leaving,
 * disbanding or closing a room to shop and pack panel transitions. E_Tip_None at zero is the unset
 * value, and the wire carries the integers 0 to 13.
 */
using ProtoBuf;
namespace IxneLix.Common.Config{
	[global::ProtoBuf.ProtoContract()]
	public enum EGameTipState
	{
		
		[global::ProtoBuf.ProtoEnum(Name="E_Tip_None", Value=0)]
		E_Tip_None = 0,
		
		[global::ProtoBuf.ProtoEnum(Name="E_Tip_ChangeAcc", Value=1)]
		E_Tip_ChangeAcc = 1,
		
		[global::ProtoBuf.ProtoEnum(Name="E_Tip_EnterRoom", Value=2)]
		E_Tip_EnterRoom = 2,
		
		[global::ProtoBuf.ProtoEnum(Name="E_Tip_LeaveRoom", Value=3)]
		E_Tip_LeaveRoom = 3,
		
		[global::ProtoBuf.ProtoEnum(Name="E_Tip_DisbandRoom", Value=4)]
		E_Tip_DisbandRoom = 4,
		
		[global::ProtoBuf.ProtoEnum(Name="E_Tip_CloseRoom", Value=5)]
		E_Tip_CloseRoom = 5,
		
		[global::ProtoBuf.ProtoEnum(Name="E_Tip_DisConnect", Value=6)]
		E_Tip_DisConnect = 6,
		
		/// <summary>
		/// From 7 onward the names drop the E_Tip_ prefix, but the numbering stays contiguous.
		/// Protobuf matches on the number, so members can be renamed without breaking stored data.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name="E_ShopPanelToMainPanel", Value=7)]
		E_ShopPanelToMainPanel = 7,
		
		[global::ProtoBuf.ProtoEnum(Name="E_ShopPanelToBackPackPanel", Value=8)]
		E_ShopPanelToBackPackPanel = 8,
		
		[global::ProtoBuf.ProtoEnum(Name="E_ShopPanelOpenSingle", Value=9)]
		E_ShopPanelOpenSingle = 9,
		
		[global::ProtoBuf.ProtoEnum(Name="E_PackPanelOpenSingle", Value=10)]
		E_PackPanelOpenSingle = 10,
		
		[global::ProtoBuf.ProtoEnum(Name="E_Show_Diamond_Panel", Value=11)]
		E_Show_Diamond_Panel = 11,
		
		[global::ProtoBuf.ProtoEnum(Name="E_Show_GoldBean_Panel", Value=12)]
		E_Show_GoldBean_Panel = 12,
		[global::ProtoBuf.ProtoEnum(Name="E_Show_RoomCard_Panel", Value=13)]
		E_Show_RoomCard_Panel = 13,
	}
}
