/*
 * Conversions between the config records and engine values (vectors, colours), the protobuf form of
 * a story node's data, and config records read from XML files.
 */
using System.IO;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Match3
{
    public static class Utility
    {
        /// <summary>
        /// A record left out of the XML is null and reads as zero.
        /// </summary>
        public static Vector3 PBVector3ToVector3(PBVector3 v)
        {
            if (v == null)
            {
                return Vector3.zero;
            }
            return new Vector3(v.x, v.y, v.z);
        }

        public static PBVector3 Vector3ToPBVector3(Vector3 v)
        {
            return new PBVector3 { x = v.x, y = v.y, z = v.z };
        }

        public static Color PBColorToColor(PBColor c)
        {
            return new Color(c.r, c.g, c.b, c.a);
        }

        public static PBColor ColorToPBColor(Color c)
        {
            return new PBColor { r = c.r, g = c.g, b = c.b, a = c.a };
        }

        /// <summary>
        /// Reads protobuf bytes as a T; false, with pb left default, when there are no bytes.
        /// </summary>
        public static bool Deserialize<T>(byte[] data, out T pb)
        {
            if (data == null)
            {
                pb = default(T);
                return false;
            }
            using (MemoryStream stream = new MemoryStream(data))
            {
                pb = ProtoBuf.Serializer.Deserialize<T>(stream);
            }
            return true;
        }

        /// <summary>
        /// The record in the XML file at path, or null when there is no such file.
        /// </summary>
        public static T LoadPbFromXmlFile<T>(this string path) where T : class
        {
            return PBUtility.LoadPbFromXmlFile<T>(path);
        }
    }
}
