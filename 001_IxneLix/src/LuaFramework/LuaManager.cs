/*
 * Owns the Lua state. On wake it registers the project's wrapped classes the way tolua's binder
 * does, into the global table; InitStart then runs the Lua scripts folder (Application.dataPath +
 * "/Lua"): every .lua file at its top level, in name order, with the folder on the require path.
 */
using System;
using System.IO;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// GameManager.Start calls InitStart and then looks up Login.Start through GetFunction, so
    /// Awake's registration must be done before either.
    /// </summary>
    public class LuaManager : Manager
    {
        /// <summary>
        /// Created in Awake and disposed in OnDestroy; any call outside that span finds it null.
        /// </summary>
        private LuaState lua;

        void Awake()
        {
            lua = new LuaState();
            // Opens the global table; every BeginModule is closed by an EndModule in reverse
            // order, and each nested module adds a name segment, so UIManager ends up as
            // IxneLix.UI.UIManager.
            lua.BeginModule(null);
            // These wraps go into the global table, ahead of the IxneLix modules, so the
            // SingletonBase types are registered before the classes that name them as their base.
            AudioMgrWrap.Register(lua);
            SingletonBase_GlobalProfileDataWrap.Register(lua);
            GlobalProfileDataWrap.Register(lua);
            EventTriggerListenerWrap.Register(lua);
            UIMainCtrlWrap.Register(lua);
            SingletonBase_IxneLix_Common_Game_LevelManagerWrap.Register(lua);
            SingletonBase_IxneLix_Localization_LocalizationMgrWrap.Register(lua);
            SingletonBase_IxneLix_Common_Task_MilestoneManagerWrap.Register(lua);
            SceneMgrWrap.Register(lua);
            SingletonBase_IxneLix_Common_Config_PBMilestonesMgrWrap.Register(lua);
            lua.BeginModule("IxneLix");
            lua.BeginModule("UI");
            IxneLix_UI_UIManagerWrap.Register(lua);
            lua.EndModule();
            lua.BeginModule("Localization");
            IxneLix_Localization_LocalizationMgrWrap.Register(lua);
            lua.EndModule();
            lua.BeginModule("Common");
            lua.BeginModule("ClientEvents");
            IxneLix.Common.ClientEvents.ClientEventHelperWrap.Register(lua);
            IxneLix.Common.ClientEvents.ClientEventWrap.Register(lua);
            lua.EndModule();
            lua.BeginModule("Config");
            IxneLix_Common_Config_PBMilestonesMgrWrap.Register(lua);
            IxneLix_Common_Config_PBMilestoneWrap.Register(lua);
            lua.EndModule();
            lua.BeginModule("Task");
            IxneLix_Common_Task_TaskHelperWrap.Register(lua);
            IxneLix_Common_Task_MilestoneManagerWrap.Register(lua);
            IxneLix_Common_Task_MilestoneTaskWrap.Register(lua);
            lua.EndModule();
            lua.BeginModule("Game");
            IxneLix_Common_Game_LevelManagerWrap.Register(lua);
            lua.EndModule();
            // Closes Common; FileWriter opens next as a direct child of IxneLix.
            lua.EndModule();
            lua.BeginModule("FileWriter");
            IxneLix_FileWriter_PlayerResDataWriterWrap.Register(lua);
            lua.EndModule();
            lua.EndModule();
            // Closes the global table opened at the start.
            lua.EndModule();
        }

        public void InitStart()
        {
            string luaDir = Application.dataPath + "/Lua";
            if (!Directory.Exists(luaDir))
            {
                Debug.LogWarning("No Lua scripts folder: " + luaDir);
                return;
            }
            // Puts the scripts folder first on require's search path; backslashes become slashes
            // because a backslash starts an escape in a Lua string, so C:\Game\Assets/Lua becomes
            // C:/Game/Assets/Lua/?.lua.
            lua.DoString(string.Format("package.path = '{0}/?.lua;' .. package.path", luaDir.Replace('\\', '/')));
            // Only files directly in the folder; scripts in subfolders can only be reached through
            // require.
            string[] files = Directory.GetFiles(luaDir, "*.lua");
            // Ordinal order compares character codes, so capitals sort before small letters:
            // Zone.lua runs before app.lua.
            Array.Sort(files, StringComparer.Ordinal);
            for (int i = 0; i < files.Length; i++)
            {
                lua.DoFile(files[i]);
            }
        }

        /// <summary>
        /// name may be a dotted path such as "PlayerData.CsCall"; null when there is no such function.
        /// </summary>
        public LuaFunction GetFunction(string name)
        {
            return lua.GetFunction(name);
        }

        public LuaTable GetTable(string name)
        {
            return lua.GetTable(name);
        }

        void OnDestroy()
        {
            lua.Dispose();
            lua = null;
        }
    }
}
