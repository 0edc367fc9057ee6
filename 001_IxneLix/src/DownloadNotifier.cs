/*
 * Tracks download progress for registered scenes. Each registration becomes a MiniDelegate that
 * Update polls every frame until its Notify returns true. Per-DataInfo callback lists route
 * download-finished events to those MiniDelegates. The component enables itself on registration
 * and disables itself through Clear once no MiniDelegate remains, so Update runs only while work
 * is pending. Removals are deferred: a request made outside Update goes to _delList, one made
 * during Update goes to _tempDelList, and Update applies both at points where it is not
 * enumerating the lists they change.
 */
using IxneLix.Pitaya.Client;
using IxneLix.Resources;
using System.Collections.Generic;
using UnityEngine;

public class DownloadNotifier: MonoBehaviour
{
    public delegate void DataComplete(DataInfo DataInfo);
    bool _isUpdate = false;
    /// <summary>
    /// Maps each DataInfo to the callbacks waiting on it; OnDownLoadFinish drops the entry before
    /// its callbacks run.
    /// </summary>
    Dictionary<DataInfo, List<DataComplete>> _delegateList
        = new Dictionary<DataInfo, List<DataComplete>>();
    List<MiniDelegate> _miniDelList = new List<MiniDelegate>();
    List<MiniDelegate> _delList = new List<MiniDelegate>();
    List<int> _tempDelList = new List<int>();
    /// <summary>
    /// Maps a scene id to the RegisterId of its MiniDelegate.
    /// </summary>
    Dictionary<int, int> _registerScenes = new Dictionary<int, int>();


    public bool IsSceneRegister(int sceneId)
    {
        return _registerScenes.ContainsKey(sceneId);
    }

    public void RegisterNotify(int sceneId,int total,List<DataInfo> dataList,
        System.Action<int,int> donwloadProCb,System.Action onComplete)
    {
        if(!enabled) {
            enabled = true;
        }
        var miniDel = new MiniDelegate(total, dataList, donwloadProCb, onComplete);
        // Dictionary.Add throws if the scene is already registered, so a scene must be removed
        // before it is registered again; IsSceneRegister tells whether it is.
        _registerScenes.Add(sceneId, miniDel.RegisterId);
        _miniDelList.Add(miniDel);
        for (int j = 0; j < dataList.Count; j++) {
            var info = dataList[j];
            if (info == null) {
                continue;
            }
            List<DataComplete> funs = null;
            if (!_delegateList.TryGetValue(info, out funs)) {
                funs = new List<DataComplete>();
                _delegateList.Add(info, funs);
            }
            // A DataInfo listed twice in dataList still gets only one callback for this
            // registration.
            if(!funs.Contains(miniDel.OnDataComplete)) {
                funs.Add(miniDel.OnDataComplete);
            }
        }
    }
    public void RemoveNotify(int sceneId)
    {
        int registerId;
        if (!_registerScenes.TryGetValue(sceneId,out registerId)) {
            return;
        }
        // Outside Update the MiniDelegate is queued in _delList and dropped on the next frame.
        // During Update only the id is queued, because Update may be enumerating _miniDelList or
        // _delList at that moment.
        if (!_isUpdate) {
            foreach (var del in _miniDelList) {
                if (del.RegisterId == registerId) {
                    _delList.Add(del);
                    break;
                }
            }
        }
        else {
            _tempDelList.Add(registerId);
        }       
    }

    public void Clear()
    {
        foreach (var del in _miniDelList) {
            del.Clear();
        }
        _delegateList.Clear();
        _miniDelList.Clear();
        _registerScenes.Clear();
        enabled = false;
    }

    void Update()
    {
        _isUpdate = true;
        // Notify returning true means the registration is finished; removal waits until after the
        // loop because the list cannot change while it is being enumerated.
        foreach (var del in _miniDelList) {
            var result= del.Notify();
            if(result) {
                _delList.Add(del);
            }
        }

        if(_delList.Count > 0) {
            foreach(var del in _delList) {
                RemoveMiniDelegate(del);
            }
            _delList.Clear();
        }
        _isUpdate = false;
        // Ids that RemoveNotify queued during this frame are removed here; the loop variable holds
        // a RegisterId, not a scene id.
        if(_tempDelList.Count > 0) {
            foreach(var sceneId in _tempDelList) {
                foreach(var del in _miniDelList)
                {
                    if(del.RegisterId == sceneId) {
                        RemoveMiniDelegate(del);
                        break;
                    }
                }
            }
            _tempDelList.Clear();
        }

        // With nothing left to track, Clear disables the component so Update stops running.
        if (_miniDelList.Count == 0) {
            Clear();
        }
    }

    public void OnDownLoadFinish(DataInfo bundleInfo)
    {
        List<DataComplete> funs = null;
        if (!_delegateList.TryGetValue(bundleInfo, out funs)) {
            return;
        }
        // Removing the entry first means a second finish event for the same DataInfo calls
        // nothing.
        _delegateList.Remove(bundleInfo);
        for (int j = 0; j < funs.Count; j++) {
            var fun = funs[j];
            if (fun == null) {
                continue;
            }
            fun(bundleInfo);
        }
    }

    public void RemoveDelegate(DataInfo DataInfo, DataComplete fun)
    {
        if (DataInfo == null) {
            return;
        }
        List<DataComplete> funs = null;
        if (!_delegateList.TryGetValue(DataInfo, out funs)) {
            return;
        }
        if (funs.Contains(fun)) {
            funs.Remove(fun);
        }
        if (funs.Count < 1) {
            _delegateList.Remove(DataInfo);
        }
    }

    private void RemoveMiniDelegate(MiniDelegate miniDel)
    {
        if (_miniDelList.Contains(miniDel)) {
            miniDel.UnRegisterComplete(this);
            miniDel.Clear();
            _miniDelList.Remove(miniDel);
            // Break right after Remove, because continuing to enumerate a Dictionary after
            // changing it throws.
            foreach (var pair in _registerScenes) {
                if (pair.Value == miniDel.RegisterId) {
                    _registerScenes.Remove(pair.Key);
                    break;
                }
            }
        }
    }
}
