/*
 * Keeps the game's current quality level, starting at High, and its quality config, starting as an
 * empty ConfQualityInfo, as static state shared by every caller, plus protected memory, CPU and
 * GPU integer pairs that subclasses can see.
 */
using UnityEngine;
using IxneLix.Common.Config;

/// <summary>
/// 游戏品质基础控制类
/// </summary>
public class GameQualityBase
{
    protected static ConfQualityInfo mCurrentQualityInfo = new ConfQualityInfo();
    protected static QualityLevelType mQualityLevel = QualityLevelType.High;

	protected static int mMemoryQuality_Levelone = 1124;
	protected static int mMemoryQuality_Leveltwo = 1500;
	protected static int mCpuQuality_Levelone = 1490;
	protected static int mCpuQuality_Leveltwo = 1520;
	protected static int mGpuQuality_Levelone = 512;
	protected static int mGpuQuality_Leveltwo = 1024;
    /// <summary>
    /// 返回当前品质等级
    /// </summary>
    /// <returns></returns>
    public static QualityLevelType GetGameQualityLevel()
    {
        return mQualityLevel;
    }
    /// <summary>
    /// 返回当前游戏品质配置
    /// </summary>
    /// <returns></returns>
    public static ConfQualityInfo GetGameQualityConfig()
    {
        return mCurrentQualityInfo;
    }

    public static void SetGameQualityConfig(ConfQualityInfo qualityInfo)
    {
        // A null argument is ignored, so the getter keeps returning the last non-null config.
        if (qualityInfo == null)
        {
            return;
        }
        mCurrentQualityInfo = qualityInfo;
    }

}
