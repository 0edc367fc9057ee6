// Stand-in for Unity's SystemInfo and QualitySettings: device facts read from this machine where it has them
// (processor count, OS, memory), graphics facts from settings (IXNELIX_GPU_MEMORY in MB, default 1024; the rest
// as a plain software device), and the chosen quality level.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// A fixed 2000 whatever the machine, unlike Unity, which reports the processor's frequency
        /// in MHz.
        /// </summary>
        public static int processorFrequency { get { return 2000; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

        public static int graphicsMemorySize
        {
            get
            {
                int mb;
                return int.TryParse(Environment.GetEnvironmentVariable("IXNELIX_GPU_MEMORY"), out mb) ? mb : 1024;
            }
        }

        public static string graphicsDeviceVendor { get { return "none"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "software"; } }
        public static int graphicsShaderLevel { get { return 30; } }
        public static int supportedRenderTargetCount { get { return 1; } }
        /// <summary>
        /// Each supports flag here is a fixed false, unlike Unity, which reports what the graphics
        /// device can do.
        /// </summary>
        public static bool supports2DArrayTextures { get { return false; } }
        public static bool supports3DRenderTextures { get { return false; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsRenderToCubemap { get { return false; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsRawShadowDepthSampling { get { return false; } }
        public static bool supportsSparseTextures { get { return false; } }
    }

    public static class QualitySettings
    {
        static int level;

        public static int antiAliasing { get; set; }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }
}
