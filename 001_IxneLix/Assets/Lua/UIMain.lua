-- The home's main panel (UI/UIMain, LuaObjs: Tasks, Design, Settings, Play; its PlayerStateUI shows chapter, gold,
-- HP and MP). Tasks opens the task cards; Design asks the home-design states (HomeDesignMgr, event 500031 with
-- the state as a Lua number) for Wake (the characters hide, the story pauses) and, pressed again, for Idle.
-- On waking it loads the story's speech bubble ahead (BubbleNode opens it and looks it up in the same frame).
-- A furniture's long press or outline click (event 500015 with its task) asks for Select with that task.
-- When the panel shows, a level left mid-play is offered for resuming (UIMainCtrl.CheckRecoverConfirm opens
-- UIRecoverConfirmPanel when there is one) and the home's music plays. Settings opens the settings panel.
local UIManager = IxneLix.UI.UIManager
local ClientEventHelper = IxneLix.Common.ClientEvents.ClientEventHelper

UIMain = {}

local UITask = 10012
local UISettingPanel = 20130
-- audio_configs: bgm_map
local BGM_Home = 10001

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
    EventTriggerListener.Get(objs[2]).onClick = function(go)
        UIManager.Instance:OpenUI(UISettingPanel)
    end
    -- Play (LuaObjs[3]): the level scene for the player's chapter, as UIMainCtrl loads a resumed level.
    EventTriggerListener.Get(objs[3]).onClick = function(go)
        SceneMgr.Instance:LoadScene("Portrait_Game")
    end
    UIManager.Instance:PreloadUI("UINpcBubble")
end

ClientEventHelper.RegisterEvent(Event_FurnitureSelect, function(eve)
    ClientEventHelper.PushEvent(Event_HomeDesignState, HD_Select, eve:GetParams()[0])
end)

function UIMain:OnUIEvent(event, arg)
    if event == Event_OnOpenUI or event == Event_OnReOpenUI then
        UIMainCtrl.CheckRecoverConfirm()
        AudioMgr.Instance:PlayMusic(BGM_Home)
    end
end
