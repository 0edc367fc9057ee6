/*
 * Saves and restores a snapshot of an in-progress level so an interrupted level can be resumed.
 * SetRecoverData captures the random state, frame, board cells, goals, progress and steps from
 * LevelController into PBRecoverData and writes it to one file. The RecoverData getter reads that
 * file lazily. Several small setters change the cached snapshot and rewrite the whole file each
 * time. Those setters act only on the cached field, so they do nothing until SetRecoverData or the
 * getter has filled it.
 */
using System.IO;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.FileWriter;

namespace IxneLix.Common.Game
{
    public class RecoverManager : SingletonBase<RecoverManager>
    {
        /// <summary>
        /// The same file path is used for reading, writing and deleting the snapshot.
        /// </summary>
        private static readonly string RecoverDataPath = UnityEngine.Application.persistentDataPath + "/RecoverData";
        /// <summary>
        /// Cached snapshot. It is null before the first load, after RemoveRecoverData, or when no
        /// file exists.
        /// </summary>
        private PBRecoverData _recoverData;
        private bool _hasRecover = false;

        /// <summary>
        /// While the file is missing, the cache stays null and every access checks the disk again.
        /// </summary>
        public PBRecoverData RecoverData
        {
            get
            {
                if (_recoverData == null)
                {
                    _recoverData = GetRecoverData();
                }

                return _recoverData;
            }
        }

        /// <summary>
        /// Accessing RecoverData here can trigger the file load. Recovery is refused for a level
        /// whose saved setting has a tutorial.
        /// </summary>
        public bool IsCanRecover()
        {
            return !_hasRecover && RecoverData != null && RecoverData.level_setting.tutorial == null;
        }

        private PBRecoverData GetRecoverData()
        {
            if (File.Exists(RecoverDataPath))
            {
                var data = IxneLix.Common.Match3.Utility.LoadPbFromXmlFile<PBRecoverData>(RecoverDataPath);
                return data;
            }

            return null;
        }

        public void ClearRecoverFlag()
        {
            _hasRecover = false;
        }

        /// <summary>
        /// Clearing the cache as well as the file means the next RecoverData access finds no file
        /// and returns null.
        /// </summary>
        public void RemoveRecoverData()
        {
            ReplayLogWriter.GetInstance().DeletePBFile(RecoverDataPath);
            _recoverData = null;
        }

        /// <summary>
        /// Builds a cell's layers in a fixed order: first one layer for each restriction flag
        /// (NoReshuffle, NoMatch, NoBoosters), each mapped to its chip id through PBChipsManager.
        /// Then comes at most one wall layer, then the cell's own chips in array order.
        /// </summary>
        private List<PBCellLayer> GetCellLayers(Cell cell)
        {
            var result = new List<PBCellLayer>();

            if (cell.HasFlag(eCellFlag.NoReshuffe))
            {
                result.Add(new PBCellLayer
                           {
                                chip_id = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_NoReshuffle).chip_id,
                           });
            }

            if (cell.HasFlag(eCellFlag.NoMatch))
            {
                result.Add(new PBCellLayer
                           {
                                chip_id = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_NoMatch).chip_id,
                           });
            }

            if (cell.HasFlag(eCellFlag.NoBoosters))
            {
                result.Add(new PBCellLayer
                           {
                               chip_id = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_NoBoosters).chip_id,
                           });
            }

            // All four walls share one layer, with side grades stored as up, right, down, left and
            // -1 for a missing wall. For example, only a left wall of grade 2 gives grades -1, -1,
            // -1, 2.
            if (cell.WallUp != null || cell.WallDown != null ||  cell.WallLeft != null || cell.WallRight != null)
            {
                var pbLayerSides = new List<PBLayerSide>();
                pbLayerSides.Add(new PBLayerSide{grade = cell.WallUp != null ? cell.WallUp.Grade : -1});
                pbLayerSides.Add(new PBLayerSide{grade = cell.WallRight != null ? cell.WallRight.Grade : -1});
                pbLayerSides.Add(new PBLayerSide{grade = cell.WallDown != null ? cell.WallDown.Grade : -1});
                pbLayerSides.Add(new PBLayerSide{grade = cell.WallLeft != null ? cell.WallLeft.Grade : -1});

                result.Add(new PBCellLayer
                           {
                               chip_id = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_Wall).chip_id,
                               sides = pbLayerSides,
                           });
            }

            // Chip layers carry grade, birth pattern and group info, but never door or side data.
            var chips = cell.Chips;
            for (int i = 0; i < chips.Length; i++)
            {
                result.Add(new PBCellLayer
                           {
                               chip_id = chips[i].ChipId,
                               block_grade = chips[i].Grade,
                               birth_pattern_id = chips[i].BirthPatternId,
                               group_info = chips[i].GroupInfo,
                               havedoor = false,
                               sides = null,
                           });
            }

            return result;
        }

        /// <summary>
        /// Cells are collected column by column (x outer, y inner), and positions with no cell are
        /// skipped, so the list order is column-major.
        /// </summary>
        private List<PBCell> GetCellDatas()
        {
            var result = new List<PBCell>();
            var chessBoard = LevelController.Inst.Level.ChessBoard;

            for (int x = 0; x < chessBoard.Data.width; x++)
            {
                for (int y = 0; y < chessBoard.Data.height; y++)
                {
                    var cell = chessBoard.GetCell(x, y, false);

                    if (cell == null)
                        continue;

                    // Most fields are copied from the cell's stored data. collection_point instead
                    // reflects whether the live cell currently has a Collector.
                    result.Add(new PBCell
                               {
                                   pos = cell.Data.pos,
                                   cell_layer = GetCellLayers(cell),
                                   init_chip_id = cell.Data.init_chip_id,
                                   birth_point = cell.Data.birth_point,
                                   init_point = cell.Data.init_point,
                                   collection_point = cell.Collector != null,
                                   gravity_side = cell.Data.gravity_side,
                                   teleporter = cell.Data.teleporter,
                               });
                }
            }

            return result;
        }

        /// <summary>
        /// Produces one entry per goal collection, in goal order, with the live progress and
        /// percent for that chip.
        /// </summary>
        private List<PBRecoverProgress> GetProgress()
        {
            var goal = LevelController.Inst.Level.LevelGoal;
            var progress = LevelController.Inst.Level.LevelProgress;
            var result = new List<PBRecoverProgress>();
            var collections = goal.Data.collections;

            for (int i = 0; i < collections.Count; i++)
            {
                var chip = collections[i].chip_id;
                result.Add(new PBRecoverProgress
                {
                    chip_id = chip,
                    progress = progress.GetProgress(chip),
                    percent = progress.GetPercent(chip),
                });
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the whole snapshot from the live level and writes it out. has_operation,
        /// record_progress and extra_moves_times are carried over from any previous snapshot, so
        /// re-snapshotting mid-level keeps them. logs starts empty, so it only holds actions added
        /// through SetReplayLog after this call. score is always written as 0.
        /// </summary>
        public void SetRecoverData()
        {
            _recoverData = new PBRecoverData
            {
                seed = LevelController.Inst.Random.Seed,
                use_times = LevelController.Inst.Random.UseTimes,
                frame = FrameSchedule.Inst.FrameCount,
                level_setting = LevelController.Inst.Level.Data,
                left_collections = LevelController.Inst.Level.LevelGoal.GetLeftCollection(),
                score = 0,
                left_steps = LevelController.Inst.Level.LevelGoal.LeftSteps,
                progress = GetProgress(),
                cells = GetCellDatas(),
                camera_index = LevelController.Inst.Level.ChessBoard.Camera.Index,
                replay_key = LevelController.Inst.ReplayLog.GetKey(),
                has_operation = _recoverData != null ? _recoverData.has_operation : false,
                use_steps = LevelController.Inst.Level.LevelGoal.Steps,
                enter_time = LevelController.Inst.Level.EnterTime,
                destroy_chip_count = LevelController.Inst.Level.DestroyChipCount,
                logs = new List<PBReplayLogInfo>(),
                loop_birth = new List<PBRecoverLoopBirthData>(),
                record_progress = _recoverData != null ? _recoverData.record_progress : 0,
                extra_moves_times = _recoverData != null ? _recoverData.extra_moves_times : 0,
            };

            ReplayLogWriter.GetInstance().WritePBFile(RecoverDataPath, _recoverData);
        }

        /// <summary>
        /// Marks that the player has acted since the snapshot. Without a cached snapshot this does
        /// nothing, even if a file exists on disk.
        /// </summary>
        public void SetUserOperation()
        {
            if (_recoverData != null)
            {
                _recoverData.has_operation = true;
                ReplayLogWriter.GetInstance().WritePBFile(RecoverDataPath, _recoverData);
            }
        }

        /// <summary>
        /// The percent is stored as given and persisted immediately; it is ignored when no snapshot
        /// is cached.
        /// </summary>
        public void SetRecordProgress(uint percent)
        {
            if (_recoverData != null)
            {
                _recoverData.record_progress = percent;
                ReplayLogWriter.GetInstance().WritePBFile(RecoverDataPath, _recoverData);
            }
        }

        /// <summary>
        /// Counts how many times extra moves were granted in this level, persisting after each
        /// increment.
        /// </summary>
        public void AddExtraMovesTimes()
        {
            if (_recoverData != null)
            {
                _recoverData.extra_moves_times++;
                ReplayLogWriter.GetInstance().WritePBFile(RecoverDataPath, _recoverData);
            }
        }

        /// <summary>
        /// Returns 0 when no snapshot is cached, which is the same value a fresh snapshot starts
        /// with.
        /// </summary>
        public uint GetExtraMovesTimes()
        {
            return _recoverData != null ? _recoverData.extra_moves_times : 0;
        }

        public uint GetRecordProgress()
        {
            return _recoverData != null ? _recoverData.record_progress : 0;
        }

        /// <summary>
        /// Called by ReplayLog for each recorded action, so the snapshot's logs mirror the replay
        /// file from the snapshot point on.
        /// </summary>
        public void SetReplayLog(PBReplayLogInfo log)
        {
            if (_recoverData != null)
            {
                _recoverData.logs.Add(log);
                ReplayLogWriter.GetInstance().WritePBFile(RecoverDataPath, _recoverData);
            }
        }
    }
}
