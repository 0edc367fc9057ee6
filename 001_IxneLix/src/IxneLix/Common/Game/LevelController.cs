/*
 * Per-level singleton that wires together the seeded random, replay log, Level, swap tips and kite
 * target rules, then starts the level. Setup takes the level setting from recover data when it
 * exists, otherwise from profile data. It builds the random before the replay log, because the log
 * takes its seed. If recover logs or a replay log exist, they are replayed while GeneralInput is
 * marked as replaying. OnStart starts the Level built in Setup.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Match3;
using IxneLix.UI;
using IxneLix.UI.Main;
using System;

namespace IxneLix.Common.Game
{
    public class LevelController:GameSingletonBase<LevelController>
    {
        private Level _level;
        private SwapTips _swapTips;
        private KiteTargets _kiteTargets;
        public LevelRandom Random { get; private set; }
        public ReplayLog ReplayLog { get; private set; }


        public Level Level
        {
            get { return _level; }
        }
        public SwapTips SwapTips
        {
            get { return _swapTips; }
        }
        public KiteTargets KiteTargets
        {
            get { return _kiteTargets; }
        }

        public override void Setup()
        {
            PBLevelSetting data = SingletonBase<GlobalProfileData>.GetInstance().GetData();
            if (SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData() != null)
            {
                data = SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData().level_setting;
            }
            // The random is built from the setting's seed_info and then set up with the level id;
            // its Seed is what ReplayLog records.
            Random = new LevelRandom(data.seed_info);
            Random.Setup(data.level_id);

            ReplayLog = new ReplayLog(data, Random.Seed);
            ReplayLog.Setup();

            _level = new Level(data);
            _level.Setup();

            _swapTips = new SwapTips(AppFacade.Instance.gameConfigManager.GetXmlByName<PBSwapTips>("swap_tips"), data.level_id);
            _kiteTargets = new KiteTargets(AppFacade.Instance.gameConfigManager.GetXmlByName<PBKiteTargetConfigsRules>("kite_targets"));

            if (SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData() != null)
            {
                GeneralInput.Inst.IsReplaying = true;
                // When resuming, input stops being marked as replaying as soon as the recorded
                // logs finish.
                ReplayLog.Replay(SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData().logs,
                    () =>
                    {
                        GeneralInput.Inst.IsReplaying = false;
                    });
            }
            else if (SingletonBase<GlobalProfileData>.GetInstance().GetReplayLogData() != null)
            {
                GeneralInput.Inst.IsReplaying = true;
                // When watching a replay, the flag is cleared on the next wait-state entry after
                // the logs finish, and a tip message is shown. The handler then unsubscribes
                // itself so it runs once. onWait is declared as null first so the lambda can refer
                // to itself.
                ReplayLog.Replay(SingletonBase<GlobalProfileData>.GetInstance().GetReplayLogData().logs, 
                    () =>
                    {
                        StateEvent onWait = null;
                        onWait = () =>
                        {
                            GeneralInput.Inst.IsReplaying = false;
                            UICommonTip.ShowError("回放结束");
                            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter-= onWait;
                        };
                        SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter += onWait;
                    });
            }

        }

        public override void OnStart()
        {
            _level.Start();
        }
    }
}
