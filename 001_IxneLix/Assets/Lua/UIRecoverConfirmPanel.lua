-- The offer to resume a level left mid-play (UI/UIRecoverConfirmPanel, LuaObjs: Resume, Drop buttons): the
-- answer goes to UIMainCtrl (E_Game_RecoverConfirm_Select), which loads the level (true) or drops the
-- stored data (false); the panel closes.
local ClientEventHelper = IxneLix.Common.ClientEvents.ClientEventHelper
local UIManager = IxneLix.UI.UIManager

UIRecoverConfirmPanel = {}

local E_Game_RecoverConfirm_Select = 40017

function UIRecoverConfirmPanel:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        UIManager.Instance:CloseUI("UIRecoverConfirmPanel")
        ClientEventHelper.PushEvent(E_Game_RecoverConfirm_Select, true)
    end
    EventTriggerListener.Get(objs[1]).onClick = function(go)
        UIManager.Instance:CloseUI("UIRecoverConfirmPanel")
        ClientEventHelper.PushEvent(E_Game_RecoverConfirm_Select, false)
    end
end

function UIRecoverConfirmPanel:OnUIEvent(event, arg)
end
