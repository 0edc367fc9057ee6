/*
 * Maps a string id to one localized text, under protobuf tags 1 and 2; ToString prints both.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfLang
	/// </summary>
	[ProtoContract()]
	public class ConfLang
	{
		
		
		/// <summary>
		/// The id is a string, unlike the int ids of the other configs here.
		/// </summary>
		private string _id;
		
		private string _text;
		
	
		/// <summary>
		/// id
		/// </summary>
		[ProtoMember(1)]
		public string id
		{
			get	{ return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// 多语言的文字
		/// </summary>
		[ProtoMember(2)]
		public string text
		{
			get	{ return _text; }
			set { _text = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfLang]{{id:{0}, text:{1}}}", id, text);
		}
		
			
	}
}
