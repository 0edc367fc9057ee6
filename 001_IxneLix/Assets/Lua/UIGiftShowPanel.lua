-- The milestone reward (UI/UIGiftShowPanel, LuaObjs: Claim button): Claim takes the milestone's current reward
-- (TaskHelper.CompleteAward: the next reward box becomes current, E_Task_Reward tells the task cards) and closes.
local TaskHelper = IxneLix.Common.Task.TaskHelper
local UIManager = IxneLix.UI.UIManager

UIGiftShowPanel = {}

function UIGiftShowPanel:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        UIManager.Instance:CloseUI("UIGiftShowPanel")
        TaskHelper.CompleteAward()
    end
end

function UIGiftShowPanel:OnUIEvent(event, arg)
end
