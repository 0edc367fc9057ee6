-- The start of the session: asks the C# LoginManager to sign in (GameEventID.E_StartLogin).
local E_StartLogin = 40001

IxneLix.Common.ClientEvents.ClientEventHelper.PushEvent(E_StartLogin)
