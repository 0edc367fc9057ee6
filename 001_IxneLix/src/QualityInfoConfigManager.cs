/*
 * Loads three XML configs by name through the game config manager on first use and caches them:
 * quality info, special devices, and a hardware table shared by the CPU and GPU lookups.
 * GetCPUHardWareByName and GetGPUHardWareByName match a reported chip name against that table in
 * two passes. The first pass is a case-insensitive substring match on the entry's name. The second
 * accepts an entry whose adjust flag is "+" or "-" and whose name shares the reported name's
 * non-digit prefix, so newer or older model numbers can match. The first hit in list order wins.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using IxneLix.Common.Config;

public class QualityInfoConfigManager : SingletonBase<QualityInfoConfigManager>
{
    

	/// <summary>
	/// Null until first requested; if loading returns null the field stays null and the next call
	/// tries again.
	/// </summary>
	private ConfQualityInfoConfig m_ConfQualityInfoConfig = null;
    private ConfHardWareConfig m_ConfHardWareConfig = null;
    private ConfDeviceInfoConfig m_ConfDeviceInfoConfig = null;
	public ConfQualityInfoConfig GetConfQualityInfoConfig()
	{
		if (m_ConfQualityInfoConfig == null)
		{
			m_ConfQualityInfoConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<ConfQualityInfoConfig>("quality_info");
		}
		return m_ConfQualityInfoConfig;

	}
    
    public List<ConfDeviceInfo> GetSpecialDeviceLst()
    {
        if (m_ConfDeviceInfoConfig == null)
        {
            m_ConfDeviceInfoConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<ConfDeviceInfoConfig>("device_info");
        }

        if (m_ConfDeviceInfoConfig == null)
        {
            return null;
        }

        return m_ConfDeviceInfoConfig.DeviceLst;
    }

    public List<ConfCPUHardWare> GetCPUHardWare()
    {
        if (m_ConfHardWareConfig == null)
        {
            // Both the CPU and GPU getters fill this one field, so whichever runs first loads the
            // hardware table for both.
            m_ConfHardWareConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<ConfHardWareConfig>("hard_ware_config");
        }

        if (m_ConfHardWareConfig == null)
        {
            return null;
        }

        return m_ConfHardWareConfig.CPUHardWare;
    }

    public List<ConfGPUHardWare> GetGPUHardWare()
    {
        if (m_ConfHardWareConfig == null)
        {
            m_ConfHardWareConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<ConfHardWareConfig>("hard_ware_config");
        }

        if (m_ConfHardWareConfig == null)
        {
            return null;
        }

        return m_ConfHardWareConfig.GPUHardWare;
    }


    /// <summary>
    /// 通过名字获得 机器配置
    /// 
    /// </summary>
    /// <returns></returns>
    public ConfCPUHardWare GetCPUHardWareByName(string cpuName)
    {
        if (string.IsNullOrEmpty(cpuName))
        {
            return null;
        }
        List<ConfCPUHardWare> listDatas = GetCPUHardWare();
        if (listDatas == null)
        {
            return null;
        }
        // Both sides are lowercased, which makes the match case-insensitive.
        string sLower = cpuName.ToLower();
        ConfCPUHardWare tmpData;
        for (int index = 0; index < listDatas.Count; index++)
        {
            tmpData = listDatas[index];
            if (tmpData == null)
                continue;

            // The reported name only has to contain the table name: for example, "xyz chip 640
            // pro" matches an entry "chip 640". An entry with an empty name matches anything.
            if (sLower.Contains(tmpData.cpu_name.ToLower()))
            {
                return tmpData;
            }
        }

        // Runs only when no entry matched directly, so a name entry anywhere in the list beats
        // every "+"/"-" range entry.
        for (int index = 0; index < listDatas.Count; index++)
        {
            tmpData = listDatas[index];
            if (tmpData == null)
                continue;

            if (AdjustCpuWare(tmpData, sLower))
            {
                return tmpData;
            }
        }

        return null;
    }


    /// <summary>
    /// 通过名字获得 机器配置
    /// 
    /// </summary>
    /// <returns></returns>
    public ConfGPUHardWare GetGPUHardWareByName(string gpuName)
    {
        if (string.IsNullOrEmpty(gpuName))
        {
            return null;
        }
        List<ConfGPUHardWare> listDatas = GetGPUHardWare();

        if (listDatas == null)
        {
            return null;
        }
        string sLower = gpuName.ToLower();
        ConfGPUHardWare tmpData;

        for (int index = 0; index < listDatas.Count; index++)
        {
            tmpData = listDatas[index];
            if (tmpData == null)
                continue;

            if (sLower.Contains(tmpData.gpu_name.ToLower()))
            {
                return tmpData;
            }
        }


        for (int index = 0; index < listDatas.Count; index++)
        {
            tmpData = listDatas[index];
            if (tmpData == null)
                continue;

            if (AdjustGpuWare(tmpData, sLower))
            {
                return tmpData;
            }
        }

        return null;
    }

    /// <summary>
    /// Collects characters up to the first digit: "xyz-g76 mp10" gives "xyz-g", and a name that
    /// starts with a digit gives an empty string.
    /// </summary>
    private string GetHardWareHeadName(string name)
    {
        string sName = string.Empty;
        for (int index = 0; index < name.Length; index++)
        {
            if (name[index] >= '0' && name[index] <= '9')
            {
                break;
            }
            sName = sName + name[index];
        }

        return sName;
    }

    /// <summary>
    /// Takes only the first run of digits: "xyz-g76 mp10" gives 76. A name with no digits, or a run
    /// too long for an int, gives 0 because TryParse fails.
    /// </summary>
    private int GetHardWareVer(string name)
    {
        string sName = string.Empty;
        bool isHavDigit = false;
        for (int index = 0; index < name.Length; index++)
        {
            if (name[index] >= '0' && name[index] <= '9')
            {
                sName = sName + name[index];
                isHavDigit = true;
            }
            else
            {
                if (isHavDigit)
                {
                    break;
                }
            }
        }

        int nVer = 0;
        int.TryParse(sName, out nVer);

        return nVer;
    }

    private bool AdjustGpuWare(ConfGPUHardWare info, string lowGpuName)
    {
        if (info.adjust == null || info.adjust == string.Empty)
        {
            return false;
        }

        string sHead = GetHardWareHeadName(lowGpuName);
        string defHead = GetHardWareHeadName(info.gpu_name.ToLower());

        // The reported prefix must appear inside the table prefix. An empty reported prefix, from
        // a name beginning with a digit, passes this check against any entry.
        if (!defHead.Contains(sHead))
        {
            return false;
        }

        int nDefVer = GetHardWareVer(info.gpu_name.ToLower());
        int nCurVer = GetHardWareVer(lowGpuName);
        // Example: a table entry "xyz 600" with "+" and a device "xyz 640" share the prefix "xyz
        // ", and 640 > 600, so it matches. An equal version, or any other adjust value, returns
        // false.
        if (info.adjust == "+")
        {
            if (nCurVer > nDefVer)
            {
                return true;
            }
        }
        else if (info.adjust == "-")
        {
            if (nCurVer < nDefVer)
            {
                return true;
            }
        }

        return false;
    }

    private bool AdjustCpuWare(ConfCPUHardWare info, string lowCpuName)
    {
        if (info.adjust == null || info.adjust == string.Empty)
        {
            return false;
        }

        string sHead = GetHardWareHeadName(lowCpuName);
        string defHead = GetHardWareHeadName(info.cpu_name.ToLower());

        // Same prefix rule as AdjustGpuWare: the device's prefix must lie inside the table entry's
        // prefix.
        if (!defHead.Contains(sHead))
        {
            return false;
        }

        int nDefVer = GetHardWareVer(info.cpu_name.ToLower());
        int nCurVer = GetHardWareVer(lowCpuName);
        if (info.adjust == "+")
        {
            if (nCurVer > nDefVer)
            {
                return true;
            }
        }
        else if (info.adjust == "-")
        {
            if (nCurVer < nDefVer)
            {
                return true;
            }
        }

        return false;
    }
}
