/*
 * Holds UI identifiers and options. EUIIDs numbers panels upward from 10000, and LuaUINames pairs
 * Lua-side panels with name strings. UILayer and UIOptions cover layering and opening options,
 * alongside the animator pairing and skin enums.
 */
using System;
using IxneLix.Common.Load;
using UnityEngine;
using UnityEngine.Rendering;
namespace IxneLix.UI
{
    #region Animator
    /// <summary>
    /// Serializable, so Unity can store it in a component's fields; it pairs an EUIPlayerType with
    /// an Animator.
    /// </summary>
    [Serializable]
    public struct UIPlayerAnimator
    {
        public EUIPlayerType PlayerType;
        public Animator Animator;
    }
    #endregion
}
namespace IxneLix.UI
{
    public enum eSkinType
    {
        Simple = 1,
        Hard = 2,
    }
}
namespace IxneLix.UI
{
    public enum EUIIDs
    {
        /// <summary>
        /// Begin is 10000 and the rest count up from it: MainMenuUI is 10001, LoadingUI 10002,
        /// through UITask at 10012.
        /// </summary>
        Begin = 10000,

        MainMenuUI,

        LoadingUI,

        ScreenMaskUI,

        UIMagicTimePanel,

        UIConversation,

        UIHomeDesign,

        UIDecorationPanel,

        UIHomeDesignDragPanel,

        UICommonTip,

        UINpcBubble,

        UICloudLoading,

        UITask,

        UIBlack,

        UIBlock,

        UIMain
    }

    public struct LuaUINames
    {
        public const string BattlePrepare = "UIBattlePrepare";
        public const string ContinuePanel = "UIContinuePanel";
        public const string GoalCompletePanel = "UIGoalCompletePanel";
        public const string SkipPanel = "UISkipPanel";
        public const string WinPanel = "UIWinPanel";
        public const string RecoverConfirmPanel = "UIRecoverConfirmPanel";
        public const string GamePanel = "UIGamePanel";
        public const string Main = "UIMain";
        public const string GiftShowPanel = "UIGiftShowPanel";
        public const string Start = "UIStart";
        public const string Map = "UIMap";
        public const string TutorialPanel = "UITutorialPlay";
        public const string Tips = "UITips";
        public const string MoreBulbs = "UIMoreBulbs";
        public const string SceneTutorialPanel = "UISceneTutorail";
        public const string EnterName = "UIEnterNamePanel";
        /// <summary>
        /// UIPopUp_DailyBonus and DailyBonus hold the same string, so a lookup by value cannot tell
        /// them apart.
        /// </summary>
        public const string UIPopUp_DailyBonus = "UIPopUp_DailyBonus";
        public const string HpPurchase = "UIHpPurchasePanel";
        public const string HpPurchaseGuide = "UIHpPurchaseGuidePanel";
        public const string Setting = "UISettingPanel";
        public const string DailyBonus = "UIPopUp_DailyBonus";
        public const string ConnectFacebook = "UIConnectFB";
        public const string SceneCard = "UISceneCards";
    }

    public enum EUIPlayerType
    {
        Charlie = 0,
        Iris
    }

    public enum UILayer
    {
        /// <summary>
        /// These values are not separate bits: GuiRoot 17 equals Lowest (16) | TopMost (1). Compare
        /// layers by equality, not with bit tests.
        /// </summary>
        TopMost = 1,
        Top = 2,
        Normal = 4,
        Lowest = 16,
        GuiRoot = 17
    }

    public enum UIOptions
    {
        /// <summary>
        /// Each option is its own bit, so options combine; for example, StrictMode | DontCache is
        /// 0x05. Without a [Flags] attribute, combinations print as numbers.
        /// </summary>
        StrictMode = 0x01,  // 默认为否,点击附加的背景图将被关闭,
        Adaptor = 0x02, // 调整背景图大小至适配
        DontCache = 0x04,   // 不缓存
        DisableOpenAnimation = 0x08,   // 禁止自带的打开动画
    }
}
