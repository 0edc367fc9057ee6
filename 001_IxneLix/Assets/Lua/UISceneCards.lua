-- The scene cards (UI/UISceneCards, LuaObjs: Next button): opened by the task cards once the milestone's last
-- reward box is claimed. Next goes on to the next milestone's scene (PBMilestonesMgr.GetNext of the milestone
-- played in the current scene): its milestone becomes current (TaskHelper.ChangeCurMilestone), SceneMgr loads
-- the scene, and the main panel shows there. Before that, the milestone's last task (E_Task_ShowNewIcons with
-- no task left, TaskHelper.IsCurMilestoneComplete) brings the main panel back, whose task cards claim the last box.
local TaskHelper = IxneLix.Common.Task.TaskHelper
local PBMilestonesMgr = IxneLix.Common.Config.PBMilestonesMgr
local ClientEventHelper = IxneLix.Common.ClientEvents.ClientEventHelper

UISceneCards = {}

local Event_Task_ShowNewIcons = 40046

ClientEventHelper.RegisterEvent(Event_Task_ShowNewIcons, function(eve)
    if TaskHelper.IsCurMilestoneComplete() then
        UIMainCtrl.RequestShow()
    end
end)

function UISceneCards:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        local scenes = SceneMgr.Instance
        local nextMilestone = PBMilestonesMgr.GetInstance():GetNext(scenes:GetMilestoneByScene(scenes:GetCurSceneId()))
        TaskHelper.ChangeCurMilestone(nextMilestone.scene_id)
        scenes:LoadScene(nextMilestone.scene_id, function()
            UIMainCtrl.RequestShow()
        end)
    end
end

function UISceneCards:OnUIEvent(event, arg)
end
