-- The level's game panel (UI/UIGamePanel, LuaObjs: Start, Settle, Finish, Hammer, Cross, Exchange, Rainbow, Bomb,
-- Combo, Add3Steps, Rocket, InstantRainbow buttons). Start shows the board and starts play; Settle lets the
-- settlement run once the goals are collected; Finish ends the won level (the board closes, then the C# Game goes back to the home,
-- Home.Enter; a resumed level's recover data is done with); Hammer, Cross and Exchange pick a booster for the next touch on the board (the C# checks the
-- touched cells); Rainbow, before Start, adds the front booster the level starts with (placed when play starts), as
-- Combo and Add3Steps do theirs; Bomb, Rocket and InstantRainbow use the instant boosters (the board takes them only
-- while it waits for a move).
local ClientEventHelper = IxneLix.Common.ClientEvents.ClientEventHelper
local LevelManager = IxneLix.Common.Game.LevelManager

UIGamePanel = {}

local E_Game_Start = 40010
local E_Game_ShowChessBoard = 40011
local E_Game_StartSettlement = 40027
local E_Game_Success = 40030
local E_Game_Try_Select_Booster = 40022

-- eBoosterType
local FrontCombo = 5
local FrontRainbow = 6
local FrontAdd3Steps = 7
local Hammer = 8
local Exchange = 9
local Cross = 10
local InstantRocket = 12
local InstantBomb = 13
local InstantRainbow = 14

function UIGamePanel:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        ClientEventHelper.PushEvent(E_Game_ShowChessBoard)
        ClientEventHelper.PushEvent(E_Game_Start)
    end
    EventTriggerListener.Get(objs[1]).onClick = function(go)
        ClientEventHelper.PushEvent(E_Game_StartSettlement)
    end
    EventTriggerListener.Get(objs[2]).onClick = function(go)
        GlobalProfileData.GetInstance():SetRecoverData(nil)
        ClientEventHelper.PushEvent(E_Game_Success)
    end
    local boosters = { Hammer, Cross, Exchange }
    for i = 1, 3 do
        EventTriggerListener.Get(objs[i + 2]).onClick = function(go)
            ClientEventHelper.PushEvent(E_Game_Try_Select_Booster, boosters[i])
        end
    end
    local buttons = { [6] = FrontRainbow, [8] = FrontCombo, [9] = FrontAdd3Steps }
    for i, booster in pairs(buttons) do
        EventTriggerListener.Get(objs[i]).onClick = function(go)
            GlobalProfileData.GetInstance():AddUseFrontBooster(booster)
        end
    end
    buttons = { [7] = InstantBomb, [10] = InstantRocket, [11] = InstantRainbow }
    for i, booster in pairs(buttons) do
        EventTriggerListener.Get(objs[i]).onClick = function(go)
            LevelManager.GetInstance():UseInstantBooster(booster)
        end
    end
end

function UIGamePanel:OnUIEvent(event, arg)
end
