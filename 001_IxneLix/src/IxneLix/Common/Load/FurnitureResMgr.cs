/*
 * Loads furniture prefabs, appear-effect prefabs and furniture materials, and hands each new
 * instance to a caller's callback. Local loader mode goes to folder helpers. Bundle mode maps
 * every prefab to one key, the lower-cased current scene name. The first request for a key makes a
 * LoaderBatch through LoaderManager and queues its callback; OnLoadComplete then stores the
 * finished AssetBundle in _bundles and runs the queue. Later requests find the bundle there and
 * instantiate through a coroutine. Clear empties the table, releases batch references and forgets
 * the scene key.
 */
using IxneLix.Resources;
using IxneLix.Common.Utility;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace IxneLix.Common.Load
{
    public class FurnitureResMgr : MonoBehaviourSingle<FurnitureResMgr>
    {
        /// <summary>
        /// Finished bundles keyed by bundle path. An entry may hold null; Load and InstantiateMat
        /// then log an error and call back with null instead of loading.
        /// </summary>
        private Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// Bundle key shared by every furniture prefab, read from the current scene name by
        /// GetBundlePath. Clear resets it, so the first request afterwards reads the scene name
        /// again.
        /// </summary>
        private string _furnitureBundle;
        //正在加载中的中间netbundle队列。
        private Dictionary<string, LoaderBatch> _LoadingBatch = new Dictionary<string, LoaderBatch>();

        #region 加载物件资源相关
        /// <summary>
        /// 加载家具
        /// </summary>
        /// <param name="prefab"></param>
        /// <param name="action"></param>
        /// <param name="arms"></param>
        public void PreloadGameObject(string prefab, Action<GameObject,object[]> action, params object[] arms)
        {
            //加载本地资源
            if(ResourcesSetting.LoaderType == ELoaderType.LoaderType_Local)
            {
                LoadGameObject(prefab, action, arms);
                return;
            }


            //加载bundle资源
            string path = GetBundlePath(prefab);
            // The bundle is already stored, so instantiate at once, with NavMesh tagging, exactly
            // as LoadGameObject would.
            if (_bundles.ContainsKey(path))
            {
                StartCoroutine(Load(prefab, action, true, arms));
            }
            else
            {
                // The bundle is not stored yet, so queue a callback on the shared batch and
                // instantiate through LoadGameObject once OnLoadComplete has run. If the load
                // fails the key stays missing, so Load only logs an error and action is never
                // called. If no dependency paths exist, no batch is made and nothing is called.
                PreloadBundle(prefab, delegate
                {
                    LoadGameObject(prefab, action, arms);
                });
            }
        }

        /// <summary>
        /// In bundle mode the scene bundle must already be in _bundles; otherwise Load logs an
        /// error and action is not called, so use PreloadGameObject when unsure.
        /// </summary>
        public void LoadGameObject(string prefab, Action<GameObject,object[]> action, params object[] arms)
        {
            //加载本地资源
            if (ResourcesSetting.LoaderType == ELoaderType.LoaderType_Local)
            {
                action(LoadLocalFurniture(prefab), arms);
                return;
            }



            //加载bundle资源
            StartCoroutine(Load(prefab, action, true, arms));
        }

        /// <summary>
        /// Same flow as LoadGameObject, but isBind is false, so effect instances get no
        /// NavMeshSourceTag components.
        /// </summary>
        public void LoadAppearEffect(string prefab, Action<GameObject, object[]> action, params object[] arms)
        {
            //加载本地资源
            if (ResourcesSetting.LoaderType == ELoaderType.LoaderType_Local)
            {
                action(LoadLocalFurniture(prefab,false), arms);
                return;
            }


            //加载bundle资源
            StartCoroutine(Load(prefab, action, false, arms));
        }

        /// <summary>
        /// Materials come from their own bundle, ResourcesSetting.FurnitureMatBundleFile, not the
        /// scene bundle, so LoadMat loads or reuses that bundle itself.
        /// </summary>
        public void LoadFurnitureMat(string mat, Action<Material> action)
        {
            //加载本地资源
            if (ResourcesSetting.LoaderType == ELoaderType.LoaderType_Local)
            {
                action(LoadLocalMaterial(mat));
                return;
            }


            LoadMat(mat, action);
        }

        /// <summary>
        /// The same load, with the callback form of the prefab loaders: it gets the caller's arms back.
        /// </summary>
        public void LoadFurnitureMat(string mat, Action<Material, object[]> action, params object[] arms)
        {
            LoadFurnitureMat(mat, (Material loaded) => action(loaded, arms));
        }

        private GameObject LoadLocalFurniture(string prefab, bool isBind=true)
        {
            string fullPath = GetFurnitureFullPath(prefab);
            if (fullPath == null)
            {
                Debug.LogError("Can't find local furniture: " + prefab);
                return null;
            }
            GameObject obj = UnityEngine.Resources.Load<GameObject>(ToResourcesPath(fullPath));
            if (obj == null)
            {
                return null;
            }
            obj = GameObject.Instantiate(obj) as GameObject;
            obj.name = prefab;
            if (isBind)
            {
                BindNavMeshSourceTag(obj);
            }
            return obj;
        }

        private Material LoadLocalMaterial(string material)
        {
            string key = string.Format("{0}/{1}.mat", ResourcesSetting.FurnitureMatFolder, material);
            Material mat = UnityEngine.Resources.Load<Material>(ToResourcesPath(key));
            if (mat == null)
            {
                return null;
            }
            return GameObject.Instantiate(mat) as Material;
        }

        /// <summary>
        /// A project path under Assets/Resources as Resources.Load takes it: "Assets/Resources/Furniture/Sofa.prefab"
        /// gives "Furniture/Sofa".
        /// </summary>
        private static string ToResourcesPath(string assetPath)
        {
            string path = assetPath.Substring("Assets/Resources/".Length);
            return path.Substring(0, path.Length - Path.GetExtension(path).Length);
        }

        /// <summary>
        /// Rescans the whole furniture folder tree on each call. It returns the first prefab whose
        /// file name, without extension, equals prefab exactly, or null if none does. The folder is
        /// made absolute by replacing "Assets" with Application.dataPath. The hit is made
        /// project-relative again after backslashes become slashes; e.g. dataPath /P/Assets and
        /// /P/Assets/Furn/Sofa.prefab give Assets/Furn/Sofa.prefab.
        /// </summary>
        private string GetFurnitureFullPath(string prefab)
        {
            string folder = ResourcesSetting.FurnitureFolder.Replace("Assets", Application.dataPath);
            string[] files = Directory.GetFiles(folder, "*.prefab", SearchOption.AllDirectories);

            foreach (string file in files)
            {
                string filename = Path.GetFileNameWithoutExtension(file);
                if (filename == prefab)
                {
                    return file.Replace(@"\", "/").Replace(Application.dataPath, "Assets");
                }
            }

            return null;
        }

        /// <summary>
        /// Starts the scene bundle load when it is not stored; when it already is, onLoad runs at
        /// once with null arguments.
        /// </summary>
        private void PreloadBundle(string prefab, GeneralResComplete onLoad)
        {
            string bundlePath = GetBundlePath(prefab);
            if (!_bundles.ContainsKey(bundlePath))
            {
                LoadBundle(bundlePath, prefab, onLoad);
            }
            else
            {
                onLoad(null,null);
            }
        }

        /// <summary>
        /// Loads each bundle path once: a request that arrives while a batch for the same path is
        /// in _LoadingBatch only adds its callback to that batch.
        /// </summary>
        private void LoadBundle(string bundlePath, string prefab, GeneralResComplete onLoad)
        {
            if (bundlePath != null)
            {
                //从正在加载的中间netbundle队列读取
                LoaderBatch batch = GetBatch(bundlePath);
                if (batch == null)
                {
                    //创建加载指定的中间netbundle资源
                    batch = CreateBatch(bundlePath);
                    //场景中间netbundle是常驻内存中的。
                    if (batch != null)
                    {
                        // The reference is added only when the batch is created, so each key holds
                        // exactly one; Clear or a failed load releases it.
                        batch.AddReference();
                    }                    
                }
                if (batch != null && onLoad != null)
                {
                    if (batch.generalResComplete == null)
                    {
                        batch.generalResComplete = new List<GeneralResComplete>();
                        batch.generalResArms = new List<object[]>();
                    }
                    batch.generalResComplete.Add(onLoad);
                    // Callbacks and their args sit at the same index so OnResComplete can pair
                    // them; each args array holds just the requested name.
                    batch.generalResArms.Add(new List<object> { prefab }.ToArray());
                }
            }
        }

        /// <summary>
        /// Loads the prefab asynchronously from the stored bundle and passes a new instance to
        /// action. A missing key only logs. A null bundle, a missing asset or an exception gives
        /// action null. Exceptions from action are logged rather than thrown into the coroutine.
        /// </summary>
        IEnumerator Load(string prefab, Action<GameObject,object[]> action, bool isBind, params object[] arms)
        {
            string bundlePath = GetBundlePath(prefab);
            AssetBundle bundle;
            if (_bundles.TryGetValue(bundlePath, out bundle))
            {
                if (bundle == null)
                {
                    Debug.LogError("Bundle is null: " + prefab);
                    try
                    {
                        action(null, arms);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.StackTrace);
                        Debug.LogError(e.Message);
                    }
                    yield break;
                }
                AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>(prefab);
                yield return request;
                GameObject obj;
                try
                {
                    obj = request.asset as GameObject;
                    if (obj != null)
                    {
                        obj = GameObject.Instantiate(obj) as GameObject;
                        // Replaces Unity's "(Clone)" suffix so the instance is named exactly as
                        // the prefab.
                        obj.name = prefab;

                        if(isBind)
                            BindNavMeshSourceTag(obj);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.StackTrace);
                    Debug.LogError(e.Message);
                    obj = null;
                }
                try
                {
                    action(obj, arms);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.StackTrace);
                    Debug.LogError(e.Message);
                }
            }
            else
            {
                Debug.LogError("Load Furniture GameObject Error: " + bundlePath);
            }
        }
        #endregion
        #region 材质加载
        //加载材质
        private void LoadMat(string mat, Action<Material> action)
        {
            AssetBundle bundle;
            if (_bundles.TryGetValue(ResourcesSetting.FurnitureMatBundleFile, out bundle))
            {
                StartCoroutine(InstantiateMat(bundle, mat, action));
            }
            else
            {
                // On the first request, the queued callback starts InstantiateMat with whatever
                // the batch delivers: the bundle on success, or null on failure, which
                // InstantiateMat answers with action(null). Concurrent requests share the one
                // batch.
                LoadBundle(ResourcesSetting.FurnitureMatBundleFile, mat, delegate (UnityEngine.Object ab, object[] args)
                {
                    StartCoroutine(InstantiateMat(ab as AssetBundle, mat, action));
                });
            }
        }
        #endregion
        #region 加载同步资源
        /// <summary>
        /// 只适用于物件、编辑器模式下  
        /// 纹理bud
        /// 材质、mat
        /// </summary>
        /// <param name="prefab"></param>
        /// <param name="action"></param>
        /// <param name="arms"></param>
        private void LoadSync(string prefab, Action<GameObject,object[]> action, params object[] arms)
        {
            string bundlePath = GetBundlePath(prefab);

            AssetBundle bundle;
            if (_bundles.TryGetValue(bundlePath, out bundle))
            {
                if (bundle == null)
                {
                    Debug.LogError("Bundle is null: " + prefab);
                    try
                    {
                        action(null, arms);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.StackTrace);
                        Debug.LogError(e.Message);
                    }
                    return;
                }
                GameObject obj = bundle.LoadAsset(prefab) as GameObject;
                try
                {
                    obj = GameObject.Instantiate(obj) as GameObject;
                    obj.name = prefab;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.StackTrace);
                    Debug.LogError(e.Message);
                    obj = null;
                }
                try
                {
                    action(obj, arms);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.StackTrace);
                    Debug.LogError(e.Message);
                }
            }
            else
            {
                Debug.LogError("LoadSync Furniture GameObject Error: " + bundlePath);
            }
        }
        /// <summary>
        /// Returns an instantiated copy so edits do not touch the bundle's shared material. A null
        /// bundle gets action(null) at once. A missing asset makes Instantiate throw, which is
        /// logged and also reported as null.
        /// </summary>
        IEnumerator InstantiateMat(AssetBundle bundle, string mat, Action<Material> action)
        {
            if (bundle == null)
            {
                Debug.LogError("Bundle is null: " + mat);
                try
                {
                    action(null);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.StackTrace);
                    Debug.LogError(e.Message);
                }
                yield break;
            }
            AssetBundleRequest request = bundle.LoadAssetAsync<Material>(mat);
            yield return request;
            Material obj;
            try
            {
                obj = request.asset as Material;
                obj = GameObject.Instantiate(obj) as Material;
            }
            catch (Exception e)
            {
                Debug.LogError(e.StackTrace);
                Debug.LogError(e.Message);
                obj = null;
            }
            try
            {
                action(obj);
            }
            catch (Exception e)
            {
                Debug.LogError(e.StackTrace);
                Debug.LogError(e.Message);
            }
        }
        #endregion
        /// <summary>
        /// Bundles are only dropped from the table here, not unloaded; the reference each batch
        /// took in LoadBundle is released.
        /// </summary>
        public override void Clear()
        {
            _bundles.Clear();
            foreach (KeyValuePair<string, LoaderBatch> kvPair in _LoadingBatch)
            {
                kvPair.Value.RemoveReference();
            }
            _LoadingBatch.Clear();
            _furnitureBundle = null;
        }

        /// <summary>
        /// Every prefab maps to the same key, the lower-cased current scene name cached in
        /// _furnitureBundle; e.g. scene "Bedroom" gives "bedroom".
        /// </summary>
        private string GetBundlePath(string prefab)
        {
            if (_furnitureBundle == null)
            {
                _furnitureBundle = SceneMgr.Instance.GetCurScene().ToLower();
            }
            return _furnitureBundle;
        }

        private bool RemoveBatch(LoaderBatch batch)
        {
            foreach (KeyValuePair<string, LoaderBatch> kvPair in _LoadingBatch)
            {
                if (kvPair.Value == batch)
                {
                    _LoadingBatch.Remove(kvPair.Key);
                    return true;
                }
            }
            return false;
        }

        private LoaderBatch GetBatch(string key)
        {
            LoaderBatch batch = null;
            _LoadingBatch.TryGetValue(key, out batch);
            return batch;
        }

        //创建指定资源的batch
        private LoaderBatch CreateBatch(string key)
        {
            // Returns null, leaving _LoadingBatch untouched, when the dependency manager lists no
            // paths for the key.
            string[] paths = BundleDependciesMgr.GetInstance().GetRes(key, BundleDependciesMgr.BundleType.Furniture);
            if (paths == null || paths.Length < 1)
            {
                return null;
            }

            // The key is stored as the batch's first parameter so OnLoadComplete can tell which
            // bundle finished. Keep is false here, and LoadBundle adds the reference instead.
            LoaderBatch batch = MonoBehaviourSingle<LoaderManager>.GetInstance().LoadBatchAsset(paths, OnLoadComplete, false, EResType.AssetType_Furniture, AssetPathType.Type_Default, false, key);
            _LoadingBatch[key] = batch;
            return batch;
        }

        /// <summary>
        /// A batch that errored, is unfinished, has no assets or lacks its key still runs its
        /// queued callbacks, with null instead of a bundle, and leaves the table, so a later request
        /// loads again.
        /// </summary>
        private void OnLoadComplete(LoaderBatch batch)
        {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1)
            {
                bool removed = RemoveBatch(batch);
                OnResComplete(batch, null);
                if (removed)
                {
                    batch.RemoveReference();
                }
                return;
            }

            string key = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(key))
            {
                bool removed = RemoveBatch(batch);
                OnResComplete(batch, null);
                if (removed)
                {
                    batch.RemoveReference();
                }
                return;
            }

            for (int i = batch.assetCount-1; i>=0;i-- )
            {
                Loader loader = batch.GetAsset(i);
                if (loader == null)
                {
                    continue;
                }
            }


            // Only the first loader's bundle is stored under the key, and that same bundle goes to
            // every queued callback.
            AssetBundle bundle = batch.GetAsset(0).GetAssetBundle();
            _bundles.Add(key, bundle);
            OnResComplete(batch, bundle);
        }

        /// <summary>
        /// Runs each queued callback with its paired args, logging exceptions so the others still
        /// run. It then empties both lists so a later completion cannot call them twice.
        /// </summary>
        private void OnResComplete(LoaderBatch batch, UnityEngine.Object obj)
        {
            if (batch.generalResComplete != null)
            {
                for (int i = 0; i < batch.generalResComplete.Count; i++)
                {
                    try
                    {
                        batch.generalResComplete[i](obj, batch.generalResArms[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.StackTrace);
                        Debug.LogError(e.Message);
                    }
                }
                batch.generalResComplete.Clear();
                batch.generalResArms.Clear();
            }
        }

        /// <summary>
        /// Marks every object with a MeshFilter, inactive ones included, as a NavMesh source unless
        /// it is tagged Unwalkable.
        /// </summary>
        private void BindNavMeshSourceTag(GameObject obj)
        {
            MeshFilter[] meshFilters = obj.GetComponentsInChildren<MeshFilter>(true);
            for(int i=0;i<meshFilters.Length;i++)
            {
                GameObject tempObj = meshFilters[i].gameObject;
                if (!tempObj.CompareTag("Unwalkable"))
                {
                    tempObj.AddComponent<NavMeshSourceTag>();
                }
            }
        }
    }
}
