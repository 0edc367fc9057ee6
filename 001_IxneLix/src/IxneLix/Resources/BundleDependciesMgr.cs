/*
 * Names the bundle files an asset lives in when assets come from bundles: the key in lower case
 * under its kind's folder, e.g. GetRes("Bedroom", BundleType.Scene) gives "scene/bedroom.bundle".
 * No bundle is built for this project, so no bundle lists further dependencies.
 */

namespace IxneLix.Resources
{
    public class BundleDependciesMgr : SingletonBase<BundleDependciesMgr>
    {
        public enum BundleType
        {
            Timeline,

            Character,

            Font,

            Tutorial,

            Furniture,

            Scene
        }

        public string[] GetSpineRes(string key)
        {
            return GetBundles("spine", key);
        }

        public string[] GetParticleRes(string key)
        {
            return GetBundles("fx", key);
        }

        public string[] GetPanelRes(string key)
        {
            return GetBundles("ui", key);
        }

        public string[] GetAudioRes(string key)
        {
            return GetBundles("audio", key);
        }

        public string[] GetRes(string key, BundleType type)
        {
            switch (type)
            {
                case BundleType.Timeline:
                    return GetBundles(ResourcesSetting.BundleTimelineFolder, key);
                case BundleType.Character:
                    return GetBundles(ResourcesSetting.BundleCharacterFolder, key);
                case BundleType.Furniture:
                    return GetBundles(ResourcesSetting.BundleFurnitureFolder, key);
                case BundleType.Scene:
                    return GetBundles(ResourcesSetting.BundleSceneFolder, key);
                case BundleType.Font:
                    return GetBundles("font", key);
            }
            return GetBundles("tutorial", key);
        }

        /// <summary>
        /// No key, no bundle: null.
        /// </summary>
        private string[] GetBundles(string folder, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            return new string[] { string.Format("{0}/{1}.bundle", folder, key).ToLower() };
        }
    }
}
