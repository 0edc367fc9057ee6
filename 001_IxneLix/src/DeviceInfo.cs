/*
 * Gathers device facts from Unity for reporting: OS string, model, screen size, network type,
 * battery level and a unique identifier. GetSystemInfo joins model, network type and OS into one
 * dash-separated string, and getOSVersion cuts the Android version number out of the OS string.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using UnityEngine;

public class DeviceInfo
{
    protected static DeviceInfo mInst = null;
    public DeviceInfo() { }
    /// <summary>
    /// Created lazily on first access and reused afterwards; all other members are static and do
    /// not need it.
    /// </summary>
    public static DeviceInfo instance
    {
        get
        {
            if (mInst == null)
                mInst = new DeviceInfo();
            return mInst;
        }
    }



    /// <summary>
    /// 取地址族类型
    /// </summary>
    /// <param name="serverIp">主机ip</param>
    /// <param name="serverPorts">主机端口</param>
    /// <param name="newServerIp">新主机 ip</param>
    /// <param name="ipType">网络类型</param>
    public static void GetIPType(string serverIp, string serverPorts, out string newServerIp, out System.Net.Sockets.AddressFamily ipType)
    {
        // The address is handed back unchanged, and the family is always InterNetwork.
        ipType = System.Net.Sockets.AddressFamily.InterNetwork;
        newServerIp = serverIp;
        try
        {
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("GetIPv6 error:" + e);
        }
    }

    /// <summary>
    /// 取得剩余电池电量
    /// </summary>
    /// <returns></returns>
    public static float GetBatLevel()
    {
        return PluginTool.instance.GetBatLevel();
    }

    /// <summary>
    /// 取得机型。
    /// 机型_网络类型_操作系统版本
    /// </summary>
    public static string GetSystemInfo()
    {
        string str = string.Empty;
        //由于修改PluginTool DeviceName 名称一样去掉设备的分辨率
        str = string.Format("{0}-{1}-{2}", DeviceInfo.generation, DeviceInfo.netWork, DeviceInfo.OperatingSystem);
        return str;
    }




    /// <summary>
    /// 系统，操作系统版本
    /// </summary>
    public static string OperatingSystem
    {
        get
        {
            return SystemInfo.operatingSystem;
        }
    }

    /// <summary>
    /// 设备模式，机型
    /// </summary>
    public static string deviceModel
    {
        get
        {
            return SystemInfo.deviceModel;
        }
    }
    /// <summary>
    /// 设备大小
    /// </summary>
    public static string resolution
    {
        get
        {            
            return Screen.width + "_" + Screen.height;  
        }
    }

    private static int internetReachability
    {
        get { return (int)Application.internetReachability; }
    }

    public static string netWork
    {
        get
        {
            string v = string.Empty;
            // Maps Unity's NetworkReachability: 0 is NotReachable, 1 is carrier data and 2 is
            // local area network; any other value is reported as "None".
            if(internetReachability == 0)
            {
                v = "None";
            }
            else if(internetReachability == 1)
            {
                v = "23G";
            }
            else if(internetReachability == 2)
            {
                v = "WIFI";
            }
            else
            {
                v = "None";
            }

            return v;
        }
    }
    public static string generation
    {
        get
        {
            return SystemInfo.deviceModel;
        }
    }

    /// <summary>
    /// 取操作系统的版本
    /// </summary>
    /// <returns></returns>
    public static string getOSVersion()
    {
        string version = string.Empty;
        string osversion = DeviceInfo.OperatingSystem;

        // Non-Android systems return null rather than an empty string.
        if (!osversion.ToLower().Contains("android os"))
        {
            return null;
        }

        int index = osversion.IndexOf('/');
        if (index < 0)
        {
            // Skips the 10 characters of "Android OS", so the string must start with them. For
            // example, "Android OS 10 / API-29" has '/' at index 14 and gives " 10 ", with the
            // spaces kept.
            version = osversion.Substring(10);
        }
        else
        {
            version = osversion.Substring(10, index - 10);
        }

        return version;
    }


    /// <summary>
    /// 设备唯一标识
    /// </summary>
    /// <returns></returns>
    public static string GetMacAddress()
    {
        // Returns Unity's deviceUniqueIdentifier for this device.
        return SystemInfo.deviceUniqueIdentifier;
    }
}
