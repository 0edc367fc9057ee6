/*
 * Loads what the UI shows: panel prefabs through GeneralResLoader (resident until Destroy), and
 * sprites and textures from the Resources folders UI/Sprite and UI/Texture. Every result comes
 * through the caller's callback, a panel as a new instance named after the panel, an image as the
 * shared asset, or null when it is missing.
 */
using System;
using System.Collections;
using UnityEngine;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;
using Object = UnityEngine.Object;

namespace IxneLix.Common.Resource
{
    public class UIResMgr : MonoBehaviourSingle<UIResMgr>
    {
        private const string SpriteFolder = "UI/Sprite";
        private const string TextureFolder = "UI/Texture";

        public void LoadPanel(string name, Action<string, GameObject> complete)
        {
            MonoBehaviourSingle<GeneralResLoader>.GetInstance().LoadRes<GameObject>(EResType.AssetType_UI, name, delegate (GameObject gObj, object[] arms)
            {
                complete(name, gObj);
            });
        }

        /// <summary>
        /// Releases the panel's prefab; the next LoadPanel of that name loads it again.
        /// </summary>
        public void Destroy(string name)
        {
            MonoBehaviourSingle<GeneralResLoader>.GetInstance().RemoveLoader(EResType.AssetType_UI, name);
        }

        public void LoadImage(string name, Action<Sprite> complete)
        {
            StartCoroutine(LoadAsset<Sprite>(SpriteFolder + "/" + name, complete));
        }

        public void LoadTexture(string name, Action<Texture> complete)
        {
            StartCoroutine(LoadAsset<Texture>(TextureFolder + "/" + name, complete));
        }

        /// <summary>
        /// Answers on the next frame; exceptions from complete are logged.
        /// </summary>
        private IEnumerator LoadAsset<T>(string path, Action<T> complete) where T : Object
        {
            yield return null;
            T asset = UnityEngine.Resources.Load<T>(path);
            if (asset == null)
            {
                Debug.LogError("Load asset failed: " + path);
            }
            try
            {
                complete(asset);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}
