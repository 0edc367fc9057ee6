/*
 * Declares the material animation mode, with one name used for both protobuf and XML so that
 * either format reads the same value.
 */
namespace IxneLix.Common.Config
{

    [global::ProtoBuf.ProtoContract()]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="EMatAnimationmode")]
    public enum EMatAnimationmode
    {
        
        /// <summary>
        /// Zero is the only member, so it is also what a default enum value holds.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name="MatAnimationmode_None", Value=0)]
        [global::System.Xml.Serialization.XmlEnumAttribute("MatAnimationmode_None")]
        MatAnimationmode_None = 0,
    }

}
