/*
 * Runs the start-of-game update on the object that carries InstallData. On Start it first asks the
 * update server, when the setting IXNELIX_UPDATE_SERVER names one (host:port), for the newest app
 * version ("GET /version": {"version":"1.1.0","force":true}): a newer one than this package's raises
 * CC_ForceUpgrade (the update stops there) or CC_CanUpgrade; a server that cannot be reached shows
 * the update dialog (Update/UIUpdateDialog). Then it installs the files packaged with the app
 * (InstallData) when the installed versions recorded in PlayerPrefs are not this package's; no
 * resource download is rebuilt, so the update ends right after. Listeners hear the control states
 * (CC_Install, CC_InstallEnd, CC_UpdateEnd, CC_ForceUpgrade, CC_CanUpgrade) and the install's
 * "done:total" progress, which InstallData sends to this object as ShowDownloadProgress messages.
 * The update screen's panel on the same object gets its tips before the first state. Once the update has
 * ended, IsUpdateEnd is true (the client's start, Main, goes on from then).
 * It also keeps the file lists: the app's packaged filelist.txt and the local one in the local
 * bundle folder (both JSON, see DataListInfo).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class UpdateController : MonoBehaviour
{
    public enum UpdateControlState
    {
        CC_None,
        CC_Install,
        CC_InstallEnd,
        CC_UpdateEnd,
        CC_ForceUpgrade,
        CC_CanUpgrade,
    }

    /// <summary>
    /// A listed file's state (DataInfo.FileState): up to date, or waiting for an update.
    /// </summary>
    public enum UpdateStateCode
    {
        US_None,
        US_Update,
    }

    public delegate void DownLoadProcess(string param);
    public delegate void UpdateCtrlDelegate(UpdateControlState stateCode, int errCode, string otherInfo);

    public static UpdateController instance;

    public DataListInfo LocalDataListInfo = new DataListInfo();

    public bool IsUpdateEnd { get; private set; }

    private DownLoadProcess _downLoadProcess;
    private UpdateCtrlDelegate _ctrl;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    IEnumerator Start()
    {
        UIUpdateInfoPanel panel = GetComponent<UIUpdateInfoPanel>();
        if (panel != null)
        {
            panel.SetTips(new UpdateLocalizationMgr());
        }
        string updateServer = Environment.GetEnvironmentVariable("IXNELIX_UPDATE_SERVER");
        if (!string.IsNullOrEmpty(updateServer))
        {
            WWW www = new WWW("http://" + updateServer + "/version");
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Update server " + updateServer + ": " + www.error);
                Instantiate(Resources.Load<GameObject>("Update/UIUpdateDialog"), transform, false);
            }
            else
            {
                JsonData newest = JsonMapper.ToObject(www.text);
                if (new ServiceManager.PackVersion((string)newest["version"]).AppVersionInt > ServiceManager.PackResVersion.AppVersionInt)
                {
                    bool force = (bool)newest["force"];
                    Notify(force ? UpdateControlState.CC_ForceUpgrade : UpdateControlState.CC_CanUpgrade);
                    if (force)
                    {
                        yield break;
                    }
                }
            }
        }
        bool installed = PlayerPrefs.GetInt(ServiceManager.ClientVersionKey, -1) == ServiceManager.PackResVersion.AppVersionInt
            && PlayerPrefs.GetInt(ServiceManager.ResVersionKey, -1) == ServiceManager.PackResVersion.ResVersionInt;
        if (installed)
        {
            Notify(UpdateControlState.CC_UpdateEnd);
            yield break;
        }
        InstallData install = GetComponent<InstallData>();
        if (install == null)
        {
            install = gameObject.AddComponent<InstallData>();
        }
        install.OnInstallComplete = OnInstallComplete;
        Notify(UpdateControlState.CC_Install);
        install.BeginInstall();
    }

    void OnInstallComplete()
    {
        Notify(UpdateControlState.CC_InstallEnd);
        Notify(UpdateControlState.CC_UpdateEnd);
    }

    /// <summary>
    /// Receives InstallData's progress messages ("done:total").
    /// </summary>
    void ShowDownloadProgress(string param)
    {
        if (_downLoadProcess != null)
        {
            _downLoadProcess(param);
        }
    }

    void Notify(UpdateControlState state)
    {
        IsUpdateEnd = state == UpdateControlState.CC_UpdateEnd;
        if (_ctrl != null)
        {
            _ctrl(state, 0, string.Empty);
        }
    }

    public void AddDownLoadProcessDelegate(DownLoadProcess d)
    {
        _downLoadProcess += d;
    }

    public void RemoveDownLoadProcessDelegate(DownLoadProcess d)
    {
        _downLoadProcess -= d;
    }

    public void AddCtrlDelegate(UpdateCtrlDelegate d)
    {
        _ctrl += d;
    }

    public void RemoveCtrlDelegate(UpdateCtrlDelegate d)
    {
        _ctrl -= d;
    }

    /// <summary>
    /// The file list at path; an empty list when there is none.
    /// </summary>
    public DataListInfo LoadAppFileList(string path)
    {
        return LoadFileList(path);
    }

    /// <summary>
    /// Reads the local bundle folder's filelist.txt into LocalDataListInfo.
    /// </summary>
    public void LoadLocalFileList()
    {
        LocalDataListInfo = LoadFileList(ResourcesPath.localBundlePath + "filelist.txt");
    }

    private static DataListInfo LoadFileList(string path)
    {
        if (!File.Exists(path))
        {
            return new DataListInfo();
        }
        DataListInfo list = JsonMapper.ToObject<DataListInfo>(File.ReadAllText(path));
        if (list.FileList == null)
        {
            list.FileList = new List<DataInfo>();
        }
        return list;
    }
}
