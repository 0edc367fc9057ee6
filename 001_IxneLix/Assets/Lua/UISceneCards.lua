-- The scene cards (UI/UISceneCards, LuaObjs: Next button): opened by the task cards once the milestone's last
-- reward box is claimed. Next goes on to the next milestone's scene (PBMilestonesMgr.GetNext of the milestone
-- played in the current scene): its milestone becomes current (TaskHelper.ChangeCurMilestone), SceneMgr loads
-- the scene, and the main panel shows there.
local TaskHelper = IxneLix.Common.Task.TaskHelper
local PBMilestonesMgr = IxneLix.Common.Config.PBMilestonesMgr

UISceneCards = {}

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
