/*
 * Declares loader callback signatures and EResType, the asset category codes. AssetType_Default is
 * 0, the value an unset category takes.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

using IxneLix.Common.Config;
using IxneLix.Common.Resource;

namespace IxneLix.Common.Load
{
	public delegate void BatchComplete(LoaderBatch batch);

    public enum EResType
    {
        AssetType_Default = 0,	    //默认对应具体代码中的映射.后缀：.prefab.

        AssetType_Audio,

        AssetType_Particle,

        AssetType_Character,

        AssetType_UI,

        AssetType_Tutorial,

        AssetType_Block,

        AssetType_Scene,

        AssetType_Spine,

        AssetType_Timeline,

        AssetType_Furniture,

        AssetType_Font
    }

    /// <summary>
    /// The generic form restricts T to UnityEngine.Object so a handler receives the asset already
    /// typed. arms forwards any extra caller values.
    /// </summary>
    public delegate void GeneralResComplete(Object Obj, params object[] arms);
    public delegate void GeneralResComplete<T>(T Obj, params object[] arms) where T : Object;

    public delegate void LoaderComplete(Loader loader);
}
