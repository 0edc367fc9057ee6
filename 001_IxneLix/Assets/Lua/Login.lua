-- The start of the session (Login.Start, which GameManager runs once every script has loaded): asks the C#
-- LoginManager to sign in (GameEventID.E_StartLogin), then the player enters the home (Home.lua); the level
-- editor's scene starts the same Lua layer and stays.
local E_StartLogin = 40001

Login = {}

function Login.Start()
    IxneLix.Common.ClientEvents.ClientEventHelper.PushEvent(E_StartLogin)
    if not SceneMgr.Instance:IsEditorScene() then
        Home.Start()
    end
end
