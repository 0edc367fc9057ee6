/*
 * Loads spine, particle, timeline, character, UI, audio, font and tutorial assets by type and
 * name, and gives each caller its own instance through a callback. Requests are keyed by enum name
 * plus asset name, and all callers of one key share a LoaderBatch held in _LoadingBatch. Paths
 * come from BundleDependciesMgr in bundle mode or from type folders in local mode. When the batch
 * finishes, OnLoadComplete either answers queued callers at once or first loads assets in a
 * coroutine. LoadRes adds a reference that RemoveLoader releases.
 */
using UnityEngine;
using System;
using IxneLix.Common.Utility;
using IxneLix.Resources;
using System.Collections;
using System.Collections.Generic;

namespace IxneLix.Common.Load
{

    class GeneralResLoader : MonoBehaviourSingle<GeneralResLoader>
    {
        #region 私有变量
        //正在加载中的batch队列。    
        private Dictionary<string, LoaderBatch> _LoadingBatch = new Dictionary<string, LoaderBatch>();
        /// <summary>
        /// Maps each enum value to its name and is filled once in Awake. GetLoadingKey indexes it,
        /// so a request made before Awake throws KeyNotFoundException.
        /// </summary>
        private Dictionary<EResType, string> _typeDic = new Dictionary<EResType, string>();
        #endregion
        #region 加载接口
        public GeneralResLoader()
        {
            
        }

        void Awake()
        {
            foreach (var value in Enum.GetValues(typeof(EResType)))
            {
                _typeDic.Add((EResType)value, Enum.GetName(typeof(EResType), value));
            }
        }

        //加载Res不进行常驻
        public void LoadResOnce<T>(EResType type, string key, GeneralResComplete<T> fun, params object[] arms) where T : UnityEngine.Object
        {
            // The result is cast with as, so a wrong T reaches the callback as null rather than
            // throwing.
            this.LoadResBatch(type, key, delegate (UnityEngine.Object obj, object[] p)
            {
                fun((obj as T), p);
            }, false, arms);
        }

        //加载Res并进行常驻
        public void LoadRes<T>(EResType type, string key, GeneralResComplete<T> fun, params object[] arms) where T : UnityEngine.Object
        {
            // isKeep true adds a reference only when this call creates the batch; a batch already
            // made by LoadResOnce is reused as it is. A null fun is allowed and just starts or
            // joins the load.
            this.LoadResBatch(type, key, delegate (UnityEngine.Object obj, object[] p)
            {
                if (fun != null)
                {
                    fun((obj as T), p);
                }
            }, true, arms);
        }

        /// <summary>
        /// Releases the batch and forgets it, so the next request for this type and key starts a
        /// new load; unknown keys are ignored.
        /// </summary>
        public void RemoveLoader(EResType type, string key)
        {
            LoaderBatch batch;
            var loadingKey = GetLoadingKey(type, key);
            if (_LoadingBatch.TryGetValue(loadingKey, out batch))
            {
                if (batch != null)
                {
                    batch.RemoveReference();
                }
                _LoadingBatch.Remove(loadingKey);
            }
        }
        #endregion 通用加载接口

        #region 获取batch
        /// <summary>
        /// An empty key, or one with no bundle paths, answers at once with null. A finished batch
        /// that needs no per-asset async load answers synchronously with a fresh instance of its
        /// first asset, or null if it has none. Otherwise fun waits in the batch queue.
        /// </summary>
        private void LoadResBatch(EResType type, string key, GeneralResComplete fun, bool isKeep, params object[] arms)
        {
            if (string.IsNullOrEmpty(key))
            {
                ActionLoadCompleteDel(fun, null, arms);
                return;
            }
            var loadingKey = GetLoadingKey(type, key);
            //从正在加载的netbundle队列读取
            LoaderBatch batch = GetBatch(loadingKey);
            if (batch == null)
            {
                //创建加载指定的netbundle资源
                batch = CreateBatch(loadingKey, type, key, isKeep);
                if (batch == null)
                {
                    ActionLoadCompleteDel(fun, null, arms);
                    return;
                }
                batch.generalResComplete = new List<GeneralResComplete>();
                batch.generalResArms = new List<object[]>();
            }
            //如果已经加载完成
            if (batch.isDone && !batch.NeedAssetsAsync)
            {
                UnityEngine.Object gObj = null;
                //如果有loader那么就触发回调 arms就是key
                if (batch.assetCount > 0)
                {
                    gObj = batch.GetAsset(0).Instantiate<UnityEngine.Object>();
                    if (gObj != null)
                    {
                        gObj.name = key;
                    }
                }
                ActionLoadCompleteDel(fun, gObj, arms);
            }
            else if (fun != null)
            {
                // A null fun is not queued; the request then only starts or keeps the load.
                batch.generalResComplete.Add(fun);
                batch.generalResArms.Add(arms);
            }
        }
        #endregion

        #region batch来源
        /// <summary>
        /// For example, AssetType_Audio with key "click" gives "AssetType_Audioclick", which keeps
        /// same-named assets of different types apart.
        /// </summary>
        private string GetLoadingKey(EResType type, string key)
        {
            return _typeDic[type] + key;
        }
        private LoaderBatch GetBatch(string key)
        {
            LoaderBatch batch = null;
            _LoadingBatch.TryGetValue(key, out batch);
            return batch;
        }



        /// <summary>
        /// Returns null when no paths are found. The plain key goes in as the batch's first
        /// parameter, which OnLoadComplete reads back.
        /// </summary>
        private LoaderBatch CreateBatch(string loadingKey, EResType type, string key, bool isKeep)
        {
            string[] paths = GetBatchPaths(type, key);
            if (paths == null || paths.Length < 1)
            {
                return null;
            }

            LoaderBatch batch = MonoBehaviourSingle<LoaderManager>.GetInstance().LoadBatchAsset(paths, OnLoadComplete, isKeep, type, AssetPathType.Type_Default, false, key);
            _LoadingBatch[loadingKey] = batch;

            if (isKeep)      //如果长驻内存，添加引用计数
            {
                batch.AddReference();
            }
            return batch;
        }
        #endregion
        #region 资源路径
        /// <summary>
        /// Loader types other than these two give null, so CreateBatch makes no batch.
        /// </summary>
        private string[] GetBatchPaths(EResType type, string key)
        {
            switch (ResourcesSetting.LoaderType)
            {
                case ELoaderType.LoaderType_AssetBundle:
                    return GetAssetBundlePaths(type, key);
                case ELoaderType.LoaderType_Local:
                    return GetLocalPaths(type, key);
            }
            return null;
        }

        private string[] GetAssetBundlePaths(EResType type, string key)
        {
            switch (type)
            {
                case EResType.AssetType_Spine:
                    return BundleDependciesMgr.GetInstance().GetSpineRes(key);
                case EResType.AssetType_Particle:
                    return BundleDependciesMgr.GetInstance().GetParticleRes(key);
                case EResType.AssetType_Timeline:
                    return BundleDependciesMgr.GetInstance().GetRes(key, BundleDependciesMgr.BundleType.Timeline);
                case EResType.AssetType_Character:
                    return BundleDependciesMgr.GetInstance().GetRes(key, BundleDependciesMgr.BundleType.Character);
                case EResType.AssetType_UI:
                    return BundleDependciesMgr.GetInstance().GetPanelRes(key);
                case EResType.AssetType_Audio:
                    return BundleDependciesMgr.GetInstance().GetAudioRes(key);
                case EResType.AssetType_Font:
                    return BundleDependciesMgr.GetInstance().GetRes(key, BundleDependciesMgr.BundleType.Font);
                case EResType.AssetType_Tutorial:
                    return BundleDependciesMgr.GetInstance().GetRes(key, BundleDependciesMgr.BundleType.Tutorial);
            }
            throw new NotSupportedException(type.ToString());
        }

        /// <summary>
        /// Local mode gives one project path from the type's folder: audio uses .ogg, fonts .ttf
        /// and the rest .prefab; e.g. AssetType_Font and "Title" give FontFolder/Title.ttf.
        /// </summary>
        private string[] GetLocalPaths(EResType type, string key)
        {
            string[] paths = new string[1];
            switch (type)
            {
                case EResType.AssetType_Spine:
                    paths[0] = string.Format("{0}/{1}.prefab", ResourcesSetting.PrefabSpineFolder, key);
                    break;
                case EResType.AssetType_Particle:
                    paths[0] = string.Format("{0}/{1}.prefab", ResourcesSetting.PrefabFxFolder, key);
                    break;
                case EResType.AssetType_Timeline:
                    paths[0] = string.Format("{0}/{1}.prefab", ResourcesSetting.TimelineFolder, key);
                    break;
                case EResType.AssetType_Character:
                    paths[0] = string.Format("{0}/{1}.prefab", ResourcesSetting.CharacterFolder, key);
                    break;
                case EResType.AssetType_UI:
                    paths[0] = string.Format("{0}/{1}.prefab", ResourcesSetting.PrefabUIFolder, key);
                    break;
                case EResType.AssetType_Tutorial:
                    paths[0] = string.Format("{0}/{1}.prefab", ResourcesSetting.PrefabTutorialFolder, key);
                    break;
                case EResType.AssetType_Audio:
                    paths[0] = string.Format("{0}/{1}.ogg", ResourcesSetting.AudioFolder, key);
                    break;
                case EResType.AssetType_Font:
                    paths[0] = string.Format("{0}/{1}.ttf", ResourcesSetting.FontFolder, key);
                    break;
                default:
                    throw new NotSupportedException(type.ToString());
            }
            return paths;
        }

        #endregion
        #region 回调

        private void OnLoadComplete(LoaderBatch batch)
        {
            //加载失败返回NULL
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1)
            {
                OnResComplete(batch, null);
                return;
            }

            //主key在batch参数中的位置0
            string key = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(key))
            {
                OnResComplete(batch, null);
                return;
            }
            // IsLoadAll batches load everything first, and NeedAssetsAsync is checked only
            // afterwards.
            if (batch.IsLoadAll)
            {
                batch.LoadAll();
            }
            //一个一个的Asset加载
            if (batch.NeedAssetsAsync)
            {
                // Assets that still need loading are finished in a coroutine before any callback
                // runs.
                StartCoroutine(LoadAssetsAsync(key, batch));
            }
            else

            {
                OnBatchDone(key, batch);
            }
        }

        /// <summary>
        /// CutAssetRefCount runs only after OnBatchDone returns; if OnBatchDone throws, the
        /// exception is logged and the count is left as is.
        /// </summary>
        private IEnumerator LoadAssetsAsync(string key, LoaderBatch batch)
        {
            yield return batch.LoadAssetsAsync();
            try
            {
                OnBatchDone(key, batch);

                //加载后assetbundle引用计数-1
                batch.CutAssetRefCount();
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                Debug.LogError(e.StackTrace);
            }

        }

        /// <summary>
        /// Each queued caller gets its own instance of the first asset, named after the key. An
        /// exception while instantiating stops the loop, and the lists are still cleared, so
        /// callers after it get no callback.
        /// </summary>
        private void OnBatchDone(string key, LoaderBatch batch)
        {
            Loader loader = batch.GetAsset(0);
            //如果当前批次不是常驻模式，那么加载完成以后，从加载中的队列里移除。
            if (!loader.unloadAllLoadedObjects)
            {
                // The loader's resType rebuilds the same key that LoadResBatch stored the batch
                // under.
                _LoadingBatch.Remove(GetLoadingKey(loader.resType, key));
            }
            if (batch.generalResComplete != null)
            {
                for (int i = 0; i < batch.generalResComplete.Count; i++)
                {
                    try
                    {
                        UnityEngine.Object gObj = loader.Instantiate<UnityEngine.Object>();
                        gObj.name = key;
                        ActionLoadCompleteDel(batch.generalResComplete[i], gObj, batch.generalResArms[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message);
                        Debug.LogError(e.StackTrace);
                        break;
                    }
                }
                batch.generalResComplete.Clear();
                batch.generalResArms.Clear();
            }
        }

        /// <summary>
        /// Gives every queued caller the same obj, null on failure, with its paired args, then
        /// empties both lists.
        /// </summary>
        private void OnResComplete(LoaderBatch batch, UnityEngine.Object obj)
        {
            if (batch.generalResComplete != null)
            {
                for (int i = 0; i < batch.generalResComplete.Count; i++)
                {
                    ActionLoadCompleteDel(batch.generalResComplete[i], obj, batch.generalResArms[i]);
                }
                batch.generalResComplete.Clear();
                batch.generalResArms.Clear();
            }
        }

        /// <summary>
        /// Ignores a null fun and logs any exception from the callback with e.ToString(), which
        /// includes the stack trace.
        /// </summary>
        protected void ActionLoadCompleteDel(GeneralResComplete fun, UnityEngine.Object gObj, params object[] arms)
        {
            if (fun == null)
            {
                return;
            }

            try
            {
                fun(gObj, arms);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
        #endregion
    }
}
