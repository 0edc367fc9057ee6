/*
 * Paths on the device: the content shipped with the app and the bundle folder that installs and
 * updates write to. Both end with a slash so callers append file names directly.
 */
using UnityEngine;

public static class ResourcesPath
{
    public static string AppContentPath
    {
        get
        {
            return Application.streamingAssetsPath + "/";
        }
    }

    public static string localBundlePath
    {
        get
        {
            return Application.persistentDataPath + "/bundle/";
        }
    }
}
