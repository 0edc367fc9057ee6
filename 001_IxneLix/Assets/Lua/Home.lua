-- The home. After sign-in (Login.lua) Home.Start reads the saved task profile (MilestoneManager.Init), makes the
-- milestone of the scene of the player's latest milestone (the profile's current one; the born scene for a new
-- player) current and enters that home scene; Home.Enter loads it again when a level ends (the game panel's
-- Finish, the continue panel's No). SceneMgr builds the scene's furniture and makes its tasks
-- active; once it is up the main panel shows with the player's values.
local SceneMgr = SceneMgr
local TaskHelper = IxneLix.Common.Task.TaskHelper
local MilestoneManager = IxneLix.Common.Task.MilestoneManager

Home = {}

local sceneId = 0

function Home.Start()
    local milestones = MilestoneManager.GetInstance()
    milestones:Init()
    local latest = milestones:FindMilestone(milestones:GetLatestMilestone())
    sceneId = latest ~= nil and latest:GetSceneId() or SceneMgr.Instance:GetBornSceneId()
    TaskHelper.ChangeCurMilestone(sceneId)
    Home.Enter()
end

-- Nothing to go back to where the home was never entered (a level played from the editor).
function Home.Enter()
    if sceneId ~= 0 then
        SceneMgr.Instance:LoadScene(sceneId, function()
            UIMainCtrl.RequestShow()
        end)
    end
end
