-- Lua side of the client start, run by LuaManager.InitStart: starts the audio manager of the scene.
AudioMgr.Instance:Init()
