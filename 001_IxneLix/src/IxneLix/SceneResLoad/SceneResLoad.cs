/*
 * Declares ISceneChange, whose Unload and Preload both receive the old and new scene names, with
 * Preload finishing through onComplete. Also declares DynamicResType, starting at Material = 0.
 */
using System;
using IxneLix.Common.Game;
using IxneLix.Common.Load;
using IxneLix.Common.Resource;
using IxneLix.UI;
using UnityEngine;
using UnityEngine.Rendering;

namespace IxneLix.SceneResLoad
{
    #region 动态资源与场景的打包加载

    internal interface ISceneChange
    {
        void Unload(string oldScene, string newScene);

        void Preload(string oldScene, string newScene, Action onComplete);
    }

    public enum DynamicResType
    {
        Material = 0,
        Character,
        LocalPlayer,
    }

    #endregion
}
