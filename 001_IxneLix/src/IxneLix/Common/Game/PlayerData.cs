/*
 * Exposes player state that is stored on the Lua side. The nested PlayerDataTransfer looks up the
 * Lua function PlayerData.CsCall once. Every request is then forwarded as a call whose first
 * argument names the operation, followed by a resource name, id or key as needed. PlayerData's
 * public methods mostly delegate to it. The HP and infinite-HP methods also store timestamps as
 * strings in PlayerPrefs, and the player name and A/B test group are cached in fields after the
 * first read. Because _data is created as the instance is built, the Lua manager must already be
 * available by then.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Task;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using LuaInterface;
using UnityEngine;


namespace IxneLix.Common.Game
{
    public class PlayerData : SingletonBase<PlayerData>
    {
        #region 记录体力改动原因，格式为“源头_原因_(道具)”，其中返还(tsk_return)、开始游戏消耗(level_cost)，通关消耗(lv_pas)

        public const string Cheat = "cheat";

        public const string TaskReturn = "tsk_return";

        public const string TaskCost = "tsk_cost";

        public const string LevelEnter = "lv_entr";

        public const string LevelCost = "level_cost";

        public const string LevelPassed = "lv_pas";

        public const string TimeExhaustion = "limles_end";

        public const string Offline = "offline";

        public const string CollectByTime = "enrgy_recovr";

        /// <summary>
        /// Placeholder text that ReplacePlayerName swaps for the player's name.
        /// </summary>
        public const string PlayerFlag = "[player]";

        #endregion

        #region 任务结算ID

        /// <summary>
        /// Key under which the completed task is written with AddData and read with GetData.
        /// </summary>
        private const string CompleteTask = "completeTask";
        #endregion

        /// <summary>
        /// Key read from the Lua data store by GetFailedTimes.
        /// </summary>
        private const string FailedTimes = "failedTimes";

        private PlayerDataTransfer _data = new PlayerDataTransfer();

        /// <summary>
        /// Null means not yet fetched. An empty name returned by Lua is cached as well and is not
        /// fetched again.
        /// </summary>
        private string _name;

        /// <summary>
        /// Turns typed C# calls into calls on the single Lua function. The operation name is always
        /// the first string argument. Invoke returns the value converted to the last type argument,
        /// while Call returns nothing.
        /// </summary>
        private class PlayerDataTransfer
        {
            /// <summary>
            /// Filled for every EResourceType member in the constructor, so Lua receives member
            /// names such as "RT_HP" rather than numbers.
            /// </summary>
            private readonly Dictionary<EResourceType, string> _resEnumMap = new Dictionary<EResourceType, string>();

            private LuaFunction _luaFunction;

            public PlayerDataTransfer()
            {
                foreach (object e in Enum.GetValues(typeof(EResourceType)))
                {
                    _resEnumMap[(EResourceType)e] = e.ToString();
                }

                var luaManager = AppFacade.Instance.LuaManager;
                // If the lookup fails, only an error is logged and the field stays null.
                _luaFunction = luaManager.GetFunction("PlayerData.CsCall");
                if (_luaFunction == null)
                {
                    Debug.LogError("luaFunction is null");
                }
            }

            public int GetLimit(EResourceType type)
            {
                return _luaFunction.Invoke<string, string, int>("GetLimit", _resEnumMap[type]);
            }

            public bool HaveInfiniteHP()
            {
                return _luaFunction.Invoke<string, bool>("HaveInfiniteHP");
            }

            /// <summary>
            /// Any exception from the Lua call or its conversion is caught and logged with its
            /// stack trace, and default(T) is returned. For the int resources this means a failed
            /// read gives 0.
            /// </summary>
            public T Get<T>(EResourceType type)
            {
                T t;
                try
                {
                    t = _luaFunction.Invoke<string, string, T>("Get", _resEnumMap[type]);
                }
                catch (Exception e)
                {
                    t = default(T);
                    Debug.LogError("Get PlayerData error: " + e.Message);
                    Debug.LogError(e.StackTrace);
                }

                return t;
            }

            /// <summary>
            /// The source string is passed through to Lua unchanged together with the resource name
            /// and value.
            /// </summary>
            public void Set<T>(EResourceType type, T value, string source)
            {
                _luaFunction.Call<string, string, T, string>("Set", _resEnumMap[type], value, source);
            }

            public void Add<T>(EResourceType type, T value, string source)
            {
                _luaFunction.Call<string, string, T, string>("Add", _resEnumMap[type], value, source);
            }

            public void Minus<T>(EResourceType type, T value, string source)
            {
                _luaFunction.Call<string, string, T, string>("Minus", _resEnumMap[type], value, source);
            }

            public int GetProp(int id)
            {
                return _luaFunction.Invoke<string, int, int>("GetProp", id);
            }

            public void SetProp(int id, int value, string source)
            {
                _luaFunction.Call<string, int, int, string>("SetProp", id, value, source);
            }

            public void AddProp(int id, int value, string source)
            {
                _luaFunction.Call<string, int, int, string>("AddProp", id, value, source);
            }

            public void MinusProp(int id, int value, string source)
            {
                _luaFunction.Call<string, int, int, string>("MinusProp", id, value, source);
            }

            public void AddFavorability(int id)
            {
                _luaFunction.Call<string, int>("AddFavorability", id);
            }

            /// <summary>
            /// Stores a value under a free-form key rather than a resource type. GetData reads it
            /// back by the same key.
            /// </summary>
            public void AddData<T>(string name, T value)
            {
                _luaFunction.Call<string, string, T>("AddData", name, value);
            }

            public T GetData<T>(string name)
            {
                return _luaFunction.Invoke<string, string, T>("GetData", name);
            }

            public void Save()
            {
                _luaFunction.Call<string>("Save");
            }

            public int GetFavorability(int id)
            {
                return _luaFunction.Invoke<string, int, int>("GetFavorability", id);
            }

            public int GetNeedFavorability(int id)
            {
                return _luaFunction.Invoke<string, int, int>("GetNeedFavorability", id);
            }

            public int GetFavorabilityLevel(int id)
            {
                return _luaFunction.Invoke<string, int, int>("GetFavorabilityLevel", id);
            }

            public int GetFavorabilityRewardNum(int id)
            {
                return _luaFunction.Invoke<string, int, int>("GetFavorabilityRewardNum", id);
            }

            public int GetChapter()
            {
                return _luaFunction.Invoke<string, int>("GetChapter");
            }

            public int GetTutorialProgress()
            {
                return _luaFunction.Invoke<string, int>("GetTutorialProgress");
            }

            public string GetName()
            {
                return _luaFunction.Invoke<string, string>("GetName");
            }

            public void SetTutorialProgress(int prog)
            {
                _luaFunction.Call<string, int>("SetTutorialProgress", prog);
            }

            public void SkipSceneTutorial()
            {
                _luaFunction.Call<string>("SkipSceneTutorial");
            }

            public void AddChapter()
            {
                _luaFunction.Call<string>("AddChapter");
            }

            public void SetChapter(int chapter)
            {
                _luaFunction.Call<string, int>("SetChapter", chapter);
            }

            public int GetABTestGroup()
            {
                return _luaFunction.Invoke<string, int>("GetABTestGroup");
            }
        }

        #region HP

        /// <summary>
        /// HP取得
        /// </summary>
        /// <returns></returns>
        public int GetHp()
        {
            return _data.Get<int>(EResourceType.RT_HP);
        }

        public void SetHp(int value, string source)
        {
            _data.Set<int>(EResourceType.RT_HP, value, source);
        }

        /// <summary>
        /// Collecting HP over time forces the HP timestamp to now, so the next recovery period is
        /// measured from this moment.
        /// </summary>
        public void AddHp(int value, string source)
        {
            _data.Add<int>(EResourceType.RT_HP, value, source);
            if (source == CollectByTime)
            {
                SaveHpTimestamp(true);
            }
        }

        /// <summary>
        /// HP is left untouched while infinite HP is active. Otherwise the timestamp is updated
        /// only when GameManager's countdown is 0, so a countdown that is already running keeps its
        /// start time.
        /// </summary>
        public void MinusHp(int value, string source)
        {
            if (HaveInfiniteHP())
            {
                return;
            }

            _data.Minus<int>(EResourceType.RT_HP, value, source);

            SaveHpTimestamp(false);
        }

        #endregion

        #region MP

        /// <summary>
        /// MP取得
        /// </summary>
        /// <returns></returns>
        public int GetMp()
        {
            return _data.Get<int>(EResourceType.RT_MP);
        }

        public void SetMp(int value, string source)
        {
            _data.Set<int>(EResourceType.RT_MP, value, source);
        }

        public void AddMp(int value, string source)
        {
            _data.Add<int>(EResourceType.RT_MP, value, source);
        }

        public void MinusMp(int value, string source)
        {
            _data.Minus<int>(EResourceType.RT_MP, value, source);
        }

        #endregion

        #region Gold

        public int GetGold()
        {
            return _data.Get<int>(EResourceType.RT_Gold);
        }

        public void SetGold(int gold, string source)
        {
            _data.Set<int>(EResourceType.RT_Gold, gold, source);
        }

        public void AddGold(int gold, string source)
        {
            _data.Add<int>(EResourceType.RT_Gold, gold, source);
        }

        public void MinusGold(int gold, string source)
        {
            _data.Minus<int>(EResourceType.RT_Gold, gold, source);
        }

        #endregion

        #region InfiniteHP
        public void SetInfiniteHP(int count, string source)
        {
            _data.Set(EResourceType.RT_InfiniteHP, count, source);
        }

        /// <summary>
        /// The order matters. The count is added first, then the new total is read and pushed in
        /// event 10005, HP is set to 5, and the expiry is saved using that same new total.
        /// </summary>
        public void AddInfiniteHP(int value, string source)
        {
            _data.Add(EResourceType.RT_InfiniteHP, value, source);
            var infiniteTime = GetInstance().GetInifiniteTime();
            MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(10005, new object[] { infiniteTime });
            SetHp(5, "Infinite Hp");
            SaveInfiniteHpTimestamp();
        }

        public void MinusInfiniteHP(int value, string source)
        {
            _data.Minus(EResourceType.RT_InfiniteHP, value, source);
        } 

        public int GetInifiniteTime()
        {
            return _data.Get<int>(EResourceType.RT_InfiniteHP);
        }
        #endregion

        public int GetLimit(EResourceType type)
        {
            return _data.GetLimit(type);
        }

        #region Data

        public void SetCompleteTask(int task)
        {
            _data.AddData(CompleteTask, task);
        }

        public int GetCompleteTask()
        {
            return _data.GetData<int>(CompleteTask);
        }

        public int GetFailedTimes()
        {
            return _data.GetData<int>(FailedTimes);
        }

        #endregion

        /// <summary>
        /// Fixed value of 30 * 60, that is 1800.
        /// </summary>
        public int GetHpCountDown()
        {
            return 30 * 60;
        }

        /// <summary>
        /// Infinite HP counts as active whenever the stored RT_InfiniteHP value is above 0. A
        /// failed read gives 0, so it then counts as inactive.
        /// </summary>
        public bool HaveInfiniteHP()
        {
            return _data.Get<int>(EResourceType.RT_InfiniteHP) > 0;
        }

        private const string HPKey = "HPTime";

        private const string HpInfiniteKey = "HPInfiniteTime";

        /// <summary>
        /// Stores the current timestamp plus the remaining infinite time. For example, now = 1000
        /// and a remaining time of 3600 store "4600".
        /// </summary>
        private void SaveInfiniteHpTimestamp()
        {
            string infiniteTimestamp = (ClientTime.GetCurTimeStamp() + this.GetInifiniteTime()).ToString();
            PlayerPrefs.SetString(HpInfiniteKey, infiniteTimestamp);
        }

        /// <summary>
        /// Returns 0 when no value was ever saved. long.Parse throws if the stored string is not a
        /// number.
        /// </summary>
        public static long GetInfiniteHpTimestamp()
        {
            return long.Parse(PlayerPrefs.GetString(HpInfiniteKey, "0"));
        }

        /// <summary>
        /// With force set, the timestamp is always overwritten. Without it, the timestamp is
        /// written only when GameManager reports a countdown of 0.
        /// </summary>
        public void SaveHpTimestamp(bool force)
        {
            if (force || AppFacade.Instance.GameManager.GetCountDownTime() == 0)
            {
                var now = ClientTime.GetCurTimeStamp();
                var value = now.ToString();
                PlayerPrefs.SetString(HPKey, value);
            }
        }

        /// <summary>
        /// Same parsing rules as GetInfiniteHpTimestamp: 0 when the key is missing.
        /// </summary>
        public static long GetHpTimestamp()
        {
            return long.Parse(PlayerPrefs.GetString(HPKey, "0"));
        }

        public float GetLastOutTime()
        {
            return 0;
        }

        public float GetCurTime()
        {
            return 0;
        }

        #region property

        public int GetProp(int id)
        {
            return _data.GetProp(id);
        }

        public void SetProp(int id, int value, string source)
        {
            _data.SetProp(id, value, source);
        }

        public void AddProp(int id, int value, string source)
        {
            _data.AddProp(id, value, source);
        }

        public void MinusProp(int id, int value, string source)
        {
            _data.MinusProp(id, value, source);
        }

        #endregion

        #region favorability

        public void AddFavorability(int id)
        {
            _data.AddFavorability(id);
        }

        public int GetFavorability(int id)
        {
            return _data.GetFavorability(id);
        }

        public int GetNeedFavorability(int id)
        {
            return _data.GetNeedFavorability(id);
        }

        public int GetFavorabilityLevel(int id)
        {
            return _data.GetFavorabilityLevel(id);
        }

        public int GetFavorabilityRewardNum(int id)
        {
            return _data.GetFavorabilityRewardNum(id);
        }

        #endregion

        #region tutorial

        public int GetChapter()
        {
            return _data.GetChapter();
        }

        public int GetTutorialProgress()
        {
            return _data.GetTutorialProgress();
        }

        public void SetTutorialProgress(int prog)
        {
            _data.SetTutorialProgress(prog);
        }

        /// <summary>
        /// The TutorialManager flag is set locally before Lua is told to skip.
        /// </summary>
        public void SkipSceneTutorial()
        {
            AppFacade.Instance.TutorialManager.skipTutorial = true;
            _data.SkipSceneTutorial();
        }

        /// <summary>
        /// Calls Undo on the TaskManager looked up by the name "TaskManager".
        /// </summary>
        public void RevertTask()
        {
            AppFacade.Instance.GetManager<TaskManager>("TaskManager").Undo();
        }

        public void AddChapter()
        {
            _data.AddChapter();
        }

        public void SetChapter(int chapter)
        {
            _data.SetChapter(chapter);
        }

        #endregion

        #region other

        public void Save()
        {
            _data.Save();
        }

        /// <summary>
        /// Null or empty input gives an empty string. If the name is empty, the input is returned
        /// unchanged. Otherwise every "[player]" is replaced: with name N, "Hi [player]!" becomes
        /// "Hi N!".
        /// </summary>
        public string ReplacePlayerName(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            if (_name == null)
            {
                _name = GetName();
            }

            if (string.IsNullOrEmpty(_name))
            {
                return str;
            }

            return str.Replace(PlayerFlag, _name);
        }

        /// <summary>
        /// Asks Lua only once. Later calls return the cached value.
        /// </summary>
        public string GetName()
        {
            if (_name == null)
            {
                _name = _data.GetName();
            }

            return _name;
        }

        /// <summary>
        /// None marks the group as not yet resolved.
        /// </summary>
        private EABTestGroup _abTestGroup = EABTestGroup.None;

        public EABTestGroup GetABTestGroup()
        {
            // Lua value 1 maps to A, 2 to B and anything else to Original. Since every outcome
            // differs from None, Lua is queried at most once per instance.
            if (_abTestGroup == EABTestGroup.None)
            {
                switch (_data.GetABTestGroup())
                {
                    case 1:
                        _abTestGroup = EABTestGroup.A;
                        break;
                    case 2:
                        _abTestGroup = EABTestGroup.B;
                        break;
                    default:
                        _abTestGroup = EABTestGroup.Original;
                        break;
                }
            }

            return _abTestGroup;
        }

        /// <summary>
        /// Forwards to the TaskManager looked up by name.
        /// </summary>
        public static void CompleteCurrentTask()
        {
            AppFacade.Instance.GetManager<TaskManager>("TaskManager").CompleteCurrentTask();
        }

        public static void CompleteCurrentMilestone()
        {
        }

        #endregion
    }
}
