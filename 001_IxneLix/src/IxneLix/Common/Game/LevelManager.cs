/*
 * Singleton facade over level configuration and the running level. Init builds a level table keyed
 * by id from the levels config, overlaid with the variants for the player's A or B test group, and
 * the chapter lookups read that table. Most other methods forward to LevelController, its
 * ChessBoard, RecoverManager and other singletons, so they need a level to be set up first.
 * Members marked [NoToLua] are kept out of the Lua bindings, and the unmarked ones form the
 * surface Lua can call.
 */
using CKNetwork;
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Match3;
using IxneLix.SceneResLoad;
using LuaInterface;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class LevelManager : SingletonBase<LevelManager>
    {
       
        [NoToLua]
        public Dictionary<int, PBLevel> Levels { get; private set; }

        [NoToLua]
        public void Init()
        {
            InitLevels();

            // The cheat engine is initialised only if one exists in the scene.
            SimpleCheat.CheatEngine cheatEngine = GameObject.FindObjectOfType<SimpleCheat.CheatEngine>();
            if (cheatEngine != null)
            {
                cheatEngine.Init();
            }
        }

        void InitLevels()
        {
            Levels = new Dictionary<int, PBLevel>();
            EABTestGroup group = SingletonBase<PlayerData>.GetInstance().GetABTestGroup();
            List <PBLevel> levels = AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevels>("levels").levels;
            for (int i = 0; i < levels.Count; i++)
            {
                // A later entry with the same id replaces an earlier one.
                Levels[levels[i].id] = levels[i];
            }

            if (group == EABTestGroup.A)
            {
                levels = AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelsA>("levels_a").levels;
                for (int i = 0; i < levels.Count; i++)
                {
                    // A group variant overrides the base entry for its id only when it has a name;
                    // unnamed entries leave the base level in place. Any group other than A or B
                    // keeps only the base table.
                    if (!string.IsNullOrEmpty(levels[i].name))
                    {
                        Levels[levels[i].id] = levels[i];
                    }
                }
            }
            else if (group == EABTestGroup.B)
            {
                levels = AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelsB>("levels_b").levels;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (!string.IsNullOrEmpty(levels[i].name))
                    {
                        Levels[levels[i].id] = levels[i];
                    }
                }
            }
                    
        }

        /// <summary>
        /// The chapter is used as the level id key; a level counts as hard when its mode is 1, and
        /// unknown chapters are not hard.
        /// </summary>
        public bool IsHardLevel(int chapter)
        {
            PBLevel levelB;
            if (Levels.TryGetValue(chapter, out levelB))
            {
                return levelB.mode == 1;
            }
            return false;
        }

        /// <summary>
        /// Returns a fixed value, whatever the chapter.
        /// </summary>
        [NoToLua]
        public int GetAwardStar(int chapter)
        {
            return 52;
        }
        /// <summary>
        /// Returns a fixed value, whatever the chapter.
        /// </summary>
        [NoToLua]
        public int GetAwardGold(int chapter)
        {
            return 1314;
        }

        [NoToLua]
        public void BumpLevel()
        {
            SingletonBase<PlayerData>.GetInstance().AddChapter();
        }

        /// <summary>
        /// The chapter is looked up as a level id, and the setting is loaded from config by that
        /// level's name; the result is null if the id is absent.
        /// </summary>
        [NoToLua]
        public PBLevelSetting GetLevelData(int chapter)
        {
            PBLevel level;
            if (Levels.TryGetValue(chapter, out level))
            {
                return AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelSetting>(level.name);
            }
            return null;
        }

        public string GetLevelName(int chapter)
        {
            PBLevel level;
            if(Levels.TryGetValue(chapter, out level))
            {
                return level.name;
            }
            return string.Empty;
        }

        [NoToLua]
        public PBLevelSetting GetCurrentLevelData()
        {
            // Clamps the player's chapter into 1..Levels.Count: chapter 0 becomes 1, and chapter
            // 120 with 100 levels becomes 100. With an empty table the chapter becomes 0.
            int curChapter = SingletonBase<PlayerData>.GetInstance().GetChapter();
            if (curChapter < 1)
            {
                curChapter = 1;
            }
            if (Levels.Count < curChapter)
            {
                curChapter = Levels.Count;
            }
            return GetLevelData(curChapter);
        }

        public int GetMaxChapter()
        {
            return Levels.Count;
        }

        /// <summary>
        /// Converts config coordinates to a runtime board position, then to a UI position.
        /// </summary>
        public Vector2 GetCellPos(int x, int y)
        {
            Position pos = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.RuntimePos(x, y);
            return GameSingletonBase<LevelDisplayController>.Inst.GetUIPos(pos);
        }

        /// <summary>
        /// Returns the Steps value of the running level's goal.
        /// </summary>
        public uint GetUseSteps()
        {
            return GameSingletonBase<LevelController>.Inst.Level.LevelGoal.Steps;
        }

        public void AddOnlyEnableInputCell(int x, int y, string type)
        {
            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            Position pos = board.RuntimePos(x, y);
            ICell cell = board.GetCell(pos, true);
            if (cell != null)
            {
                // type must match an ETutorialAnimType member name, since Enum.Parse throws
                // otherwise. The cell is added only when GetCell finds a cell at the position.
                board.AddOnlyEnableInputCell(pos, (ETutorialAnimType)(System.Enum.Parse(typeof(ETutorialAnimType), type)));
            }
        }

        /// <summary>
        /// posArray is a flat list of x, y pairs. TryParse leaves a value that fails to parse at 0,
        /// and fewer than two entries does nothing.
        /// </summary>
        public void ShowTutorialTipEffect(object[] posArray)
        {
            if(posArray.Length<2)
            {
                return;
            }
            List<Position> cellTipPos = new List<Position>();
            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            for (int i=0;i< posArray.Length; i+=2)
            {
                int x = 0,y=0;
                int.TryParse(posArray[i].ToString(), out x);
                int.TryParse(posArray[i + 1].ToString(), out y);
                Position pos = board.RuntimePos(x, y);
                cellTipPos.Add(pos);
            }

            GameSingletonBase<SwapTipController>.GetInstance().ShowTutorialFrameEffect(cellTipPos.ToArray());
        }

        /// <summary>
        /// Same pair parsing as ShowTutorialTipEffect, but plays the tutorial animation instead of
        /// the frame effect.
        /// </summary>
        public void ShowTutorialTipAnimation(object[] posArray)
        {
            if (posArray.Length < 2)
            {
                return;
            }
            List<Position> cellTipPos = new List<Position>();
            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            for (int i = 0; i < posArray.Length; i += 2)
            {
                int x = 0, y = 0;
                int.TryParse(posArray[i].ToString(), out x);
                int.TryParse(posArray[i + 1].ToString(), out y);
                Position pos = board.RuntimePos(x, y);
                cellTipPos.Add(pos);
            }

            GameSingletonBase<SwapTipController>.GetInstance().ShowTutorialAnimation(cellTipPos.ToArray());
        }

        /// <summary>
        /// Skipped silently when the level has no board.
        /// </summary>
        public void SetTapOnBonus(bool bTap)
        {
            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            if (board != null)
            {
                board.TapOnBonus = bTap;
            }
        }

        public void ClearOnlyEnableInputCell()
        {
            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            board.ClearOnlyEnableInputCell();
        }

        public Camera GetChessBoardCamera()
        {
            return CameraMgr.GetInstance().Camera;
        }

        /// <summary>
        /// Serialises the current chapter's level goal into a BitMemStream, calls Invert after
        /// writing, and hands the stream to Lua under the name PBLevelGoal. Nothing is sent when
        /// the chapter has no level setting.
        /// </summary>
        public void SendLevelTargets()
        {
            PBLevelSetting levelSetting = GetCurrentLevelData();
            if(levelSetting != null)
            {
                PBLevelGoal goalData = levelSetting.level_goal;
                BitMemStream stream = new BitMemStream(false);
                stream.WirtePB<PBLevelGoal>(goalData);
                stream.Invert();
                NetManager.GetInstance().CsToLuaDisposeMessage("PBLevelGoal", stream);
            }
        }

        /// <summary>
        /// Chooses the level setting the same way LevelController.Setup does. It maps Hammer, Corss
        /// and Exchange to E_Item1, E_Item2 and E_Item3, then returns true if any tutorial step has
        /// an arrow pointing at that UI item. Other boosters, or a level without a tutorial, give
        /// false.
        /// </summary>
        public bool IsBoosterTutorail(int booster)
        {
            PBLevelSetting data = SingletonBase<GlobalProfileData>.GetInstance().GetData();
            if (SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData() != null)
            {
                data = SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData().level_setting;
            }
            PBTutorial tutorial = data.tutorial;
            if (tutorial != null)
            {
                EpointUI ui = EpointUI.E_None;
                switch ((eBoosterType)booster)
                {
                    case eBoosterType.Hammer:
                        ui = EpointUI.E_Item1;
                        break;
                    case eBoosterType.Corss:
                        ui = EpointUI.E_Item2;
                        break;
                    case eBoosterType.Exchange:
                        ui = EpointUI.E_Item3;
                        break;
                    default:
                        return false;
                }

                for (int i = 0; i < tutorial.steps.Count; i++)
                {
                    PBTutorialSteps step = tutorial.steps[i];
                    for (int j = 0; j < step.arrows.Count; j++)
                    {
                        PBTutorialArrows arrow = step.arrows[j];
                        if (arrow.point_ui == ui)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public uint GetSeed()
        {
            return GameSingletonBase<LevelController>.Inst.Random.Seed;
        }

        /// <summary>
        /// Converts the elapsed frame count to time and rounds up, so 12.2 becomes 13.
        /// </summary>
        public int GetTimeSpend()
        {
            return Mathf.CeilToInt(GameSingletonBase<FrameSchedule>.Inst.FrameToTime(GameSingletonBase<FrameSchedule>.Inst.FrameCount));
        }

        /// <summary>
        /// Returns an empty string when the chapter has no setting.
        /// </summary>
        public string GetLevelId(int chapter)
        {
            PBLevelSetting setting = GetLevelData(chapter);
            return setting == null ? string.Empty : setting.level_id;
        }

        public bool IsRecoverLevel()
        {
            return SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData() != null;
        }

        public uint GetEnterTime()
        {
            return GameSingletonBase<LevelController>.Inst.Level.EnterTime;
        }

        public uint GetDestroyChipCount()
        {
            return GameSingletonBase<LevelController>.Inst.Level.DestroyChipCount;
        }

        /// <summary>
        /// Encodes the remaining collections as chip_id|number entries joined by &amp;, such as
        /// "3|10&amp;7|2". The result is empty when no collections remain.
        /// </summary>
        public string GetLeftGoals()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            List<PBCollection> collections = GameSingletonBase<LevelController>.Inst.Level.LevelGoal.GetLeftCollection();
            for(int i = 0; i < collections.Count; i++)
            {
                if(i>0)
                {
                    sb.Append("&");
                }
                sb.Append(collections[i].chip_id);
                sb.Append("|");
                sb.Append(collections[i].number);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Read from the running level's goal, unlike GetUseSteps which reads Steps.
        /// </summary>
        public uint GetLeftSteps()
        {
            return GameSingletonBase<LevelController>.Inst.Level.LevelGoal.LeftSteps;
        }

        public string GetLevelId()
        {
            return GameSingletonBase<LevelController>.Inst.Level.Data.level_id;
        }

        public float GetProgress()
        {
            return GameSingletonBase<LevelController>.Inst.Level.LevelProgress.GetProgress();
        }

        public uint GetRecordProgress()
        {
            return SingletonBase<RecoverManager>.GetInstance().GetRecordProgress();
        }

        public void SetRecordProgress(uint percent)
        {
            SingletonBase<RecoverManager>.GetInstance().SetRecordProgress(percent);
        }

        /// <summary>
        /// The version string is the PBUtility.GetLevelSettingMd5 value of the running level's
        /// setting.
        /// </summary>
        public string GetLevelVersion()
        {
            return PBUtility.GetLevelSettingMd5(GameSingletonBase<LevelController>.Inst.Level.Data);
        }

        public uint GetExtraMovesTimes()
        {
            return SingletonBase<RecoverManager>.GetInstance().GetExtraMovesTimes();
        }

        /// <summary>
        /// The integer is cast straight to eBoosterType, and the board's result is returned
        /// unchanged.
        /// </summary>
        public bool UseInstantBooster(int booster)
        {
            return GameSingletonBase<LevelController>.Inst.Level.ChessBoard.UseInstantBooster((eBoosterType)booster);
        }
    }
}
