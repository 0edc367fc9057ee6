/*
 * When enabled, switches the CameraMgr camera off or on according to its flags, activates each
 * listed transform and deactivates every child of the sibling Character object whose name is not
 * among them. When disabled, it can turn that camera back on once GameManager reports it is
 * initialized.
 */
using IxneLix.Common.Game;
using IxneLix.SceneResLoad;
using LuaFramework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TimelineHelper : MonoBehaviour
{
    public bool closeMainOnPlay;
    public bool openMainOnPlay;
    public bool openMainOnQuit;
    public string BgmName;
    public Transform[] enableTransforms;

    private void OnEnable()
    {
        var camera = CameraMgr.GetInstance().Camera;
        if (camera != null)
        {
            // With both flags set, the camera is first turned off and then back on, so it ends
            // enabled.
            if (closeMainOnPlay && camera.enabled)
            {
                camera.enabled = false;
            }
            if (openMainOnPlay && !camera.enabled)
            {
                camera.enabled = true;
            }
        }
        ActiveTrans();
    }

    private void OnDisable()
    {
        if (openMainOnQuit && GameManager.initialize)
        {
            var camera = CameraMgr.GetInstance().Camera;
            if (camera != null && !CameraMgr.GetInstance().Camera.enabled)
            {
                CameraMgr.GetInstance().Camera.enabled = true;
            }
        }
    }

    private void ActiveTrans()
    {
        List<string> names = new List<string>();
        // A null or empty enableTransforms leaves names empty, so every Character child is hidden.
        if (enableTransforms != null && enableTransforms.Length > 0)
        {
            for (int i = 0; i < enableTransforms.Length; i++)
            {
                if (enableTransforms[i] != null)
                {
                    var tran = enableTransforms[i].gameObject;
                    if (!tran.activeSelf)
                    {
                        tran.SetActive(true);
                    }
                    names.Add(tran.name);
                }
            }
        }
        HideCharacters(names);
    }

    void HideCharacters(List<string> showNames)
    {
        // Needs a parent; Find with a plain name looks only at the parent's direct children.
        var chars = transform.parent.Find("Character");
        if (chars != null)
        {
            for (int i = 0; i < chars.childCount; i++)
            {
                var tran = chars.GetChild(i).gameObject;
                // Matching is by name, so all children that share a listed name stay active.
                if (!showNames.Contains(tran.name))
                {
                    if (tran.activeSelf)
                    {
                        tran.SetActive(false);
                    }
                }
            }
        }
    }
}
