/*
 * Names the kind of each chip: the board's tiles, obstacles and collectables, and the editor's
 * brushes and markers (birth points, portals, camera areas...). Stored by number in protobuf and by name in XML.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// ProtoEnum's Value and XmlEnum's string are set apart from the C# member name. A chip saved
    /// as 23 in protobuf and one saved as "CT_Case2x2" in XML both read back as CT_Case2x2,
    /// whatever the member is called in code.
    /// </summary>
    [ProtoContract()]
    [XmlType("EChipType")]
    public enum EChipType
    {
        /// <summary>
        /// CT_None is 0, which is also the value an EChipType field holds when nothing has set it.
        /// So an unfilled chip kind reads as CT_None rather than as any real kind.
        /// </summary>
        [XmlEnum("CT_None")]
        [ProtoEnum(Name = "CT_None", Value = 0)]
        CT_None = 0,

        [XmlEnum("CT_Color")]
        [ProtoEnum(Name = "CT_Color", Value = 1)]
        CT_Color = 1,

        /// <summary>
        /// EBonusType numbers its kinds on its own, so one number means different things in the two
        /// enums. For example, 2 is CT_Bonus here and Bonus_VRocket there, so a stored number must
        /// be read with its own enum.
        /// </summary>
        [XmlEnum("CT_Bonus")]
        [ProtoEnum(Name = "CT_Bonus", Value = 2)]
        CT_Bonus = 2,

        [XmlEnum("CT_Background")]
        [ProtoEnum(Name = "CT_Background", Value = 3)]
        CT_Background = 3,

        [XmlEnum("CT_Block")]
        [ProtoEnum(Name = "CT_Block", Value = 4)]
        CT_Block = 4,

        [XmlEnum("CT_Wall")]
        [ProtoEnum(Name = "CT_Wall", Value = 5)]
        CT_Wall = 5,

        [XmlEnum("CT_Gravity")]
        [ProtoEnum(Name = "CT_Gravity", Value = 6)]
        CT_Gravity = 6,

        [XmlEnum("CT_Portal")]
        [ProtoEnum(Name = "CT_Portal", Value = 7)]
        CT_Portal = 7,

        /// <summary>
        /// Swapping two Values, such as 8 and 9, would leave XML files reading as before. It would,
        /// however, make every protobuf file already written read its CT_PortalIn chips as
        /// CT_PortalOut, and the reverse.
        /// </summary>
        [XmlEnum("CT_PortalIn")]
        [ProtoEnum(Name = "CT_PortalIn", Value = 8)]
        CT_PortalIn = 8,

        [XmlEnum("CT_PortalOut")]
        [ProtoEnum(Name = "CT_PortalOut", Value = 9)]
        CT_PortalOut = 9,

        /// <summary>
        /// The C# member name can change without touching either format, as long as both attributes
        /// keep their text and number. Changing the XmlEnum string instead means a file holding
        /// "CT_BirthPoint" no longer matches this member.
        /// </summary>
        [XmlEnum("CT_BirthPoint")]
        [ProtoEnum(Name = "CT_BirthPoint", Value = 10)]
        CT_BirthPoint = 10,

        [XmlEnum("CT_BirthPointLoop")]
        [ProtoEnum(Name = "CT_BirthPointLoop", Value = 11)]
        CT_BirthPointLoop = 11,

        [XmlEnum("CT_BirthPointWeight")]
        [ProtoEnum(Name = "CT_BirthPointWeight", Value = 12)]
        CT_BirthPointWeight = 12,

        [XmlEnum("CT_InitRandom")]
        [ProtoEnum(Name = "CT_InitRandom", Value = 13)]
        CT_InitRandom = 13,

        [XmlEnum("CT_InitGroup")]
        [ProtoEnum(Name = "CT_InitGroup", Value = 14)]
        CT_InitGroup = 14,

        [XmlEnum("CT_Camera")]
        [ProtoEnum(Name = "CT_Camera", Value = 15)]
        CT_Camera = 15,

        [XmlEnum("CT_Area")]
        [ProtoEnum(Name = "CT_Area", Value = 16)]
        CT_Area = 16,

        [XmlEnum("CT_Copy")]
        [ProtoEnum(Name = "CT_Copy", Value = 17)]
        CT_Copy = 17,

        [XmlEnum("CT_Collection")]
        [ProtoEnum(Name = "CT_Collection", Value = 18)]
        CT_Collection = 18,

        [XmlEnum("CT_CollectionEntry")]
        [ProtoEnum(Name = "CT_CollectionEntry", Value = 19)]
        CT_CollectionEntry = 19,

        [XmlEnum("CT_Letter")]
        [ProtoEnum(Name = "CT_Letter", Value = 20)]
        CT_Letter = 20,

        /// <summary>
        /// These three kinds sit at 21, 22 and 23 by explicit Value. Protobuf stores those numbers,
        /// not the members' order in the file, so moving a member up or down leaves saved data
        /// intact.
        /// </summary>
        [XmlEnum("CT_Case1x2")]
        [ProtoEnum(Name = "CT_Case1x2", Value = 21)]
        CT_Case1x2 = 21,

        [XmlEnum("CT_Case2x1")]
        [ProtoEnum(Name = "CT_Case2x1", Value = 22)]
        CT_Case2x1 = 22,

        [XmlEnum("CT_Case2x2")]
        [ProtoEnum(Name = "CT_Case2x2", Value = 23)]
        CT_Case2x2 = 23,

        [XmlEnum("CT_Mailbox")]
        [ProtoEnum(Name = "CT_Mailbox", Value = 24)]
        CT_Mailbox = 24,

        [XmlEnum("CT_ConveyorBelt")]
        [ProtoEnum(Name = "CT_ConveyorBelt", Value = 25)]
        CT_ConveyorBelt = 25,

        [XmlEnum("CT_ConveyorBeltLink")]
        [ProtoEnum(Name = "CT_ConveyorBeltLink", Value = 26)]
        CT_ConveyorBeltLink = 26,

        [XmlEnum("CT_NoReshuffle")]
        [ProtoEnum(Name = "CT_NoReshuffle", Value = 27)]
        CT_NoReshuffle = 27,

        [XmlEnum("CT_NoMatch")]
        [ProtoEnum(Name = "CT_NoMatch", Value = 28)]
        CT_NoMatch = 28,

        [XmlEnum("CT_NoBoosters")]
        [ProtoEnum(Name = "CT_NoBoosters", Value = 29)]
        CT_NoBoosters = 29,

        [XmlEnum("CT_TargetOnly")]
        [ProtoEnum(Name = "CT_TargetOnly", Value = 30)]
        CT_TargetOnly = 30,

        [XmlEnum("CT_Recycle")]
        [ProtoEnum(Name = "CT_Recycle", Value = 31)]
        CT_Recycle = 31,

        [XmlEnum("CT_Foam")]
        [ProtoEnum(Name = "CT_Foam", Value = 32)]
        CT_Foam = 32,

        [XmlEnum("CT_Jelly")]
        [ProtoEnum(Name = "CT_Jelly", Value = 33)]
        CT_Jelly = 33,

        [XmlEnum("CT_Leaves")]
        [ProtoEnum(Name = "CT_Leaves", Value = 34)]
        CT_Leaves = 34,

        [XmlEnum("CT_HairBall")]
        [ProtoEnum(Name = "CT_HairBall", Value = 35)]
        CT_HairBall = 35,

        [XmlEnum("CT_SuperHairBall")]
        [ProtoEnum(Name = "CT_SuperHairBall", Value = 36)]
        CT_SuperHairBall = 36,

        [XmlEnum("CT_Fox")]
        [ProtoEnum(Name = "CT_Fox", Value = 37)]
        CT_Fox = 37,

        [XmlEnum("CT_FoxPath")]
        [ProtoEnum(Name = "CT_FoxPath", Value = 38)]
        CT_FoxPath = 38,

        [XmlEnum("CT_FoxEnergy")]
        [ProtoEnum(Name = "CT_FoxEnergy", Value = 39)]
        CT_FoxEnergy = 39,

        [XmlEnum("CT_Henhouse")]
        [ProtoEnum(Name = "CT_Henhouse", Value = 40)]
        CT_Henhouse = 40,

        [XmlEnum("CT_Gnomes")]
        [ProtoEnum(Name = "CT_Gnomes", Value = 41)]
        CT_Gnomes = 41,

        [XmlEnum("CT_Cherries")]
        [ProtoEnum(Name = "CT_Cherries", Value = 42)]
        CT_Cherries = 42,

        [XmlEnum("CT_Champagne")]
        [ProtoEnum(Name = "CT_Champagne", Value = 43)]
        CT_Champagne = 43,

        [XmlEnum("CT_Flip")]
        [ProtoEnum(Name = "CT_Flip", Value = 44)]
        CT_Flip = 44,

        [XmlEnum("CT_RedCarpet")]
        [ProtoEnum(Name = "CT_RedCarpet", Value = 45)]
        CT_RedCarpet = 45,

        [XmlEnum("CT_RedCarpetPath")]
        [ProtoEnum(Name = "CT_RedCarpetPath", Value = 46)]
        CT_RedCarpetPath = 46,

        [XmlEnum("CT_RedCarpetEnd")]
        [ProtoEnum(Name = "CT_RedCarpetEnd", Value = 47)]
        CT_RedCarpetEnd = 47,

        [XmlEnum("CT_Duck")]
        [ProtoEnum(Name = "CT_Duck", Value = 48)]
        CT_Duck = 48,

        [XmlEnum("CT_DuckPath")]
        [ProtoEnum(Name = "CT_DuckPath", Value = 49)]
        CT_DuckPath = 49,

        [XmlEnum("CT_Bathtub")]
        [ProtoEnum(Name = "CT_Bathtub", Value = 50)]
        CT_Bathtub = 50,

        /// <summary>
        /// CT_Light has the highest number, 51, and each of 0 to 51 is used exactly once. A member
        /// added later needs an unused number, 52 or above, as both its value and its ProtoEnum
        /// Value, and an XmlEnum string no other member has, so saved chips of different kinds stay
        /// distinct.
        /// </summary>
        [XmlEnum("CT_Light")]
        [ProtoEnum(Name = "CT_Light", Value = 51)]
        CT_Light = 51,
    }
}
