/*
 * The PlayerPrefs keys under which the installed versions are recorded, and the versions packaged
 * with the app. The app's version string reads "major.minor.res": major and minor make the app
 * version (major * 100 + minor), the last part is the version of the resources packed with it.
 */
using UnityEngine;

public static class ServiceManager
{
    public const string ClientVersionKey = "Ixnelix.ClientVersion";
    public const string ResVersionKey = "Ixnelix.ResVersion";
    public const string MiniVersionKey = "Ixnelix.MiniVersion";

    public static readonly PackVersion PackResVersion = new PackVersion(Application.version);

    public class PackVersion
    {
        public readonly int AppVersionInt;
        public readonly int ResVersionInt;

        public PackVersion(string version)
        {
            string[] parts = version.Split('.');
            AppVersionInt = Part(parts, 0) * 100 + Part(parts, 1);
            ResVersionInt = Part(parts, 2);
        }

        private static int Part(string[] parts, int index)
        {
            int value;
            if (index < parts.Length && int.TryParse(parts[index], out value))
            {
                return value;
            }
            return 0;
        }
    }
}
