/*
 * Gates the main screen for other code and Lua: CheckShow refuses while any listed panel, the task
 * UI or the scene tutorial is open, and otherwise requires AurorNodeMgr's data to report its UI
 * mains empty; RequestShow opens UIMain only when that check passes. It also runs the recovery
 * prompt. CheckRecoverConfirm registers OnRecoverConfirm and opens the confirm panel, and the
 * handler either loads the game scene with the saved data or discards it. In both cases the
 * handler then clears the flag and unregisters itself. A static int holds the control state that
 * Lua sets.
 */
using IxneLix;
using IxneLix.AurorNode;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.UI;
using LuaInterface;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMainCtrl
{
    /// <summary>
    /// The main screen's control state that Lua sets (SetMainCtrlState); 0 is the normal state.
    /// </summary>
    public enum eMainCtrl
    {
        Normal = 0
    }

    static int mainCtrlState = 0;
    /// <summary>
    /// Panels that block the main screen, matched by name through UIManager.
    /// </summary>
    static List<string> mutexUINames = new List<string>()
          {
            "UIHpPurchasePanel",
            "UIHpPurchaseGuidePanel",
            "UISettingPanel",
            "UIMoreBulbs",
            "UIBattlePrepare",
            "UIPopUp_DailyBonus"
          };


    public static bool CheckShow()
    {
        foreach (var item in mutexUINames)
        {
            if (UIManager.Instance.IsUIOpen(item))
            {
                return false;
            }
        }

        if (UIManager.Instance.IsUIOpen(EUIIDs.UITask))
        {
            return false;
        }

        if (UIManager.Instance.IsUIOpen("UISceneTutorail"))
        {
            return false;
        }

        // Once no blocking UI is open, the result rests entirely on AurorNodeMgr's data check.
        return SingletonBase<AurorNodeMgr>.GetInstance().dataMgr.IsUIMainsEmpty();
    }

    public static bool RequestShow(System.Action onOpen = null)
    {
        if (CheckShow())
        {
            UIManager.Instance.OpenUIWithCB("UIMain", onOpen);
            return true;
        }
        return false;
    }

    public static void SampleMain()
    {
        var main = UIManager.Instance.FindCachedUI("UIMain");
        if (null != main)
        {
            UILuaWidgetUtils.SampleAnimation(main.transform, "UIMain_close");
            //close animation still alpha conflict
            Animation anim = main.GetComponent<Animation>();
            anim.enabled = false;
            anim.enabled = true;
        }
    }

    public static void CheckRecoverConfirm()
    {
        // Offers recovery only when RecoverManager reports restorable progress and no scene
        // tutorial triggers for the player's current chapter; a triggered tutorial takes
        // precedence.
        if (SingletonBase<RecoverManager>.GetInstance().IsCanRecover())
        {
            //检查是否展示教程
            bool isTrigTutorial = AppFacade.Instance.SceneTutorialMgr.IfTrigerTutorial(SingletonBase<PlayerData>.GetInstance().GetChapter(), false, true);
            if (isTrigTutorial)
            {
                return;
            }

            // Registered just before the panel opens so the handler is ready when the player
            // answers. OnRecoverConfirm removes the registration afterwards.
            ClientEventHelper.RegisterEvent(GameEventID.E_Game_RecoverConfirm_Select, OnRecoverConfirm);

            UIManager.Instance.OpenUI("UIRecoverConfirmPanel");
        }
    }

    private static void OnRecoverConfirm(ClientEvent p_eve)
    {
        // Parameter 0 holds the player's choice: true restores, false discards.
        bool confirm = p_eve.GetParameter<bool>(0);
        if (confirm)
        {
            // The level settings and recover data are stored before LoadScene is called.
            SingletonBase<GlobalProfileData>.GetInstance().SetLevelData(SingletonBase<RecoverManager>.GetInstance().RecoverData.level_setting);
            SingletonBase<GlobalProfileData>.GetInstance().SetRecoverData(SingletonBase<RecoverManager>.GetInstance().RecoverData);

            SceneMgr.Instance.LoadScene("Portrait_Game");
        }
        else
        {
            //清除恢复数据
            SingletonBase<RecoverManager>.GetInstance().RemoveRecoverData();
        }

        //清除恢复标记
        SingletonBase<RecoverManager>.GetInstance().ClearRecoverFlag();

        ClientEventHelper.UnRegisterEvent(GameEventID.E_Game_RecoverConfirm_Select, OnRecoverConfirm);
    }

    public static void SetMainCtrlState(int state)
    {
        mainCtrlState = state;
    }

    [NoToLuaAttribute]
    public static void ClearMainCtrlState()
    {
        // Sends 0 to the Lua UIMain's SetCtrlState and leaves the mainCtrlState field unchanged.
        ClientEventHelper.PostTableEventToLua("UIMain", "SetCtrlState", 0);
    }

    [NoToLuaAttribute]
    public static int GetMainCtrlState()
    {
        return mainCtrlState;
    }
}
