/*
 * A group of assets requested together, with the caller's parameters and the callbacks queued on
 * it. LoaderManager finishes the batch (isDone, isError) a frame after the request; the assets
 * themselves are read afterwards, all at once by LoadAll or one a frame by LoadAssetsAsync, so
 * NeedAssetsAsync stays true until every one is read. A resident batch is held by references:
 * when the last one goes its assets are released.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxneLix.Common.Load
{
    public class LoaderBatch
    {
        /// <summary>
        /// Callbacks waiting for the batch, paired by index with generalResArms; the loaders fill
        /// and empty both.
        /// </summary>
        public List<GeneralResComplete>     generalResComplete;
        public List<object[]>               generalResArms;

        private List<Loader>    m_Loaders = new List<Loader>();
        private object[]        m_Parameters;
        private bool            m_IsLoadAll;
        private bool            m_Done;
        private bool            m_Error;
        private int             m_RefCount;

        internal LoaderBatch(string[] paths, bool keep, EResType resType, bool isLoadAll, object[] parameters)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                m_Loaders.Add(new Loader(paths[i], resType, keep));
            }
            m_IsLoadAll = isLoadAll;
            m_Parameters = parameters;
        }

        public bool isDone
        {
            get
            {
                return m_Done;
            }
        }

        public bool isError
        {
            get
            {
                return m_Error;
            }
        }

        internal void SetDone(bool error)
        {
            m_Done = true;
            m_Error = error;
        }

        public int assetCount
        {
            get
            {
                return m_Loaders.Count;
            }
        }

        /// <summary>
        /// The batch wants its assets read at once, by LoadAll, rather than over frames.
        /// </summary>
        public bool IsLoadAll
        {
            get
            {
                return m_IsLoadAll;
            }
        }

        public bool NeedAssetsAsync
        {
            get
            {
                for (int i = 0; i < m_Loaders.Count; i++)
                {
                    if (!m_Loaders[i].isLoaded)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void LoadAll()
        {
            for (int i = 0; i < m_Loaders.Count; i++)
            {
                if (!m_Loaders[i].isLoaded)
                {
                    m_Loaders[i].LoadAsset();
                }
            }
        }

        /// <summary>
        /// Reads the assets not read yet, one a frame; a caller yields it from a coroutine.
        /// </summary>
        public IEnumerator LoadAssetsAsync()
        {
            for (int i = 0; i < m_Loaders.Count; i++)
            {
                if (!m_Loaders[i].isLoaded)
                {
                    yield return null;
                    m_Loaders[i].LoadAsset();
                }
            }
        }

        /// <summary>
        /// Called once the assets are read, to let go of the bundles they came from. Assets here
        /// come from the Resources folders, which hold no bundle, so there is nothing to let go.
        /// </summary>
        public void CutAssetRefCount()
        {
        }

        public Loader GetAsset(int index)
        {
            if (index < 0 || index >= m_Loaders.Count)
            {
                return null;
            }
            return m_Loaders[index];
        }

        /// <summary>
        /// The request's parameter at index, or default(T) when there is none of that type.
        /// </summary>
        public T GetParameter<T>(int index)
        {
            if (m_Parameters == null || index < 0 || index >= m_Parameters.Length || !(m_Parameters[index] is T))
            {
                return default(T);
            }
            return (T)m_Parameters[index];
        }

        public void AddReference()
        {
            m_RefCount++;
        }

        public void RemoveReference()
        {
            m_RefCount--;
            if (m_RefCount > 0)
            {
                return;
            }
            m_RefCount = 0;
            for (int i = 0; i < m_Loaders.Count; i++)
            {
                m_Loaders[i].Unload();
            }
        }
    }
}
