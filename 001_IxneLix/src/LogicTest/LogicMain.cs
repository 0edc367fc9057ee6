/*
 * Singleton that, once Init has run, holds the GameConfigManager component on the looper's
 * GameObject; GetConfigManager returns null before Init.
 */
using LuaFramework;
using UnityEngine;

namespace LogicTest
{
    public class LogicMain : SingletonBase<LogicMain>
    {
        private GameConfigManager m_ConfigManager;

        /// <summary>
        /// Reusing an existing component keeps a single GameConfigManager on the GameObject even
        /// when Init is called more than once.
        /// </summary>
        public void Init(GameObject looper)
        {
            m_ConfigManager = looper.GetComponent<GameConfigManager>();
            if (null == m_ConfigManager)
            {
                m_ConfigManager = looper.AddComponent<GameConfigManager>();
            }
        }

        public GameConfigManager GetConfigManager()
        {
            return m_ConfigManager;
        }

        public void FrameUpdate(GameObject looper)
        {
        }

        public void Release()
        {
        }
    }
}
