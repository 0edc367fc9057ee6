/*
 * Starts batches of asset loads and reports each one through its BatchComplete a frame later, from
 * a coroutine. Only local loading exists in this build: with any other loader type the batch
 * finishes with isError set.
 */
using System;
using System.Collections;
using UnityEngine;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Load
{
    public class LoaderManager : MonoBehaviourSingle<LoaderManager>
    {
        /// <summary>
        /// parameters travel with the batch and come back through GetParameter. isLoadAll asks
        /// for all assets to be read at once (LoaderBatch.IsLoadAll).
        /// </summary>
        public LoaderBatch LoadBatchAsset(string[] paths, BatchComplete complete, bool keep, EResType resType, AssetPathType pathType, bool isLoadAll, params object[] parameters)
        {
            LoaderBatch batch = new LoaderBatch(paths, keep, resType, isLoadAll, parameters);
            StartCoroutine(LoadBatch(batch, complete));
            return batch;
        }

        private IEnumerator LoadBatch(LoaderBatch batch, BatchComplete complete)
        {
            yield return null;

            bool error = ResourcesSetting.LoaderType != ELoaderType.LoaderType_Local;
            if (error)
            {
                Debug.LogError("Asset bundles are not part of this build: " + ResourcesSetting.LoaderType);
            }
            batch.SetDone(error);

            if (complete == null)
            {
                yield break;
            }
            try
            {
                complete(batch);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}
