/*
 * Container for the per-scene bundle records that SceneDepBundleMgr.Init reads.
 */
using System.Collections.Generic;

public class SceneDepBundleInfos
{
    public List<SceneDepBundle> sceneBundleInfos = new List<SceneDepBundle>();
}
