/*
 * Starts background downloads of scene bundles once, after both the mini-client start and the
 * game-launch start have been signalled, in either order. Begin walks the milestone chain from the
 * latest milestone. It hands the first scene's bundles to DownloadHelper as the working scene and
 * later ones as queued scenes, then starts sorting.
 */
using IxneLix.Game;
using System.Collections.Generic;

public class DownloadSceneFiles
{
    bool _miniReady = false;
    bool _launchReady = false;
    bool _isBegin = false;

    public void StartInMini()
    {
        _miniReady = true;
        Begin();
    }

    public void StartInLaunchGame()
    {
        _launchReady = true;
        Begin();
    }

    public void ClearMini()
    {
        _miniReady = false;
        // Resetting _isBegin lets the next StartInMini run Begin again, since _launchReady stays
        // set.
        _isBegin = false;
    }

    public int GetBornSceneId()
    {
        int sceneId = 0;
        int milestoneId = SingletonBase<IxneLix.Common.Task.MilestoneManager>.GetInstance().GetLatestMilestone();
        var data = SingletonBase<IxneLix.Common.Task.MilestoneManager>.GetInstance().FindMilestone(milestoneId);
        if (null != data) {
            sceneId = data.GetSceneId();
        }
        // A milestone that is missing or gives scene 0 falls back to the SceneMgr born scene.
        if (0 == sceneId)
        {
            sceneId = SceneMgr.Instance.GetBornSceneId();
            milestoneId = 102000001;
        }
        return sceneId;
    }

    void Begin()
    {
        if (!_miniReady || !_launchReady) {
            return;
        }
        if (_isBegin) {
            return;
        }
        // Set before the mini-client check, so with the mini client off Begin still counts as done
        // and does nothing on later calls.
        _isBegin = true;
        if(!MiniControl.Instance.bOpenMiniClient) {
            return;
        }
        var milestoneId = SingletonBase<IxneLix.Common.Task.MilestoneManager>.GetInstance().GetLatestMilestone();
        var mgr = SingletonBase<IxneLix.Common.Config.PBMilestonesMgr>.GetInstance();
        ALog.Info("MiniUpdate WorkableMilestoneID: " + milestoneId);
        SortMilestone(mgr, milestoneId, true);
        SingletonBase<DownloadHelper>.GetInstance().StartSort(true);
    }

    void SortMilestone(IxneLix.Common.Config.PBMilestonesMgr milestonesMgr, int milestoneID, bool isFirst)
    {
        IxneLix.Common.Config.PBMilestone milestone;
        if (milestonesMgr.TryGetValue(milestoneID, out milestone)) {
            List<string> bundles = SingletonBase<SceneDepBundleMgr>.GetInstance().GetBundlesByScene(milestone.scene_id);
            // The walk follows next_milestone until a milestone is not found or its scene has no
            // bundles.
            if (bundles.Count > 0) {
                if (isFirst) {
                    SingletonBase<DownloadHelper>.GetInstance().JoinWorkScene(bundles);
                } else {
                    SingletonBase<DownloadHelper>.GetInstance().JoinScene(bundles);
                }
                SortMilestone(milestonesMgr, milestone.next_milestone, false);
            }            
        }
    }
}
