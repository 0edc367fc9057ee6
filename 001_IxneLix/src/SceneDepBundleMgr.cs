/*
 * Indexes scene bundle records by scene id after initializing each one, and answers bundle-list
 * lookups for a scene.
 */
using IxneLix.Game;
using System.Collections.Generic;
using UnityEngine;

public class SceneDepBundleMgr : SingletonBase<SceneDepBundleMgr>
{
    Dictionary<int, SceneDepBundle> _bundleDeps = new Dictionary<int, SceneDepBundle>();

    public List<string> GetBundlesByScene(int id)
    {
        SceneDepBundle deps;
        if(_bundleDeps.TryGetValue(id, out deps)) {
            return deps.GetBundleList();
        }
        Debug.LogError("GetBundlesByScene error: scene is " + id);
        // An unknown scene logs an error and yields a fresh empty list; GetSceneDepBundleByScene
        // returns null instead.
        return new List<string>();
    }

    public SceneDepBundle GetSceneDepBundleByScene(int id)
    {
        SceneDepBundle deps;
        _bundleDeps.TryGetValue(id, out deps);
        return deps;
    }

    public void Init(SceneDepBundleInfos infos)
    {
        if(null != infos) {
            foreach(var deps in infos.sceneBundleInfos) {
                deps.Init();
                // Add throws on a repeated sceneId, including when Init runs twice with the same
                // data.
                _bundleDeps.Add(deps.sceneId, deps);
            }
        }
    }
}
