/*
 * Bathtub that receives ducks. Setup counts the duck-path cells around the tub to learn how many
 * ducks it needs. CollectDuck is called by an arriving ChipDuck; it keeps the collected count in
 * Grade, animates and then destroys the duck, and once no more ducks are needed, collects the tub
 * itself after a chain of delays.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipDuckBathtub : ChipBase
    {
        /// <summary>
        /// The eight cells bordering a 2x2 block anchored at Cell.Pos, two on each side. Each one
        /// that holds a duck-path chip adds one needed duck.
        /// </summary>
        public static Position[] sSidePosOffsets = new Position[]
        {
            new Position(-1, 0), new Position(-1, 1),
            new Position(2, 0), new Position(2, 1),
            new Position(0, 2), new Position(1, 2),
            new Position(0, -1), new Position(1, -1)
        };

        private int _NeedDuckCount = 0;

        public ChipDuckBathtub(PBChip data, int grade)
            : base(data, grade)
        {
        }

        public int HasDuckCount
        {
            get { return Grade; }
            private set { Grade = value; }
        }

        public event System.Action<ICellChip, int> OnDuckReach;

        public event System.Action<int> OnAllDuckReach;

        public override bool Setup()
        {
            for (int i = 0; i < sSidePosOffsets.Length; i++)
            {
                var cell = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.GetCell(Cell.Pos + sSidePosOffsets[i], true);
                if (cell != null && cell.HasChipType(EChipType.CT_DuckPath))
                {
                    _NeedDuckCount++;
                }
            }

            return base.Setup();
        }

        public void CollectDuck(ChipDuck duck)
        {
            // Grade doubles as the collected-duck count, which is the number the display shows.
            HasDuckCount++;
            _NeedDuckCount--;

            if (OnDuckReach != null)
            {
                OnDuckReach(duck, Match3Config.DuckReachMoveFrame);
            }

            // The duck's cell stays locked and blocking until the delayed destroy runs
            // DuckReachMoveFrame frames later.
            duck.Cell.SetFlag(eCellFlag.Blocking);
            duck.Cell.Lock(duck.Cell);

            GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                duck.Cell.RemoveFlag(eCellFlag.Blocking);
                duck.Cell.UnLock(duck.Cell);

                var param = new CellDestroyParam(eCellDestroyType.Collect)
                {
                    DamageUnder = false,
                    IgnoreEnergy = true
                };
                duck.Destroy(param, null);
            }, Match3Config.DuckReachMoveFrame);

            // After the last needed duck, the tub locks its cell. OnAllDuckReach fires
            // DuckReachMoveFrame + BathtubDelayStartCollectFrame frames later, and the tub is
            // destroyed BathtubCollectFrame frames after that; for example, with settings of 20,
            // 10 and 30 the tub goes 60 frames after the duck arrives.
            if (_NeedDuckCount <= 0)
            {
                Cell.SetFlag(eCellFlag.Blocking);
                Cell.Lock(Cell);

                GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    if (OnAllDuckReach != null)
                    {
                        OnAllDuckReach(Match3Config.BathtubCollectFrame);
                    }

                    GameSingletonBase<FrameSchedule>.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                    {
                        Cell.RemoveFlag(eCellFlag.Blocking);
                        Cell.UnLock(Cell);

                        var param = new CellDestroyParam(eCellDestroyType.Collect)
                        {
                            DamageUnder = false,
                            IgnoreEnergy = true
                        };
                        Destroy(param, null);
                    }, Match3Config.BathtubCollectFrame);
                }, Match3Config.DuckReachMoveFrame + Match3Config.BathtubDelayStartCollectFrame);
            }
        }
    }
}
