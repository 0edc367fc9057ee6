// Stand-in for Unity's AssetBundle and WWW. A bundle here is a folder of views under Resources: LoadAsset reads
// "<folder>/<name>" through Resources (nothing in the code makes bundles yet; the loaders use Resources). WWW reads
// a local file or file:// address at once.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal string folder = "";

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public Object LoadAsset(string name, Type type)
        {
            return Resources.Load(folder.Length == 0 ? name : folder + "/" + name, type);
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) };
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class WWW : CustomYieldInstruction
    {
        readonly byte[] data;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
            else
            {
                error = "Could not open " + url;
                data = new byte[0];
            }
        }

        public string error { get; private set; }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(data); }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }
    }
}
