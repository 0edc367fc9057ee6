-- The home's main panel (UI/UIMain, LuaObjs: Tasks and Design buttons; its PlayerStateUI shows chapter, gold,
-- HP and MP). Tasks opens the task cards; Design asks the home-design states (HomeDesignMgr, event 500031 with
-- the state as a Lua number) for Wake (the characters hide, the story pauses) and, pressed again, for Idle.
-- On waking it loads the story's speech bubble ahead (BubbleNode opens it and looks it up in the same frame).
-- A furniture's long press or outline click (event 500015 with its task) asks for Select with that task.
-- When the panel shows, a level left mid-play is offered for resuming (UIMainCtrl.CheckRecoverConfirm opens
-- UIRecoverConfirmPanel when there is one).
local UIManager = IxneLix.UI.UIManager
local ClientEventHelper = IxneLix.Common.ClientEvents.ClientEventHelper

UIMain = {}

local UITask = 10012

-- HomeDesignMgr's event and states (EHDStateType)
local Event_HomeDesignState = 500031
local HD_Idle = 1.0
local HD_Wake = 2.0
local HD_Select = 3.0
local Event_FurnitureSelect = 500015
local designing = false

-- LuaUIBase's events
local Event_OnOpenUI = 1
local Event_OnReOpenUI = 2

function UIMain:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        UIManager.Instance:OpenUI(UITask)
    end
    EventTriggerListener.Get(objs[1]).onClick = function(go)
        designing = not designing
        ClientEventHelper.PushEvent(Event_HomeDesignState, designing and HD_Wake or HD_Idle)
    end
    UIManager.Instance:PreloadUI("UINpcBubble")
end

ClientEventHelper.RegisterEvent(Event_FurnitureSelect, function(eve)
    ClientEventHelper.PushEvent(Event_HomeDesignState, HD_Select, eve:GetParams()[0])
end)

function UIMain:OnUIEvent(event, arg)
    if event == Event_OnOpenUI or event == Event_OnReOpenUI then
        UIMainCtrl.CheckRecoverConfirm()
    end
end
