/*
 * A bundle file list as stored in filelist.txt (JSON, written with LitJson): the app's packaged list
 * and the local one that installs and updates keep. An entry is known by its DataPath. FindStreamFile
 * and FindLocalFile say whether a listed file is in the packaged bundle folder or in the local one.
 */
using System.Collections.Generic;
using System.IO;

public class DataListInfo
{
    public List<DataInfo> FileList = new List<DataInfo>();

    /// <summary>
    /// An entry with the same path is replaced, so a file copied again is listed once.
    /// </summary>
    public void AddDataInfo(DataInfo info)
    {
        DataInfo old = GetDataInfo(info.DataPath);
        if (old != null)
        {
            FileList.Remove(old);
        }
        FileList.Add(info);
    }

    public DataInfo GetDataInfo(string dataPath)
    {
        for (int i = 0; i < FileList.Count; i++)
        {
            if (FileList[i].DataPath == dataPath)
            {
                return FileList[i];
            }
        }
        return null;
    }

    public void RemoveDataInfo(DataInfo info)
    {
        FileList.Remove(info);
    }

    public static bool FindLocalFile(string dataPath)
    {
        return File.Exists(ResourcesPath.localBundlePath + dataPath);
    }

    public static bool FindStreamFile(string dataPath)
    {
        return File.Exists(ResourcesSetting.BundleFolder + "/" + dataPath);
    }
}
