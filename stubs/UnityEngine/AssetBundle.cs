// Stand-in for Unity's AssetBundle and WWW. A bundle here is a folder of views under Resources: LoadAsset reads
// "<folder>/<name>" through Resources (nothing in the code makes bundles yet; the loaders use Resources). WWW reads
// a local file or file:// address at once, an http(s) address over the network (a coroutine waits for it).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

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
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> request;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                request = http.GetByteArrayAsync(url);
                return;
            }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
            else
            {
                failure = "Could not open " + url;
                data = new byte[0];
            }
        }

        bool Done
        {
            get { return request == null || request.IsCompleted; }
        }

        // An http answer, once it has come: its bytes, or the failure's message (refused, timed out, not found).
        void Finish()
        {
            if (data != null || !Done)
            {
                return;
            }
            if (request.IsCompletedSuccessfully)
            {
                data = request.Result;
                return;
            }
            failure = request.Exception != null ? request.Exception.GetBaseException().Message : "Request timeout";
            data = new byte[0];
        }

        public string error
        {
            get { Finish(); return failure; }
        }

        public byte[] bytes
        {
            get { Finish(); return data ?? new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public override bool keepWaiting
        {
            get { return !Done; }
        }
    }
}
