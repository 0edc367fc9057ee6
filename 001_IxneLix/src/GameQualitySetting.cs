/*
 * Persists quality, CPU, GPU, memory and effect choices in Unity PlayerPrefs under keys prefixed
 * with the project name, and stores every value as a string. Setters go through saveValue, which
 * writes ToString and saves at once. Getters go through the read helpers, which parse the string
 * back and fall back to 0, false or 0.0 when the key is missing or unreadable. HaveQualitySetting
 * lets callers tell whether a level was ever saved, so hardware detection can run only when none
 * exists.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using IxneLix.Common.Config;

/// <summary>
/// 开始游戏的时候检测是否有玩家设置文件，如果没有则调用检测函数进行监测
/// 调整画质等级的时候则调用set函数进行设置
/// </summary>
public class GameQualitySetting
{
    private static string ProjectName = "Ixnelix.MatchVille";
    /// <summary>
    /// Each key is ProjectName, a dot and a suffix such as CpuLevel.
    /// </summary>
    public static string QSCPULevelKey = string.Format("{0}.CpuLevel", ProjectName);
    public static string QSGPULevelKey = string.Format("{0}.GpuLevel", ProjectName);
    public static string QSMemoryLevelKey = string.Format("{0}.MemoryLevel", ProjectName);
    public static string QSQualityLevelKey = string.Format("{0}.QualityLevel", ProjectName);
    public static string QSResolutionClarityKey = string.Format("{0}.Clarity", ProjectName);
    public static string QSShowEffect = string.Format("{0}.ShowEffect", ProjectName);



    public static int readInt32(string name)
    {
        string s = PlayerPrefs.GetString(name);
        if( !string.IsNullOrEmpty(s) )
        {
            try
            {
                // Unparsable text such as "abc", or a value beyond int range, throws and is
                // logged, and the method then falls through to return 0, the same as a missing
                // key.
                return Convert.ToInt32(s);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        return 0;
    }

    public static bool readBool(string name)
    {
        string s = PlayerPrefs.GetString(name);
        if (!string.IsNullOrEmpty(s))
        {
            try
            {
                // Accepts the "True"/"False" text that saveValue<bool> writes, in any letter case;
                // anything else is logged and read as false.
                return Convert.ToBoolean(s);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        return false;
    }

    public static float readFloat(string name)
    {
        string s = PlayerPrefs.GetString(name);
        if (!string.IsNullOrEmpty(s))
        {
            try
            {
                return (float)(Convert.ToDouble(s));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        return 0.0f;
    }

    public static string readValue(string name)
    {
        string s = PlayerPrefs.GetString(name);
        if (!string.IsNullOrEmpty(s))
        {
            return s;
        }

        return string.Empty;
    }

    public static void saveValue<T>(string name, T v)
    {
        // Values are always stored as strings, so ints and bools have to be read back with the
        // matching read helper rather than PlayerPrefs.GetInt. Save flushes to storage on every
        // call.
        PlayerPrefs.SetString(name, v.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 判定本地是否有品质等级设置
    /// </summary>
    public static bool HaveQualitySetting()
    {
        bool bResult = PlayerPrefs.HasKey(QSQualityLevelKey);
        return bResult;
    }


    /// <summary>
    /// 检测下本地是否有冷的屏幕特效的开关
    /// </summary>
    /// <returns></returns>
    public static bool HaveShowEffect()
    {
        bool bResult = PlayerPrefs.HasKey(QSShowEffect);
        return bResult;
    }
    /// <summary>
    /// 保存品质等级
    /// </summary>
    /// <param name="v"></param>
    public static void SetQualitySetting(int v)
    {
        saveValue<int>(QSQualityLevelKey, v);
    }

    public static void SetCPUSetting(int v)
    {
        saveValue<int>(QSCPULevelKey, v);
    }
    public static void SetGPUSetting(int v)
    {
        saveValue<int>(QSGPULevelKey, v);
    }
    public static void SetMemorySetting(int v)
    {
        saveValue<int>(QSMemoryLevelKey, v);
    }

    public static void SetShowEffect(bool v)
    {
        saveValue<bool>(QSShowEffect, v);
    }

    public static int GetQualitySetting()
    {
        return readInt32(QSQualityLevelKey);
    }

    public static int GetCPUSetting()
    {
        return readInt32(QSCPULevelKey);
    }

    public static int GetGPUSetting()
    {
        return readInt32(QSGPULevelKey);
    }
    public static int GetMemorySetting()
    {
        return readInt32(QSMemoryLevelKey);
    }
    public static bool GetShowEffect()
    {
        return readBool(QSShowEffect);
    }


    public static void ClearAllPlayerPrefs()
    {
        // Only the quality, clarity and effect keys are removed; the CPU, GPU and memory keys
        // stay, and HaveQualitySetting then returns false.
        PlayerPrefs.DeleteKey(QSQualityLevelKey);
        PlayerPrefs.DeleteKey(QSResolutionClarityKey);
        PlayerPrefs.DeleteKey(QSShowEffect);
    }
}
