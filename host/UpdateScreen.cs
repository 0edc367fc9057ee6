// The update screen, part of the client's first scene ("Main"): UIUpdateInfoPanel parents the new-version
// panel under Canvas0 and, once the update ends, follows the next scene's loading, so it lives with the UI root.
// Its view (Resources Update/UIUpdateInfoPanel) carries the updater: UpdateController on the object with
// InstallData, before the panel, which listens to it from OnEnable and gets its tips from it when it starts.
// Public: the client tests build the same scene.
using UnityEngine;

namespace IxneLixHost
{
    public static class UpdateScreen
    {
        public static void Build(Transform canvas)
        {
            GameObject panel = Object.Instantiate(UnityEngine.Resources.Load<GameObject>("Update/UIUpdateInfoPanel"));
            panel.name = "UIUpdateInfoPanel";
            panel.transform.SetParent(canvas, false);
        }
    }
}
