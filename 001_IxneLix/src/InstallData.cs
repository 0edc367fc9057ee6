/*
 * Copies every resource listed in the app's bundled filelist.txt that the shipped package actually
 * contains into the local bundle folder, then reconciles the local file list and records version
 * markers in PlayerPrefs. BeginInstall starts the CopyAllFile coroutine. That coroutine sends
 * "done:total" strings as ShowDownloadProgress messages to the other components on this
 * GameObject, yielding a frame after each. When any listed file is missing from the package, it
 * takes the reduced path: local entries are pruned and the mini version marker is set. Both ending
 * paths save PlayerPrefs and then invoke OnInstallComplete once before clearing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using LitJson;

public class InstallData : MonoBehaviour {

    /// <summary>
    /// Cleared after each call and on destroy, so the listener runs at most once and this component
    /// drops its reference.
    /// </summary>
    public VOIDDeglate OnInstallComplete;
    public const int mBlockSize = 1024;
    private const int minWriteSize = 100;

    public delegate void VOIDDeglate();

    void OnDestroy()
    {
        OnInstallComplete = null;
    }

    /// <summary>
    /// The work runs as a coroutine on this component, so it stops if the GameObject is disabled or
    /// destroyed mid-copy.
    /// </summary>
    public void BeginInstall(bool isCopyFile = true)
    {
        StartCoroutine(Install(isCopyFile));
    }

    protected IEnumerator Install(bool isCopyFile)
    {
        StartCoroutine(CopyAllFile(isCopyFile));
        yield break;
    }

    /// <summary>
    /// Full-package ending: stores the packaged app and resource versions, resets the mini version
    /// marker to 0 and tells MiniControl the client is not mini. PlayerPrefs.Save comes before the
    /// callback so the markers are written before the next stage runs.
    /// </summary>
    void AllFileCopyEnd()
    {
        Debug.Log("AllFileCopyEnd");
        PlayerPrefs.SetInt(ServiceManager.ClientVersionKey, ServiceManager.PackResVersion.AppVersionInt);
        PlayerPrefs.SetInt(ServiceManager.ResVersionKey, ServiceManager.PackResVersion.ResVersionInt);

        PlayerPrefs.SetInt(ServiceManager.MiniVersionKey, 0);
        MiniControl.Instance.SetMiniClientTag(false, true);

        PlayerPrefs.Save();
        if (OnInstallComplete != null)
        {
            OnInstallComplete();
            OnInstallComplete = null;
        }
    }

    /// <summary>
    /// Reduced-package ending: writes the same app and resource markers as AllFileCopyEnd, but sets
    /// the mini version marker to the packaged resource version and flags the client as mini.
    /// </summary>
    void AllFileCopyFailed()
    {
        Debug.Log("AllFileCopyFailed MiniVersion== " + ServiceManager.PackResVersion.ResVersionInt);
        PlayerPrefs.SetInt(ServiceManager.ClientVersionKey, ServiceManager.PackResVersion.AppVersionInt);
        PlayerPrefs.SetInt(ServiceManager.ResVersionKey, ServiceManager.PackResVersion.ResVersionInt);
        PlayerPrefs.SetInt(ServiceManager.MiniVersionKey, ServiceManager.PackResVersion.ResVersionInt);
        MiniControl.Instance.SetMiniClientTag(true, true);

        PlayerPrefs.Save();
        if (OnInstallComplete != null)
        {
            OnInstallComplete();
            OnInstallComplete = null;
        }
    }

    /// <summary>
    /// An app list with no entries skips all copying and reconciliation and still ends on the
    /// full-package path, because isAllExist stays true.
    /// </summary>
    IEnumerator CopyAllFile(bool copyFile)
    {
        Debug.Log("Copy all file start");
        // Progress is reported whenever i % copyFileNum is 0; with 1 that holds for every index,
        // so each copied file sends a message and yields a frame.
        int copyFileNum = 1;
        string srcFileListPath = string.Empty;

        srcFileListPath = string.Format("{0}/filelist.txt", ResourcesSetting.BundleFolder);
        bool isAllExist = true;

        string sdFilePath = string.Empty;

        DataListInfo appDataListInfo = UpdateController.instance.LoadAppFileList(srcFileListPath);
        if (appDataListInfo.FileList.Count > 0)
        {
            // Fills UpdateController.instance.LocalDataListInfo, which the copy loop appends to
            // and the later passes prune.
            UpdateController.instance.LoadLocalFileList();
            List<DataInfo> miniFileList = new List<DataInfo>();
            // Example: 500 listed and 480 present in the package gives fileList 480 and
            // miniFileList 20, and isAllExist becomes false.
            List<DataInfo> fileList = GetExsitFils(appDataListInfo.FileList, ref miniFileList);
            if(fileList.Count < appDataListInfo.FileList.Count)
            {
                isAllExist = false;
            }
            int fileCount = fileList.Count;
            // The initial 0:total message lets the receiver set its range before the first copy,
            // and the yield gives the UI one frame to draw it.
            SendMessage("ShowDownloadProgress", string.Format("{0}:{1}", 0, fileCount));
            yield return 0;

            for (int i = 0; i < fileCount; i++)
            {
                string filePath = fileList[i].DataPath;
                string srcFilePath = string.Empty;
                sdFilePath = string.Format("{0}{1}", ResourcesPath.localBundlePath
                                                       , filePath);
                srcFilePath = string.Format("{0}/{1}", ResourcesSetting.BundleFolder
                                                           , filePath);
                PluginTool.instance.CopyAFile(srcFilePath, sdFilePath);

                // Each copied entry is set to US_None before it goes into the local list.
                fileList[i].FileState = (int)UpdateController.UpdateStateCode.US_None;
                UpdateController.instance.LocalDataListInfo.AddDataInfo(fileList[i]);
                if (i % copyFileNum == 0)
                {
                    // Reports i before this file is counted, so the last in-loop message reads
                    // (total-1):total; the message after the loop reports total:total.
                    string msgValue = string.Format(" {0}:{1}", i, fileCount);
                    SendMessage("ShowDownloadProgress", msgValue);
                    yield return 0;
                }
            }
            //mini客户端情况本地资源不存在  只能拿去最新的需要下载资源
            if (!isAllExist)
            {
                // A file missing from the package keeps its local entry only if the hash matches
                // and the file is on disk; otherwise the entry is dropped and any leftover file is
                // deleted.
                for (int i = 0; i < miniFileList.Count; i++)
                {
                    DataInfo tData = miniFileList[i];
                    DataInfo localInfo = UpdateController.instance.LocalDataListInfo.GetDataInfo(tData.DataPath);
                    // No local entry means nothing to reconcile, and the file stays unlisted
                    // locally.
                    if (localInfo == null)
                    {
                        continue;
                    }
                    bool islocalExists = DataListInfo.FindLocalFile(localInfo.DataPath);
                    if (localInfo.Hash != tData.Hash || !islocalExists)
                    {
                        UpdateController.instance.LocalDataListInfo.RemoveDataInfo(localInfo);
                        if(islocalExists)
                        {
                            // A failed delete is only logged; the entry has already been removed
                            // from the list.
                            try
                            {
                                File.Delete(string.Format("{0}{1}", ResourcesPath.localBundlePath
                            , localInfo.DataPath));
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.Message.ToString());
                            }
                        }
                    }
                    else if (localInfo.FileState == (int)UpdateController.UpdateStateCode.US_Update)
                    {
                        localInfo.FileState = (int)UpdateController.UpdateStateCode.US_None;
                    }
                }
            }
            int count = UpdateController.instance.LocalDataListInfo.FileList.Count;
            // Iterates backward because RemoveDataInfo shrinks FileList, and a forward loop would
            // skip the entry after each removal. Any local entry whose path the app list lacks is
            // dropped.
            for (int i = count - 1; i >= 0; --i)
            {
                DataInfo localInfo = UpdateController.instance.LocalDataListInfo.FileList[i];
                DataInfo appInfo = appDataListInfo.GetDataInfo(localInfo.DataPath);
                if (appInfo == null)
                {
                    UpdateController.instance.LocalDataListInfo.RemoveDataInfo(localInfo);
                }
            }
            // The reconciled list is written before the final progress message and the ending
            // callbacks.
            SaveLocalFileList();
            SendMessage("ShowDownloadProgress", string.Format("{0}:{1}", fileCount, fileCount));
            yield return 0;
        }
        // Runs whether or not the app list had entries.
        NewbieBI.Record("dcp_fin");

        if (PlayerCompensation.Instance != null)
        {
            PlayerCompensation.Instance.CheckCompensation();
        }

        // isAllExist is false only when at least one listed file was absent from the package.
        if (isAllExist)
        {
            AllFileCopyEnd();
        }
        else
        {
            AllFileCopyFailed();
        }
    }
    /// <summary>
    /// Serialises the whole local list to JSON and overwrites filelist.txt in the local bundle
    /// folder; FileMode.Create truncates any existing file. Errors are logged and swallowed, so the
    /// install still finishes with only the in-memory list updated.
    /// </summary>
    private void SaveLocalFileList()
    {
        string localFilePath = ResourcesPath.localBundlePath + "filelist.txt";
        string strJson = string.Empty;
        strJson = JsonMapper.ToJson(UpdateController.instance.LocalDataListInfo);
        FileStream fs = null; ;
        StreamWriter sw = null;
        try
        {
            fs = new FileStream(localFilePath, FileMode.Create);
            sw = new StreamWriter(fs);
            sw.Write(strJson);
            sw.Flush();
            sw.Close();
            fs.Close();
            sw = null;
            fs = null;
        }
        catch (Exception e)
        {
            if (sw != null)
            {
                sw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
            sw = null;
            fs = null;
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Checks each entry with FindStreamFile and keeps the order of allFiles in both outputs. A
    /// null miniFiles is replaced by a new list; otherwise entries are appended to the caller's
    /// list.
    /// </summary>
    List<DataInfo> GetExsitFils(List<DataInfo> allFiles, ref List<DataInfo> miniFiles)
    {
        List<DataInfo> resultFileList = new List<DataInfo>();
        if (miniFiles == null)
        {
            miniFiles = new List<DataInfo>();
        }
        foreach (var f in allFiles)
        {
            if (DataListInfo.FindStreamFile(f.DataPath))
            {
                resultFileList.Add(f);
            }
            else
            {
                miniFiles.Add(f);
            }
        }
        return resultFileList;
    }

    bool SDCardNotEnoughSpace()
    {
        long f = PluginTool.instance.GetSDFreeSize();
        if (f <= 0)
            return true;
        long mb = f / 1024 / 1024;
        if (mb < minWriteSize)
        {
            return false;
        }
        return true;
    }
}
