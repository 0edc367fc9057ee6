/*
 * One graphics preset: a QualitySettings level, shader LOD, anti-aliasing, a particle effect cap,
 * a screen resolution scale and a graphics tier, each an XML attribute or protobuf tag. The
 * summaries tie each value to a Unity setting; this class only stores them.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace IxneLix.Common.Config
{
	/// <summary>
	/// 配置类 - ConfQualityInfo
	/// </summary>
	[ProtoContract()]
	[XmlTypeAttribute("ConfQualityInfo")]
	public class ConfQualityInfo
	{
		
		
		/// <summary>
		/// Protobuf tags here run 1, 3, 4, 5, 6, 7; keep existing numbers unchanged when adding
		/// fields, or stored data will decode into the wrong members.
		/// </summary>
		private int _QualitySettingsLevel;
		
		private int _ShaderLod;
		
		/// <summary>
		/// Unity's QualitySettings.antiAliasing accepts 0, 2, 4 or 8; the value is not checked
		/// here.
		/// </summary>
		private int _AntiAliasing;
		
		private int _MaxParticleEffectCount;
		
		/// <summary>
		/// A float, unlike the others; ScalableBufferManager.ResizeBuffers takes width and height
		/// scale factors, so e.g. 0.75 means three quarters along each axis.
		/// </summary>
		private float _ScreenResolution;
		
		private int _GraphicsTier;
		
	
		/// <summary>
		/// 指定的画质Level
		/// </summary>
		[XmlAttribute("QualitySettingsLevel")]
		[ProtoMember(1)]
		public int QualitySettingsLevel
		{
			get	{ return _QualitySettingsLevel; }
			set { _QualitySettingsLevel = value; }
		}
		
		/// <summary>
		/// 对应Unity的Shader.globalMaximumLOD
		/// </summary>
		[XmlAttribute("ShaderLod")]
		[ProtoMember(3)]
		public int ShaderLod
		{
			get	{ return _ShaderLod; }
			set { _ShaderLod = value; }
		}
		
		/// <summary>
		/// 对应Unity的QualitySettings.antiAliasing
		/// </summary>
		[XmlAttribute("AntiAliasing")]
		[ProtoMember(4)]
		public int AntiAliasing
		{
			get	{ return _AntiAliasing; }
			set { _AntiAliasing = value; }
		}
		
		/// <summary>
		/// 对应特效组件 ParticleTotal
		/// </summary>
		[XmlAttribute("MaxParticleEffectCount")]
		[ProtoMember(5)]
		public int MaxParticleEffectCount
		{
			get	{ return _MaxParticleEffectCount; }
			set { _MaxParticleEffectCount = value; }
		}
		
		/// <summary>
		/// 对应Unity的ScalableBufferManager.ResizeBuffers
		/// </summary>
		[XmlAttribute("ScreenResolution")]
		[ProtoMember(6)]
		public float ScreenResolution
		{
			get	{ return _ScreenResolution; }
			set { _ScreenResolution = value; }
		}
		
		/// <summary>
		/// 对应Unity的Graphics.activeTier
		/// </summary>
		[XmlAttribute("GraphicsTier")]
		[ProtoMember(7)]
		public int GraphicsTier
		{
			get	{ return _GraphicsTier; }
			set { _GraphicsTier = value; }
		}
		
		
		public override string ToString()
		{
			return string.Format("[ConfQualityInfo]{{QualitySettingsLevel:{0}, ShaderLod:{1}, AntiAliasing:{2}, MaxParticleEffectCount:{3}, ScreenResolution:{4}, GraphicsTier:{5}}}", QualitySettingsLevel, ShaderLod, AntiAliasing, MaxParticleEffectCount, ScreenResolution, GraphicsTier);
		}
		
			
	}
}
