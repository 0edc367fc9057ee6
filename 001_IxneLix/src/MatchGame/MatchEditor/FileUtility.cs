/*
 * File helpers for the level editor. XML saving writes to disk synchronously. XML and byte loading
 * go through WWWFileLoader and deliver their results by callback once the request completes.
 * LoadFileText reads the file synchronously and calls its callback before returning.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace MatchGame.MatchEditor
{
    public static class FileUtility
    {
        public static void SaveToXmlFile(object toSerialize, string path)
        {
            // Serializes by the object's runtime type, so a derived instance writes its own fields
            // too.
            XmlSerializer writer = new XmlSerializer(toSerialize.GetType());
            FileStream file = new FileStream(path, FileMode.Create);
            StreamWriter sw = new StreamWriter(file, Encoding.UTF8);
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace stops XmlSerializer from writing the
            // default xsi and xsd declarations on the root element.
            ns.Add(string.Empty, string.Empty);
            writer.Serialize(sw, toSerialize, ns);
            sw.Close();
            file.Close();
        }

        public static void LoadXmlFile<T>(string path, System.Action<T> onLoad) where T : class
        {
            LoadFileBytes(path, bytes =>
            {
                using (var stream = new MemoryStream(bytes))
                {
                    var xmlReader = new System.Xml.XmlTextReader(stream);
                    // With no resolver, the reader does not fetch external DTDs or entities while
                    // parsing.
                    xmlReader.XmlResolver = null;
                    var serializer = new XmlSerializer(typeof(T));
                    var t = serializer.Deserialize(xmlReader) as T;
                    xmlReader.Close();
                    onLoad(t);
                }
            });
        }
    
        public static void LoadFileBytes(string path, System.Action<byte[]> onLoad)
        {
            // WWWFileLoader merges concurrent requests for the same path, so several callbacks can
            // share one download.
            WWWFileLoader.Instance.Load(path, w =>{onLoad(w.bytes);});
        }

        public static void LoadFileText(string path, System.Action<string> onLoad)
        {   
            string value = File.ReadAllText(path);
            onLoad(value);
        }
    }
}
