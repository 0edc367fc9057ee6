/*
 * Keeps a priority-ordered list of bundle entries that MiniUpdater still has to fetch and exposes
 * the current top entry to it. Paths are resolved through MiniUpdater.GetBundleInfoByPath, and
 * only entries it returns are queued. Each entry gets a priority from the method that queued it
 * and is added once to _workingList, which StartSort orders highest first. GetFirstBundle returns
 * _topDownLoad; OnDataUpdated removes a finished entry, advances the top and forwards the event to
 * a DownloadNotifier component that is created on the first scene registration. Most changes to
 * _workingList happen under a lock on the list itself.
 */
using System;
using System.Collections.Generic;
using IxneLix.Game;

public class DownloadHelper : SingletonBase<DownloadHelper>
{
    /// <summary>
    /// Given outright by JoinWorkScene; it sits above the starting values of both counters below.
    /// </summary>
    private const int MaxPriority = 10000;
    /// <summary>
    /// StartSort fills this only when it is empty, so a newly sorted higher entry becomes the top
    /// only after the current one finishes in OnDataUpdated.
    /// </summary>
    private DataInfo _topDownLoad;
    /// <summary>
    /// Guards every use of _downloadNotifier, which stays unset until RegisterDownloadNotify first
    /// runs.
    /// </summary>
    private bool _hasloadNotifier;
    private DownloadNotifier _downloadNotifier;
    public DownloadSceneFiles sceneFilesLoader = new DownloadSceneFiles();
    /// <summary>
    /// Lowered by one per JoinScene call, so earlier scenes keep precedence: the first call uses
    /// 1000 and the second uses 999.
    /// </summary>
    private int ScenePriority = 1000;
    /// <summary>
    /// Lowered by one per entry in SortWorkingList, so registration order is kept: the first entry
    /// gets 9999 and the next gets 9998.
    /// </summary>
    private int UserScenePriority = 9999;

    private List<DataInfo> _workingList = new List<DataInfo>();

    /// <summary>
    /// Null or empty input returns false; otherwise returns true as soon as any path still needs
    /// fetching.
    /// </summary>
    public bool NeedDownload(List<string> pathList)
    {
        if (pathList == null || pathList.Count < 1) return false;

        var _updater = MiniUpdater.instance;
        // While the updater is idle, a path counts as needed when no local file is found for it;
        // while it is working, a path counts as needed when the updater still holds an entry for
        // it.
        if (!_updater.Working)
        {
            for (int i = 0; i < pathList.Count; i++)
            {
                if (!DataListInfo.FindLocalFile(pathList[i]))
                {
                    return true;
                }
            }
            return false;
        }

        for (int i = 0; i < pathList.Count; i++)
        {
            var dataInfo = _updater.GetBundleInfoByPath(pathList[i]);
            if (dataInfo == null)
            {
                continue;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// 添加一个场景资源下载的优先级(格盘Loading界面下载立即玩按钮)
    /// </summary>
    /// <param name="pathList">场景资源包</param>
    public void JoinWorkScene(List<string> pathList)
    {
        List<DataInfo> tempList = GetDataList(pathList);
        if (tempList.Count <= 0) return;

        lock (_workingList)
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                DataInfo dataInfo = tempList[i];
                // Assigned directly rather than through SetPriority, so these entries always end
                // at the top value even if they were queued earlier at a lower one.
                dataInfo.priority = MaxPriority;
                // The Contains check keeps one copy per entry when scenes share bundles.
                if (!_workingList.Contains(dataInfo))
                {
                    _workingList.Add(dataInfo);
                }
            }
        }
    }

    /// <summary>
    /// 添加一个场景资源下载的优先级（Loading界面下载场景资源）
    /// </summary>
    /// <param name="pathList"></param>
    public void JoinScene(List<string> pathList)
    {

        List<DataInfo> tempList = GetDataList(pathList);
        if (tempList.Count <= 0) return;

        lock (_workingList)
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                DataInfo dataInfo = tempList[i];
                // SetPriority only raises the value, so an entry already at MaxPriority keeps it.
                SetPriority(dataInfo, ScenePriority);
                if (!_workingList.Contains(dataInfo))
                {
                    _workingList.Add(dataInfo);
                }
            }
            // Lowered once per call rather than once per entry, so all bundles of one scene share
            // one priority.
            ScenePriority--;
        }
    }

    /// <summary>
    /// 添加一个场景资源下载监听（点击“点击屏幕继续按钮”）
    /// </summary>
    /// <param name="sceneId"></param>
    /// <param name="onComplete"></param>
    public void RegisterDownloadNotify(int sceneId, Action<int, int> donwloadProCb, Action onComplete)
    {
        if (!_hasloadNotifier)
        {
            _hasloadNotifier = true;
            // Added as a component on the updater's GameObject and kept for the singleton's
            // lifetime.
            _downloadNotifier = MiniUpdater.instance.gameObject.AddComponent<DownloadNotifier>();
        }

        // A scene that is already registered is skipped, so a repeated call fires no callbacks.
        if (!_downloadNotifier.IsSceneRegister(sceneId))
        {
            List<string> pathList = SceneDepBundleMgr.GetInstance().GetBundlesByScene(sceneId);
            // A scene with no bundles completes at once without a progress callback.
            if (pathList.Count == 0)
            {
                if (onComplete != null) onComplete();
                return;
            }

            List<DataInfo> tempList = GetDataList(pathList);
            // No entries means the updater holds none of these paths, so full progress (total,
            // total) is reported before completion.
            if (tempList == null || tempList.Count < 1) //已经下载完成
            {
                if (donwloadProCb != null) donwloadProCb(pathList.Count, pathList.Count);
                if (onComplete != null) onComplete();
                return;
            }

            lock (_workingList)
            {
                SortWorkingList(tempList);
                // The total passed is every path of the scene, while tempList holds only the
                // pending ones, so progress can start partway.
                _downloadNotifier.RegisterNotify(sceneId, pathList.Count, tempList, donwloadProCb, onComplete);
            }
        }
    }

    /// <summary>
    /// 移除场景下载监听
    /// </summary>
    /// <param name="sceneId">场景ID</param>
    public void RemoveDownloadNotify(int sceneId)
    {
        if (_hasloadNotifier) _downloadNotifier.RemoveNotify(sceneId);
    }

    /// <summary>
    ///  添加一个场景资源下载的优先级
    /// </summary>
    /// <param name="dataList"></param>
    private void SortWorkingList(List<DataInfo> dataList)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            DataInfo dataInfo = dataList[i];
            if (dataInfo == null)
            {
                continue;
            }
            // Post-decrement: the first entry is offered 9999, and the counter is lowered even
            // when SetPriority keeps a higher value.
            SetPriority(dataInfo, UserScenePriority--);

            if (!_workingList.Contains(dataInfo))
            {
                _workingList.Add(dataInfo);
            }
        }
        StartSort();
    }

    /// <summary>
    /// 获取pathlist对应的DataInfo
    /// </summary>
    /// <param name="pathList"></param>
    /// <returns></returns>
    private List<DataInfo> GetDataList(List<string> pathList)
    {
        // Paths with no updater entry are skipped and duplicate entries are collapsed, so the
        // result may be empty but is never null.
        List<DataInfo> toDownList = new List<DataInfo>();
        var _updater = MiniUpdater.instance;
        for (int i = 0; i < pathList.Count; i++)
        {
            DataInfo dataInfo = _updater.GetBundleInfoByPath(pathList[i]);
            if (dataInfo == null)
            {
                continue;
            }

            if(!toDownList.Contains(dataInfo))
                toDownList.Add(dataInfo);
        }
        return toDownList;
    }

    /// <summary>
    /// 设置资源下载优先级
    /// </summary>
    /// <param name="dataInfo"></param>
    /// <param name="priority"></param>
    private void SetPriority(DataInfo dataInfo, int priority)
    {
        // Only raises: for example, an entry at 10000 stays at 10000 when JoinScene offers 1000.
        if (dataInfo != null && dataInfo.priority < priority)
        {
            dataInfo.priority = priority;
        }
    }
    //资源优先级排序
    public void StartSort(bool needLock)
    {
        if(needLock)
        {
            lock (_workingList)
            {
                StartSort();
            }
        }
        else
        {
            StartSort();
        }
    }

    private void StartSort()
    {
        _workingList.Sort((DataInfo x, DataInfo y) =>
        {
           // Descending order: entries at 9999 and 1000 sort as 9999 first.
           return y.priority - x.priority;
        });
        if (_topDownLoad == null && _workingList.Count > 0)
        {
            _topDownLoad = _workingList[0];
        }
    }

    public DataInfo GetFirstBundle()
    {
        return _topDownLoad;
    }

    public void Clear()
    {
        // The priority counters are not reset, so priorities given after a Clear continue from
        // where they stopped.
        _workingList.Clear();
        _topDownLoad = null;
        sceneFilesLoader.ClearMini();
        if (_downloadNotifier != null)
        {
            _downloadNotifier.Clear();
        }
    }

    public void OnDataUpdated(DataInfo bundleInfo)
    {
        if (bundleInfo == null) return;
        ALog.Info("MiniUpdate download finish: " + bundleInfo.DataPath);
        lock (_workingList)
        {
            _workingList.Remove(bundleInfo);

            // The new top is the head of the list as last sorted, not a freshly sorted one.
            if (_workingList.Count > 0)
            {
                _topDownLoad = _workingList[0];
            }
            else
            {
                _topDownLoad = null;
            }

            if (_hasloadNotifier)
            {
                _downloadNotifier.OnDownLoadFinish(bundleInfo);
            }
        }
    }
}
