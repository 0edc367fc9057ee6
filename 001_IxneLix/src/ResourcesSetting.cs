/*
 * The loader type and the folders assets are loaded from. Local folders are project paths under
 * Assets/Resources, so a path such as Assets/Resources/UI/UIMain.prefab loads as "UI/UIMain"
 * through UnityEngine.Resources. Bundle folders are named relative to BundleFolder, the bundle tree
 * shipped in the package.
 */
using UnityEngine;

public static class ResourcesSetting
{
    public static ELoaderType LoaderType = ELoaderType.LoaderType_Local;

    #region 本地资源目录
    public const string PrefabUIFolder = "Assets/Resources/UI";

    public const string PrefabSpineFolder = "Assets/Resources/Spine";

    public const string PrefabFxFolder = "Assets/Resources/Fx";

    public const string PrefabTutorialFolder = "Assets/Resources/Tutorial";

    public const string TimelineFolder = "Assets/Resources/Timeline";

    public const string CharacterFolder = "Assets/Resources/Character";

    public const string AudioFolder = "Assets/Resources/Audio";

    public const string FontFolder = "Assets/Resources/Font";

    /// <summary>
    /// FurnitureResMgr scans this folder on disk (with "Assets" replaced by Application.dataPath).
    /// </summary>
    public const string FurnitureFolder = "Assets/Resources/Furniture";

    public const string FurnitureMatFolder = "Assets/Resources/Furniture/Materials";
    #endregion

    #region bundle目录
    public static string BundleFolder
    {
        get
        {
            return Application.streamingAssetsPath + "/bundle";
        }
    }

    public const string BundleSceneFolder = "scene";

    public const string BundleFurnitureFolder = "furniture";

    public const string BundleCharacterFolder = "character";

    public const string BundleTimelineFolder = "timeline";

    /// <summary>
    /// The furniture materials' bundle, a furniture bundle key of its own.
    /// </summary>
    public const string FurnitureMatBundleFile = "furniture_mat";
    #endregion
}
