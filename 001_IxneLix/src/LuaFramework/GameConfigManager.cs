/*
 * Reads the client's config records from XML under the conf folder (Application.dataPath +
 * "/../conf", as the editor's PathUtility) and keeps each record once read.
 * - GetXmlByName<T>(name): data_xml/<name>.xml, one record (name may hold a subfolder).
 * - GetISheetById<T>(id): one row of a sheet, data_xmlsheet/<sheet>/<id>.xml. The sheet folder is
 *   the record type's name without its "PB"/"Conf" prefix in lower snake case, as the editor names
 *   its config files (PBTask -> task, PBTaskGroup -> task_group, ConfFSMInfo -> fsm_info); story
 *   graphs (PBAurorNodeInfo) are in node_graph, the folder the story editor writes
 *   (AurorNodeRoadmap.GetConfigPath).
 * A missing file is logged and gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using IxneLix.Common.Config;
using UnityEngine;

namespace LuaFramework
{
    public class GameConfigManager : Manager
    {
        private static readonly string ConfDir = Application.dataPath + "/../conf";

        private readonly Dictionary<string, object> _xmls = new Dictionary<string, object>();
        private readonly Dictionary<Type, Dictionary<int, object>> _sheets = new Dictionary<Type, Dictionary<int, object>>();

        public T GetXmlByName<T>(string name) where T : class
        {
            object record;
            if (!_xmls.TryGetValue(name, out record))
            {
                record = Load<T>(string.Format("{0}/data_xml/{1}.xml", ConfDir, name));
                if (record == null)
                {
                    return null;
                }
                _xmls.Add(name, record);
            }
            return (T)record;
        }

        public T GetISheetById<T>(int id) where T : class
        {
            Dictionary<int, object> rows;
            if (!_sheets.TryGetValue(typeof(T), out rows))
            {
                rows = new Dictionary<int, object>();
                _sheets.Add(typeof(T), rows);
            }
            object record;
            if (!rows.TryGetValue(id, out record))
            {
                record = Load<T>(string.Format("{0}/data_xmlsheet/{1}/{2}.xml", ConfDir, GetSheetName(typeof(T)), id));
                if (record == null)
                {
                    return null;
                }
                rows.Add(id, record);
            }
            return (T)record;
        }

        private static string GetSheetName(Type type)
        {
            if (type == typeof(PBAurorNodeInfo))
            {
                return "node_graph";
            }
            string name = type.Name;
            if (name.StartsWith("PB"))
            {
                name = name.Substring(2);
            }
            else if (name.StartsWith("Conf"))
            {
                name = name.Substring(4);
            }
            // An underscore goes before each capital that starts a new word: after a small letter or
            // digit, or after a capital when a small letter follows (FSMInfo -> fsm_info).
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0 && char.IsUpper(c))
                {
                    char prev = name[i - 1];
                    bool nextLower = i + 1 < name.Length && char.IsLower(name[i + 1]);
                    if (char.IsLower(prev) || char.IsDigit(prev) || (char.IsUpper(prev) && nextLower))
                    {
                        sb.Append('_');
                    }
                }
                sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }

        private static T Load<T>(string path) where T : class
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Config file not found: " + path);
                return null;
            }
            using (XmlTextReader reader = new XmlTextReader(path))
            {
                reader.XmlResolver = null;
                return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
            }
        }
    }
}
