/*
 * One asset of a LoaderBatch: its project path, its category and whether its batch stays resident.
 * LoadAsset reads it through UnityEngine.Resources, turning the project path into a Resources path
 * (Assets/Resources/Fx/vfx_boom.prefab gives "Fx/vfx_boom"); a missing asset is logged and stays
 * null. Instantiate hands out a copy of the loaded asset.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace IxneLix.Common.Load
{
    public class Loader
    {
        private const string ResourcesRoot = "Assets/Resources/";

        private string          m_Path;
        private EResType        m_ResType;
        private bool            m_Keep;
        private bool            m_Loaded;
        private Object          m_Asset;

        internal Loader(string path, EResType resType, bool keep)
        {
            m_Path = path;
            m_ResType = resType;
            m_Keep = keep;
        }

        public EResType resType
        {
            get
            {
                return m_ResType;
            }
        }

        /// <summary>
        /// True for a resident batch, whose loaded objects are released only when its last
        /// reference goes.
        /// </summary>
        public bool unloadAllLoadedObjects
        {
            get
            {
                return m_Keep;
            }
        }

        internal bool isLoaded
        {
            get
            {
                return m_Loaded;
            }
        }

        internal void LoadAsset()
        {
            string path = m_Path;
            if (path.StartsWith(ResourcesRoot))
            {
                path = path.Substring(ResourcesRoot.Length);
            }
            path = Path.ChangeExtension(path, null);

            m_Asset = UnityEngine.Resources.Load(path, GetAssetType());
            m_Loaded = true;
            if (m_Asset == null)
            {
                Debug.LogError("Load asset failed: " + m_Path);
            }
        }

        internal void Unload()
        {
            m_Asset = null;
            m_Loaded = false;
        }

        /// <summary>
        /// A new copy of the asset, or null when it is missing or not a T.
        /// </summary>
        public T Instantiate<T>() where T : Object
        {
            if (m_Asset == null)
            {
                return null;
            }
            return Object.Instantiate(m_Asset) as T;
        }

        /// <summary>
        /// Assets here come from the Resources folders, never from a bundle, so there is none.
        /// </summary>
        public AssetBundle GetAssetBundle()
        {
            return null;
        }

        private Type GetAssetType()
        {
            switch (m_ResType)
            {
                case EResType.AssetType_Audio:
                    return typeof(AudioClip);
                case EResType.AssetType_Font:
                    return typeof(Font);
            }
            return typeof(GameObject);
        }
    }
}
