/*
 * Where assets come from: built asset bundles, or the project's own Resources folders. This build
 * has no asset bundles and loads locally (ResourcesSetting.LoaderType).
 */

public enum ELoaderType
{
    LoaderType_AssetBundle,

    LoaderType_Local
}
