/*
 * Builds the runtime state of one level from its PBLevelSetting and starts it. Setup creates the
 * goal, birth pattern tables, chess board, cameras and progress in that order. It then raises the
 * level-setup event and selects the starting camera. When recover data exists, it restores the
 * enter time, destroyed chip count and camera index from that data instead of starting fresh.
 * Start must follow Setup, because it starts the ChessBoard that Setup creates.
 */
using CKNetwork;
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Match3;
using IxneLix.SceneResLoad;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class Level : PBDataHandler<PBLevelSetting>
    {
        public ChessBoard ChessBoard { get; private set; }
        public LevelGoal LevelGoal { get; private set; }
        public BirthPatternGroupTables BirthPatternGroupTables { get; private set; }
        public LevelProgress LevelProgress { get; private set; }
        public List<MatchCamera> Cameras { get; private set; }
        /// <summary>
        /// Seconds since 1970, taken from recover data when a level is resumed.
        /// </summary>
        public uint EnterTime { get; private set; }
        public uint DestroyChipCount { get; set; }

        public Level(PBLevelSetting data) : base(data)
        {
        }

        public void Setup()
        {
            PBRecoverData recordData = SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData();
            if (recordData != null)
            {
                EnterTime = recordData.enter_time;
                DestroyChipCount = recordData.destroy_chip_count;
            }
            else
            {
                // A fresh run stamps the current time; DestroyChipCount keeps its default.
                EnterTime = ClientTime.GetSecondsSince1970();
            }
           
            LevelGoal = new LevelGoal(Data.level_goal);
            LevelGoal.Setup();

            BirthPatternGroupTables = new BirthPatternGroupTables();
            BirthPatternGroupTables.Setup(Data.drop_table, Data.pattern_group);

            ChessBoard = new ChessBoard(Data.chess_board);
            ChessBoard.Setup();

            Cameras = new List<MatchCamera>();
            if(Data.cameras!=null && Data.cameras.Count>0)
            {
                for (int i = 0; i < Data.cameras.Count; i++)
                {
                    MatchCamera camera = new MatchCamera(Data.cameras[i], i);
                    // Each camera is set up against ChessBoard, so the board must already exist
                    // before this loop.
                    camera.Setup(ChessBoard);
                    Cameras.Add(camera);
                }
            }

            LevelProgress = new LevelProgress();
            LevelProgress.Setup();

            // The setup event is raised after every component exists and before the camera is
            // chosen.
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseLevelSetup(this);

            if (recordData != null)
            {
                // A recovered camera index is used only if this level has that camera; otherwise
                // no camera is set.
                if(Cameras.Count>recordData.camera_index)
                {
                    ChessBoard.SetCamera(recordData.camera_index);
                    SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseMoveCamera(recordData.camera_index, 0);
                }
            }
            else
            {
                if (Cameras.Count > 0)
                {
                    ChessBoard.SetCamera(0);
                }
            }
        }

        /// <summary>
        /// Starts the board first, then raises the start event.
        /// </summary>
        public void Start()
        {
            ChessBoard.Start();
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.RaiseLevelStart(this);
        }
    }
}
