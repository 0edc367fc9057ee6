-- The milestone reward (UI/UIGiftShowPanel, LuaObjs: Claim button): Claim gives the player the reward of the
-- milestone's current box (TaskHelper.GetCurRewardId: the box's reward_id in config "milestones", its resources
-- below), then takes it (TaskHelper.CompleteAward: the next reward box becomes current, E_Task_Reward tells the
-- task cards) and closes.
local TaskHelper = IxneLix.Common.Task.TaskHelper
local UIManager = IxneLix.UI.UIManager

UIGiftShowPanel = {}

-- The resources of each reward id (PlayerData's resource names).
local Rewards = {
    [1] = { RT_Gold = 100 },
    [2] = { RT_Gold = 200, RT_MP = 2 },
}

function UIGiftShowPanel:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        for res, value in pairs(Rewards[TaskHelper.GetCurRewardId()] or {}) do
            PlayerData.CsCall("Add", res, value, "milestone_reward")
        end
        UIManager.Instance:CloseUI("UIGiftShowPanel")
        TaskHelper.CompleteAward()
    end
end

function UIGiftShowPanel:OnUIEvent(event, arg)
end
