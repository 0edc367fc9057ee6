/*
 * Picks a graphics quality level for the device and applies it to Unity. On the first start, Init
 * scores memory, CPU and GPU from SystemInfo, threshold fields and per-chip config entries. It
 * combines the three scores into a hardware level and saves all four values through
 * GameQualitySetting; later starts read them back instead. The level selects one of four
 * ConfQualityInfo records loaded from config, and SetQuality raises OnChangeQualityEvent, then
 * sets the Unity quality level, anti-aliasing and graphics tier from that record. ChangeResolution
 * runs only when a caller invokes it, and uses mHardWareWidth, which only hardware detection sets.
 */
using System;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.Rendering;

public class GameQuality : GameQualityBase
{
    /// <summary>
    /// Guards Init. It is set only after every step has finished, so an exception part-way leaves
    /// it false and the next Init call runs in full again.
    /// </summary>
    private static bool mIsInit = false;

    private static ConfQualityInfo mHighQualityInfo;
    private static ConfQualityInfo mMediumQualityInfo;
    private static ConfQualityInfo mLowQualityInfo;
    private static ConfQualityInfo mVeryLowQualityInfo;
    
    /// <summary>
    /// Lower bound, in pixels, for the longest screen side in ChangeResolution. It stays 1 unless a
    /// config GPU entry supplies max_resolution during detection, so on starts that use saved
    /// settings the fixed 960/1280/1920 minimums always win.
    /// </summary>
    private static int mHardWareWidth         = 1;
    private static int mCurrentHardWareLevel  = 1;
    private static int mCpuQuality            = 1;
    private static int mGpuQuality            = 1;
    private static int mMemoryQuality         = 1;
    private static bool mChangeResolutioned   = false;
    /// <summary>
    /// Overwritten with the current Screen size on every ChangeResolution call, before any scaling.
    /// </summary>
    public static int OrginScreenWidth = 0;
    public static int OrginScreenHigh = 0;
    private static int mDesScreenWidth        = 0;
    private static int mDesScreenHigh         = 0;
    

    
    /// <summary>
    /// 质量改变事件
    /// </summary>
    public static event OnChangeQualityDelegate OnChangeQualityEvent;
    /// <summary>
    /// Handlers receive the ConfQualityInfo record that was just selected.
    /// </summary>
    public delegate void OnChangeQualityDelegate(ConfQualityInfo curQuality);
    
    /// <summary>
    /// 初始化，只需要初始化一次
    /// </summary>
    public static void Init()
    {
        if(mIsInit)
            return;

        mChangeResolutioned = false;
        InitQalityInfo();
        // Only a start without saved settings detects hardware. The results are persisted, so
        // later starts skip detection and reuse the stored level and scores unchanged.
        if(GameQualitySetting.HaveQualitySetting() == false)
        {
            Debug.LogWarning("not have HaveQualitySetting!!");
            ComputeHardwarePerformance();
            setCurrentQuality();
        }
        else
        {
            mCurrentHardWareLevel = GameQualitySetting.GetQualitySetting();
            mQualityLevel = (QualityLevelType)mCurrentHardWareLevel;
            mCpuQuality = GameQualitySetting.GetCPUSetting();
            mGpuQuality = GameQualitySetting.GetGPUSetting();
            mMemoryQuality = GameQualitySetting.GetMemorySetting();
        }
        
        // Enum.Parse on the numeric string yields the matching QualityLevelType name for the log;
        // a number with no named member prints as the number.
        Debug.LogWarning(string.Format("mCurrentHardWareLevel:{0}  mCpuQuality:{1}  mGpuQuality:{2}  mMemoryQuality:{3}", 
            Enum.Parse(typeof(QualityLevelType), mCurrentHardWareLevel.ToString()).ToString(),
            Enum.Parse(typeof(QualityLevelType), mCpuQuality.ToString()).ToString(),
            Enum.Parse(typeof(QualityLevelType), mGpuQuality.ToString()).ToString(),
            Enum.Parse(typeof(QualityLevelType), mMemoryQuality.ToString()).ToString()));
        

        // Runs in both branches; this call fires OnChangeQualityEvent and changes the Unity
        // settings.
        SetQuality(mQualityLevel);

        mIsInit = true;
        
    }


    /// <summary>
    /// Starts with empty records, so all four fields are non-null even when config loading fails.
    /// Each config record replaces its default only when it is present.
    /// </summary>
    private static void InitQalityInfo()
    {
        mHighQualityInfo = new ConfQualityInfo();
        mMediumQualityInfo = new ConfQualityInfo();
        mLowQualityInfo = new ConfQualityInfo();
        mVeryLowQualityInfo = new ConfQualityInfo();

        ConfQualityInfoConfig confQualityInfoConfig = SingletonBase<QualityInfoConfigManager>.GetInstance().GetConfQualityInfoConfig();
        if (confQualityInfoConfig == null)
        {
            Debug.LogError("QualityInfoConfig加载失败！！！");
        }
        else
        {
            if (confQualityInfoConfig.HighQualityInfo == null)
            {
                Debug.LogError("QualityInfoConfig.HighQualityInfo加载失败！！！");
            }
            else
            {
                mHighQualityInfo = confQualityInfoConfig.HighQualityInfo;
            }  
            if (confQualityInfoConfig.MediumQualityInfo == null)
            {
                Debug.LogError("QualityInfoConfig.MediumQualityInfo加载失败！！！");
            }
            else
            {
                mMediumQualityInfo = confQualityInfoConfig.MediumQualityInfo;
            } 
            if (confQualityInfoConfig.LowQualityInfo == null)
            {
                Debug.LogError("QualityInfoConfig.LowQualityInfo加载失败！！！");
            }
            else
            {
                mLowQualityInfo = confQualityInfoConfig.LowQualityInfo;
            } 
            if (confQualityInfoConfig.VeryLowQualityInfo == null)
            {
                Debug.LogError("QualityInfoConfig.VeryLowQualityInfo加载失败！！！");
            }
            else
            {
                mVeryLowQualityInfo = confQualityInfoConfig.VeryLowQualityInfo;
            } 
        }
    }

    

    /// <summary>
    /// Called only after ComputeHardwarePerformance. It copies the detected level into
    /// mQualityLevel and persists the level and all three scores.
    /// </summary>
    private static void setCurrentQuality()
    {
        mQualityLevel = (QualityLevelType) mCurrentHardWareLevel;
        GameQualitySetting.SetQualitySetting(mCurrentHardWareLevel);
        GameQualitySetting.SetCPUSetting(mCpuQuality);
        GameQualitySetting.SetGPUSetting(mGpuQuality);
        GameQualitySetting.SetMemorySetting(mMemoryQuality);
    }

    #region 属性

    /// <summary>
    /// 当前粒子播放数量上限
    /// </summary>
    public static int ParticleCount
    {
        // Returns 1 as the limit while no record has been selected.
        get { return mCurrentQualityInfo == null ? 1 : mCurrentQualityInfo.MaxParticleEffectCount; }
    }

    /// <summary>
    /// 获得当前画质等级
    /// </summary>
    public static QualityLevelType CurQualityLevel
    {
        get { return mQualityLevel; }
    }

    public static int CurHardWareLevel
    {
        get { return mCurrentHardWareLevel; }
    }

    public static int CpuQuality
    {
        get { return mCpuQuality; }
    }

    public static int GpuQuality
    {
        get { return mGpuQuality; }
    }

    public static int MemoryQuality
    {
        get { return mMemoryQuality; }
    }

    #endregion

    #region CONTROL

    /// <summary>
    /// 修改当前画质等级
    /// </summary>
    /// <param name="quality"></param>
    public static void SetQuality(QualityLevelType quality)
    {
        mQualityLevel = quality;
        // A value outside the four cases leaves mCurrentQualityInfo as it was, and changeQuality
        // then reapplies that earlier record.
        switch (quality)
        {
            case QualityLevelType.High:
                mCurrentQualityInfo = mHighQualityInfo;
                break;
            case QualityLevelType.Medium:
                mCurrentQualityInfo = mMediumQualityInfo;
                break;
            case QualityLevelType.Low:
                mCurrentQualityInfo = mLowQualityInfo;
                break;
            case QualityLevelType.VeryLow:
                mCurrentQualityInfo = mVeryLowQualityInfo;
                break;
        }

        changeQuality();
    }

    #endregion

    private static void ComputeHardwarePerformance()
    {
        // Reset to 0 because GetGpuQuality does not assign mGpuQuality on every path. With 512 or
        // more graphics memory, no chip match and a size equal to mGpuQuality_Leveltwo, it keeps
        // this 0.
        mCpuQuality = 0;
        mGpuQuality = 0;
        mMemoryQuality = 0;

        GetMemoryQuality();
        
        GetCpuQuality();

        GetGpuQuality();
        
        
        // With GPU score 0, the level is 0 only if CPU and memory are both 0, 2 if memory is 2,
        // and otherwise 1. GPU score 1 gives 2 if memory or CPU is 2, else 1. GPU 2 or 3 always
        // gives 2. Example: GPU 1, CPU 2 and memory 1 give 2.
        mCurrentHardWareLevel = 1;
        if (mGpuQuality == 0)
        {
            if (mCpuQuality < 1 && mMemoryQuality < 1)
            {
                mCurrentHardWareLevel = 0;
            }

            if (mMemoryQuality >= 2)
                mCurrentHardWareLevel = 2;
        }
        else if (mGpuQuality == 1)
        {
            if (mMemoryQuality >= 2 || mCpuQuality >= 2)
            {
                mCurrentHardWareLevel = 2;
            }
        }
        else
        {
            mCurrentHardWareLevel = 2;
        }
    }

    /// <summary>
    /// Maps SystemInfo.systemMemorySize (megabytes) to 2 at or below mMemoryQuality_Levelone, to 1
    /// up to mMemoryQuality_Leveltwo, and to 0 above that: the less memory, the higher the score.
    /// </summary>
    private static void GetMemoryQuality()
    {
        if (SystemInfo.systemMemorySize <= mMemoryQuality_Levelone)
        {
            mMemoryQuality = 2;
        }
        else if (SystemInfo.systemMemorySize > mMemoryQuality_Levelone && SystemInfo.systemMemorySize <= mMemoryQuality_Leveltwo)
        {
            mMemoryQuality = 1;
        }
        else
        {
            mMemoryQuality = 0;
        }
    }

    private static void GetCpuQuality()
    {
        // Devices in the lowest memory band get CPU score 2 straight away, skipping the frequency
        // check and the chip lookup.
        if (SystemInfo.systemMemorySize <= mMemoryQuality_Levelone)
        {
            mCpuQuality = 2;
        }
        else
        {
            // processorFrequency is in MHz: below mCpuQuality_Levelone gives 2, above
            // mCpuQuality_Leveltwo gives 0, and anything in between, bounds included, gives 1.
            if (SystemInfo.processorFrequency < mCpuQuality_Levelone)
            {
                mCpuQuality = 2;
            }
            else if (SystemInfo.processorFrequency > mCpuQuality_Leveltwo)
            {
                mCpuQuality = 0;
            }
            else
            {
                mCpuQuality = 1;
            }
            
            string cpuName = PluginTool.instance.GetMobileCPUInfo();
            ConfCPUHardWare confCPUHardWare = SingletonBase<QualityInfoConfigManager>.GetInstance().GetCPUHardWareByName(cpuName);
            if (confCPUHardWare != null)
            {
                // The config level is subtracted, so a positive level lowers the score. For
                // example, a frequency score of 2 with level 1 gives 1; with level 3 it gives -1,
                // which the clamp below raises to 0.
                mCpuQuality -= confCPUHardWare.level;
            }

            // Clamps the score to the range 0 to 3.
            if (mCpuQuality <= 0)
            {
                mCpuQuality = 0;
            }
            else if (mCpuQuality >= 3)
            {
                mCpuQuality = 3;
            }

        }
        
    }

    private static void GetGpuQuality()
    {
        // Under 512 MB of graphics memory the score is 2, without any chip lookup.
        if (SystemInfo.graphicsMemorySize < 512)
        {
            mGpuQuality = 2;
        }
        else
        {   
            if (SystemInfo.graphicsMemorySize > mGpuQuality_Leveltwo)
            {
                mGpuQuality = 0;
            }

            string gpuName = SystemInfo.graphicsDeviceName;
            ConfGPUHardWare confGPUHardWare = SingletonBase<QualityInfoConfigManager>.GetInstance().GetGPUHardWareByName(gpuName);
            // A config match overrides the size-based score and also sets mHardWareWidth, which
            // ChangeResolution uses later.
            if (confGPUHardWare != null)
            {
                mGpuQuality = confGPUHardWare.quality;
                mHardWareWidth = confGPUHardWare.max_resolution;
            }

            // Below mGpuQuality_Leveltwo, a score of 0 or 1 becomes 1, so a chip with little
            // memory cannot keep 0 even when config says 0; scores 2 and 3 pass through.
            if (SystemInfo.graphicsMemorySize < mGpuQuality_Leveltwo && mGpuQuality <= 1)
            {
                mGpuQuality = 1;
            }

            if (mGpuQuality <= 0)
            {
                mGpuQuality = 0;
            }
            else if (mGpuQuality >= 3)
            {
                mGpuQuality = 3;
            }
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name, so the switch uses the argument. The longest
    /// screen side is scaled to a target of 960 (score 2 or 3), 1280 (1) or 1920 (0), or to
    /// mHardWareWidth if that is larger, keeping the aspect ratio. Example: 2400x1080 with score 1
    /// and mHardWareWidth 1 gives a ratio of 1280/2400≈0.533, so 1280x576.
    /// </summary>
    public static void ChangeResolution(int mGpuQuality)
    {
        OrginScreenWidth = Screen.width;
        OrginScreenHigh = Screen.height;
        mDesScreenWidth = OrginScreenWidth;
        mDesScreenHigh = OrginScreenHigh;
        mChangeResolutioned = false;
        float mChangeResolutionRatio = 0.8f;
        int curMaxBorder = OrginScreenHigh > OrginScreenWidth ? OrginScreenHigh : OrginScreenWidth;
        switch (mGpuQuality)
        {
            case 2:
            case 3:
                int newScreenBorderWidth1 = Mathf.Max(960,mHardWareWidth);
                float tempWidthRation1 = newScreenBorderWidth1 * 1.0f / curMaxBorder;
                // For scores 2 and 3, a screen whose longest side is already at or below the
                // target is left alone.
                if (tempWidthRation1 < 1.0f)
                {
                    mDesScreenWidth = (int)(OrginScreenWidth * tempWidthRation1);
                    mDesScreenHigh = (int)(OrginScreenHigh * tempWidthRation1);
                    mChangeResolutioned = true;
                }
                break;
            case 1:
                int newScreenBorderWidth = Mathf.Max(1280,mHardWareWidth);
                float tempWidthRation = newScreenBorderWidth * 1.0f / curMaxBorder;
                if (tempWidthRation < 1.0f)
                {
                    mDesScreenWidth = (int)(OrginScreenWidth * tempWidthRation);
                    mDesScreenHigh = (int)(OrginScreenHigh * tempWidthRation);
                    mChangeResolutioned = true;
                }
                else
                {
                    // For scores 1 and 0, a screen no larger than the target is still cut to 80%:
                    // 1280x720 with score 1 becomes 1024x576.
                    mDesScreenWidth = (int)(OrginScreenWidth * mChangeResolutionRatio);
                    mDesScreenHigh = (int)(OrginScreenHigh * mChangeResolutionRatio);
                    mChangeResolutioned = true;
                }
                break;
            case 0:
                int newScreenBorderWidth2 = Mathf.Max(1920,mHardWareWidth);
                float tempWidthRation2 = newScreenBorderWidth2 * 1.0f / curMaxBorder;
                if (tempWidthRation2 < 1.0f)
                {
                    mDesScreenWidth = (int)(OrginScreenWidth * tempWidthRation2);
                    mDesScreenHigh = (int)(OrginScreenHigh * tempWidthRation2);
                    mChangeResolutioned = true;
                }
                else
                {
                    mDesScreenWidth = (int)(OrginScreenWidth * mChangeResolutionRatio);
                    mDesScreenHigh = (int)(OrginScreenHigh * mChangeResolutionRatio);
                    mChangeResolutioned = true;
                }
                break;
            // Any other score changes nothing, so the following SetResolution call has no effect.
            default:
                mChangeResolutioned = false;
                break;
        }
        SetResolution();
    }

    /// <summary>
    /// Reapplies the last computed size in fullscreen. It has no effect until a ChangeResolution
    /// call has set mChangeResolutioned.
    /// </summary>
    public static void SetResolution()
    {
        if (mChangeResolutioned)
        {
            Screen.SetResolution(mDesScreenWidth,mDesScreenHigh,true);
        }
    }
    #region 私有方法

    private static void changeQuality()
    {
        // Listeners run before the Unity settings change, so a handler that reads QualitySettings
        // still sees the old values.
        if (OnChangeQualityEvent != null) OnChangeQualityEvent(mCurrentQualityInfo);
        setQualitySetting();
        setAntiAliasing();
        setGraphics();
    }

    private static void setGraphics()
    {
        // Casts the config number straight to GraphicsTier; the log shows it as a tier name
        // through Enum.Parse.
        Graphics.activeTier = (GraphicsTier) mCurrentQualityInfo.GraphicsTier;
        Debug.LogWarning("GraphicsTier:" + Enum.Parse(typeof(GraphicsTier), mCurrentQualityInfo.GraphicsTier.ToString()));
    }

    private static void setQualitySetting()
    {
        // The log reads back the level that Unity reports after the call, not the config value.
        QualitySettings.SetQualityLevel(mCurrentQualityInfo.QualitySettingsLevel);
        Debug.LogWarning("QualitySettingsLevel:" + QualitySettings.GetQualityLevel());
    }

    private static void setAntiAliasing()
    {
        QualitySettings.antiAliasing = mCurrentQualityInfo.AntiAliasing;
        Debug.LogWarning("AntiAliasing:" + mCurrentQualityInfo.AntiAliasing);
    }

    #endregion
}
