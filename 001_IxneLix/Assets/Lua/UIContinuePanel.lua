-- The out-of-steps offer (UI/UIContinuePanel, LuaObjs: Yes, No buttons): the player's answer goes back to
-- the level, which adds 5 steps (Yes) or ends in a loss (No; a resumed level's recover data is done with, and
-- the player goes back to the home, Home.Enter); the panel closes.
local ClientEventHelper = IxneLix.Common.ClientEvents.ClientEventHelper
local UIManager = IxneLix.UI.UIManager

UIContinuePanel = {}

local E_Add_Five_Steps_Popup_Sure = 40102

function UIContinuePanel:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        UIManager.Instance:CloseUI("UIContinuePanel")
        ClientEventHelper.PushEvent(E_Add_Five_Steps_Popup_Sure, true)
    end
    EventTriggerListener.Get(objs[1]).onClick = function(go)
        UIManager.Instance:CloseUI("UIContinuePanel")
        GlobalProfileData.GetInstance():SetRecoverData(nil)
        ClientEventHelper.PushEvent(E_Add_Five_Steps_Popup_Sure, false)
        Home.Enter()
    end
end

function UIContinuePanel:OnUIEvent(event, arg)
end
