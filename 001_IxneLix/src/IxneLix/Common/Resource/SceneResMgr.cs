/*
 * Progress of loading the current scene's resources, from 0 to 1, for loading screens (the update
 * screen follows it after the update ends). Scenes load whole through SceneMgr, so the progress is 0
 * while a scene is loading and 1 once it is up.
 */
using IxneLix.Common.Utility;

namespace IxneLix.Common.Resource
{
    public class SceneResMgr : MonoBehaviourSingle<SceneResMgr>
    {
        public float progress
        {
            get { return SceneMgr.Instance.IsEndLoading ? 1f : 0f; }
        }
    }
}
