-- The settings panel (UI/UISettingPanel, LuaObjs: Music, Sound, Close, then one button per language of Languages,
-- as in const's MultiLanguages): Music and Sound switch AudioMgr's music and sounds (kept in PlayerPrefs by AudioMgr; Sound
-- plays the button sound as it switches them on), a language button changes the language
-- (LocalizationMgr.ChangeLanguage: the open texts change at once, the choice is kept in PlayerPrefs), Close
-- closes the panel.
local UIManager = IxneLix.UI.UIManager
local LocalizationMgr = IxneLix.Localization.LocalizationMgr

UISettingPanel = {}

local Languages = { "en", "chs" }

function UISettingPanel:AwakeUI(objs)
    EventTriggerListener.Get(objs[0]).onClick = function(go)
        AudioMgr.Instance:SetMusicEnabled(not AudioMgr.Instance:GetMusicEnabled())
    end
    EventTriggerListener.Get(objs[1]).onClick = function(go)
        AudioMgr.Instance:SetSoundEnabled(not AudioMgr.Instance:GetSoundEnabled())
        AudioMgr.Instance:PlayButtonSound()
    end
    EventTriggerListener.Get(objs[2]).onClick = function(go)
        UIManager.Instance:CloseUI("UISettingPanel")
    end
    for i, lang in ipairs(Languages) do
        EventTriggerListener.Get(objs[2 + i]).onClick = function(go)
            LocalizationMgr.GetInstance():ChangeLanguage(lang)
        end
    end
end

function UISettingPanel:OnUIEvent(event, arg)
end
