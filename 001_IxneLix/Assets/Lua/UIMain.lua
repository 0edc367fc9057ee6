-- The home's main panel (UI/UIMain, LuaObjs: Tasks button; its PlayerStateUI shows chapter, gold, HP and MP).
-- Tasks opens the task cards; when the panel shows, a level left mid-play is offered for resuming
-- (UIMainCtrl.CheckRecoverConfirm opens UIRecoverConfirmPanel when there is one).
local UIManager = IxneLix.UI.UIManager

UIMain = {}

local UITask = 10012

-- LuaUIBase's events
local Event_OnOpenUI = 1
local Event_OnReOpenUI = 2

function UIMain:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        UIManager.Instance:OpenUI(UITask)
    end
end

function UIMain:OnUIEvent(event, arg)
    if event == Event_OnOpenUI or event == Event_OnReOpenUI then
        UIMainCtrl.CheckRecoverConfirm()
    end
end
