/*
 * Builds file paths under a "conf" folder one level above Application.dataPath, with subfolders
 * for plain XML data, level XML and sheet XML. Both roots are computed once, when the class is
 * first used. For example, GetlevelXmlPath("level_1") gives
 * "<dataPath>/../conf/data_xml/levels/level_1.xml".
 */
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public static class PathUtility
    {
        private static readonly string ConfDir = Application.dataPath + "/../conf";
        private static readonly string DataDir = Application.dataPath + "/..";

        public static string GetConfDir()
        {
            return ConfDir;
        }

        public static string GetDataDir()
        {
            return DataDir;
        }

        /// <summary>
        /// Unlike the XML helpers, the name is used as given, with no extension added.
        /// </summary>
        public static string GetConfPath(string filePath)
        {
            return string.Format("{0}/{1}", ConfDir, filePath);
        }

        public static string GetXmlPath(string file)
        {
            // The ".xml" extension is added here, so callers pass a bare name.
            return string.Format("{0}/data_xml/{1}.xml", ConfDir, file);
        }

        public static string GetlevelXmlPath(string file)
        {
            return string.Format("{0}/data_xml/levels/{1}.xml", ConfDir, file);
        }

        public static string GetXmlSheetPath(string file)
        {
            return string.Format("{0}/data_xmlsheet/{1}.xml", ConfDir, file);
        }
    }
}
