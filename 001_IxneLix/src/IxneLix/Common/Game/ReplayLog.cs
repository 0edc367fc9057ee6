/*
 * Records the player's actions in one level session into a PBReplayLog, and can also play a stored
 * log back. The constructor fills the header from the level setting. Setup must then choose the
 * mode: resume the log named by the saved recovery data, play back a replay held by
 * GlobalProfileData, or start a new log under a timestamp name. Each recorded action is persisted
 * through ReplayLogManager and mirrored into RecoverManager, and every recording method returns
 * early in replay mode. Replay registers a per-frame action that feeds the logged inputs to the
 * chess board at their recorded frames.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.FileWriter;

namespace IxneLix.Common.Game
{
    public class ReplayLog : PBDataHandler<PBReplayLog>
    {
        /// <summary>
        /// Set only by Setup. When true, Data is a stored replay and nothing is recorded or saved.
        /// </summary>
        public bool IsReplayMode { get; private set;}
        /// <summary>
        /// Log file name. It stays null in replay mode, since that branch never assigns it.
        /// </summary>
        private string _filename;
        /// <summary>
        /// True from the start of Replay until every log entry has been consumed.
        /// </summary>
        public bool IsReplaying { get; private set; }


        /// <summary>
        /// Steps start at the goal's step limit. left_goals gets one entry per goal collection, in
        /// order, holding that collection's target number.
        /// </summary>
        public ReplayLog(PBLevelSetting levelSetting, uint seed)
            : base(new PBReplayLog())
        {
            Data.level_setting = levelSetting;
            Data.seed = seed;
            Data.time = ClientTime.GetSecondsSince1970();
            Data.left_steps = levelSetting.level_goal.limit_steps;
            for (int i = 0; i < levelSetting.level_goal.collections.Count; i++)
            {
                Data.left_goals.Add(levelSetting.level_goal.collections[i].number);
            }

        }

        /// <summary>
        /// RecoverManager stores this name as replay_key, which is how Setup finds the same log
        /// again when resuming.
        /// </summary>
        public string GetKey()
        {
            return _filename;
        }

        /// <summary>
        /// Checks recovery data first, so a pending recovery takes precedence over a replay
        /// request.
        /// </summary>
        public void Setup()
        {
            if (SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData() != null)
            {
                _filename = SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData().replay_key;
                // If no stored log is found, the freshly built Data is kept. The name is then not
                // registered with ReplayLogManager, so its SaveReplayLog calls for this name write
                // nothing.
                var recoverLog = SingletonBase<ReplayLogManager>.GetInstance().GetReplayLog(_filename, Data.level_setting.level_id);
                if (recoverLog != null)
                    Data = recoverLog;
                IsReplayMode = false;
            }
            else if (SingletonBase<GlobalProfileData>.GetInstance().GetReplayLogData() != null)
            {
                IsReplayMode = true;
                Data = SingletonBase<GlobalProfileData>.GetInstance().GetReplayLogData();
            }
            else
            {
                IsReplayMode = false;
                // The name has one-second resolution. A second log started within the same second
                // gets the same name, and AddReplayLog ignores it.
                _filename = DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss");
                SingletonBase<ReplayLogManager>.GetInstance().AddReplayLog(_filename, Data);
            }
        }

        /// <summary>
        /// Appends the entry, rewrites the whole replay file, and adds the same entry to the
        /// recovery snapshot so the two stay in step.
        /// </summary>
        private void SaveReplayLog(PBReplayLogInfo log)
        {
            Data.logs.Add(log);
            SingletonBase<ReplayLogManager>.GetInstance().SaveReplayLog(_filename, Data);
            SingletonBase<RecoverManager>.GetInstance().SetReplayLog(log);
        }

        /// <summary>
        /// A swap is stored as its two positions, stamped with the current frame for Replay to
        /// match against.
        /// </summary>
        public void SetSelectedPos(Position pos1, Position pos2)
        {
            if (IsReplayMode)
                return;

            SaveReplayLog(new PBReplayLogInfo
                          {
                              frame = FrameSchedule.Inst.FrameCount,
                              type = EReplayLogType.RT_Swap,
                              x1 = pos1.X,
                              y1 = pos1.Y,
                              x2 = pos2.X,
                              y2 = pos2.Y,
                          });
        }

        /// <summary>
        /// A missing second position is stored as -1, -1, which Replay reads as "no second tap".
        /// </summary>
        public void SetUseBoosterPos(int booster, Position pos1, Position? pos2)
        {
            if (IsReplayMode)
                return;

            SaveReplayLog(new PBReplayLogInfo
                          {
                              frame = FrameSchedule.Inst.FrameCount,
                              booster = booster,
                              x1 = pos1.X,
                              y1 = pos1.Y,
                              x2 = pos2.HasValue ? pos2.Value.X : -1,
                              y2 = pos2.HasValue ? pos2.Value.Y : -1,
                              type = EReplayLogType.RT_Booster,
                          });
        }

        /// <summary>
        /// Stores the target position and the chip id it should become.
        /// </summary>
        public void SetCheatPos(uint newChipId, Position pos)
        {
            if (IsReplayMode)
                return;

            SaveReplayLog(new PBReplayLogInfo
                          {
                              frame = FrameSchedule.Inst.FrameCount,
                              cheat_chip_id = newChipId,
                              x1 = pos.X,
                              y1 = pos.Y,
                              type = EReplayLogType.RT_Cheat,
                          });
        }

        public void UpdateLeftStep(uint leftStep)
        {
            if (IsReplayMode)
                return;

            Data.left_steps = leftStep;
            SingletonBase<ReplayLogManager>.GetInstance().SaveReplayLog(_filename, Data);
        }

        /// <summary>
        /// Only the overlapping prefix is copied. For example, with 3 stored goals and 2 given
        /// values, only the first two are updated.
        /// </summary>
        public void UpdateLeftGoals(List<uint> leftGoals)
        {
            if (IsReplayMode)
                return;

            for (int i = 0; i < Data.left_goals.Count && i < leftGoals.Count; i++)
            {
                Data.left_goals[i] = leftGoals[i];
            }
            SingletonBase<ReplayLogManager>.GetInstance().SaveReplayLog(_filename, Data);
        }

        /// <summary>
        /// Sets the play result and rewrites the log; ignored in replay mode.
        /// </summary>
        public void UpdateResult(EPlayResult result)
        {
            if (IsReplayMode)
                return;

            Data.result = result;
            SingletonBase<ReplayLogManager>.GetInstance().SaveReplayLog(_filename, Data);
        }

        /// <summary>
        /// Each frame, the action consumes entries whose frame is at or before the current one.
        /// Entries equal to the current frame are applied, earlier ones are skipped, and the action
        /// stops at the first future entry. Logs must therefore be sorted by frame. For example,
        /// with frames 10, 10, 12 at frame 10, two entries are applied and it waits. At frame 12,
        /// the last entry is applied and the replay finishes in that same call.
        /// </summary>
        public void Replay(List<PBReplayLogInfo> logs, Action callback)
        {
            IsReplaying = true;
            var chessBoard = LevelController.Inst.Level.ChessBoard;
            int logIndex = 0;
            // Declared before assignment so the lambda can unregister itself once the logs are
            // exhausted.
            IFrameActionIndex action = null;

            action = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Replay,
                                                       () =>
                                                       {
                                                           var frame = FrameSchedule.Inst.FrameCount;
                                                           while (logIndex < logs.Count)
                                                           {
                                                               if (logs[logIndex].frame > frame)
                                                                   return;

                                                               if (logs[logIndex].frame == frame)
                                                               {
                                                                   switch (logs[logIndex].type)
                                                                   {
                                                                       // A swap is reproduced as two successive selections,
                                                                       // the same inputs a player's two taps give.
                                                                       case EReplayLogType.RT_Swap:
                                                                           chessBoard.SetSelectedPos(new Position(logs[logIndex].x1, logs[logIndex].y1));
                                                                           chessBoard.SetSelectedPos(new Position(logs[logIndex].x2, logs[logIndex].y2));
                                                                           break;
                                                                       // The booster must be selected before its target
                                                                       // positions are given.
                                                                       case EReplayLogType.RT_Booster:
                                                                           chessBoard.SetSelectedBooster((eBoosterType)logs[logIndex].booster);
                                                                           chessBoard.SetSelectedPos(new Position(logs[logIndex].x1, logs[logIndex].y1));
                                                                           if (logs[logIndex].x2 >= 0 && logs[logIndex].y2 >= 0)
                                                                           {
                                                                               chessBoard.SetSelectedPos(new Position(logs[logIndex].x2, logs[logIndex].y2));
                                                                           }
                                                                           break;
                                                                       // The cell is selected first, so the cheat chip is
                                                                       // applied to that cell.
                                                                       case EReplayLogType.RT_Cheat:
                                                                           chessBoard.SetSelectedPos(new Position(logs[logIndex].x1, logs[logIndex].y1));
                                                                           chessBoard.SetCheatChip(logs[logIndex].cheat_chip_id);
                                                                           break;
                                                                   }
                                                               }
                                                               logIndex++;
                                                           }

                                                           // Finishing unregisters the action before invoking
                                                           // the callback.
                                                           IsReplaying = false;
                                                           FrameSchedule.Inst.RemoveAction(action);

                                                           if (callback != null)
                                                               callback();
                                                       },
                                                       -1);
        }
    }
}
