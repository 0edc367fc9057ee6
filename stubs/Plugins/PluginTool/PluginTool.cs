// Stand-in for the app's native device plug-in (PluginTool): file copy out of the package, free storage,
// battery level and CPU name, answered from this machine.
using System;
using System.IO;
using UnityEngine;

public class PluginTool
{
    private static PluginTool _instance;

    public static PluginTool instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PluginTool();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Copies src to dest, creating dest's folder and replacing an existing file.
    /// </summary>
    public void CopyAFile(string src, string dest)
    {
        string dir = Path.GetDirectoryName(dest);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.Copy(src, dest, true);
    }

    /// <summary>
    /// Free bytes on the drive that holds the persistent data path.
    /// </summary>
    public long GetSDFreeSize()
    {
        string path = Path.GetFullPath(Application.persistentDataPath);
        Directory.CreateDirectory(path);
        return new DriveInfo(path).AvailableFreeSpace;
    }

    /// <summary>
    /// Battery charge from 0 to 1 as the system reports it (Linux power supply); -1 when the machine has
    /// no battery, as Unity answers.
    /// </summary>
    public float GetBatLevel()
    {
        const string supplies = "/sys/class/power_supply";
        if (Directory.Exists(supplies))
        {
            foreach (string dir in Directory.GetDirectories(supplies))
            {
                string capacity = Path.Combine(dir, "capacity");
                int percent;
                if (File.Exists(capacity) && int.TryParse(File.ReadAllText(capacity).Trim(), out percent))
                {
                    return percent / 100f;
                }
            }
        }
        return -1f;
    }

    /// <summary>
    /// The CPU's name ("Hardware" or "model name" in /proc/cpuinfo), else the processor type.
    /// </summary>
    public string GetMobileCPUInfo()
    {
        const string cpuinfo = "/proc/cpuinfo";
        if (File.Exists(cpuinfo))
        {
            string model = null;
            foreach (string line in File.ReadAllLines(cpuinfo))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                string key = line.Substring(0, colon).Trim();
                if (key == "Hardware")
                {
                    return line.Substring(colon + 1).Trim();
                }
                if (model == null && key == "model name")
                {
                    model = line.Substring(colon + 1).Trim();
                }
            }
            if (model != null)
            {
                return model;
            }
        }
        return SystemInfo.processorType;
    }
}
