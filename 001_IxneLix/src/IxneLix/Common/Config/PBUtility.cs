/*
 * Reads and writes config records as XML files (the editor's level files), and gives a level
 * setting's version: the MD5 of its protobuf bytes as lower-case hex, so two settings with the
 * same content have the same version.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace IxneLix.Common.Config
{
    public static class PBUtility
    {
        public static void SavePbToXmlFile<T>(T pb, string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            using (StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
            {
                serializer.Serialize(writer, pb, ns);
            }
        }

        public static T LoadPbFromXmlFile<T>(string path) where T : class
        {
            if (!File.Exists(path))
            {
                return null;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (FileStream stream = File.OpenRead(path))
            {
                return serializer.Deserialize(stream) as T;
            }
        }

        public static string GetLevelSettingMd5(PBLevelSetting setting)
        {
            using (MemoryStream stream = new MemoryStream())
            using (MD5 md5 = MD5.Create())
            {
                ProtoBuf.Serializer.Serialize(stream, setting);
                byte[] hash = md5.ComputeHash(stream.ToArray());
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
