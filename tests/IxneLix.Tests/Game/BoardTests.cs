/*
 * Each test builds a small board with MakeLevel, starts it and runs to the first wait, then swaps
 * or taps through Swap and checks the result: chips compared by identity with Assert.Same to
 * follow where they moved, goal counts, steps left and bonus types. The classes share the xUnit
 * collection "Engine", so their tests do not run in parallel with each other, as the fixture's
 * static state and single level controller need. Positions given to Swap and Chip are board
 * coordinates, with y counting up from the bottom row.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using Xunit;
using Position = IxneLix.Common.Game.Position;
using static IxneLix.Tests.Game.BoardFixture;

namespace IxneLix.Tests.Game
{
    // Boards are written top row first: a-f are colours 1-6, H/V/B/R/K bonuses, X a block.
    [Collection("Engine")]
    public class SwapTests
    {
        /// <summary>
        /// Swapping (2,1) and (3,1) turns row y 1 from "aaba" into "aaab": three reds clear, the
        /// goal goes from 10 to 7 and one step is used; the 'e' at (2,2) falls into the cleared
        /// (2,1) and the top row is refilled.
        /// </summary>
        [Fact]
        public void LineOfThreeClearsThenChipsFallAndNewOnesAreBorn()
        {
            Start(MakeLevel(new[]
            {
                "bcde",
                "cdeb",
                "aaba",
                "debc",
            }, 10, Red, 10, new[] { Purple, Orange }));
            RunUntilWait();
            var above = Chip(2, 2);
            Swap(2, 1, 3, 1);
            Assert.True(FSMManager.Inst.IsWaitState());
            Assert.Equal(7u, LevelController.Inst.Level.LevelGoal.GetNeedNum(Red));
            Assert.Equal(9u, LevelController.Inst.Level.LevelGoal.LeftSteps);
            Assert.Same(above, Chip(2, 1));
            for (int x = 0; x < 4; x++)
            {
                Assert.NotNull(Chip(x, 3));
            }
        }

        /// <summary>
        /// Swapping the 'a' at (0,0) with the 'c' at (0,1) gives column 0 'c', 'a', 'a' from the
        /// bottom and no row of three, so both chips return and no step is spent.
        /// </summary>
        [Fact]
        public void SwapThatMatchesNothingIsRefusedAndSwappedBack()
        {
            Start(MakeLevel(new[]
            {
                "abcd",
                "cdbb",
                "abca",
            }, 10, Red, 3, new[] { Purple, Orange }));
            RunUntilWait();
            var red = Chip(0, 0);
            var blue = Chip(0, 1);
            Swap(0, 0, 0, 1);
            Assert.Same(red, Chip(0, 0));
            Assert.Same(blue, Chip(0, 1));
            Assert.Equal(10u, LevelController.Inst.Level.LevelGoal.LeftSteps);
        }

        /// <summary>
        /// Swapping (1,1) and (1,2) makes row y 1 "aaa"; the wall under (0,2) holds that 'd' in
        /// place while the 'd' at (2,2) drops to (2,1).
        /// </summary>
        [Fact]
        public void WallKeepsTheChipAboveItFromFalling()
        {
            Start(MakeLevel(new[]
            {
                "dad",
                "aba",
                "ecf",
            }, 10, Red, 10, new[] { Purple, Orange }, 1, new[] { new Position(0, 2) }));
            RunUntilWait();
            var walled = Chip(0, 2);
            var free = Chip(2, 2);
            // Stepped by hand: this small board runs out of moves afterwards and is reshuffled.
            Board.SetSelectedPos(new Position(1, 1));
            Board.SetSelectedPos(new Position(1, 2));
            Run(42);
            Assert.Same(walled, Chip(0, 2));
            Assert.Same(free, Chip(2, 1));
        }
    }

    [Collection("Engine")]
    public class BonusTests
    {
        /// <summary>
        /// After the swap row y 1 reads "aaaaa", five reds, and the rainbow is looked for at the
        /// swapped cell (2,1).
        /// </summary>
        [Fact]
        public void FourInALineMakesARocketAndFiveMakeARainbow()
        {
            Start(MakeLevel(new[]
            {
                "cdaef",
                "aabaa",
                "cdedc",
            }, 10, Red, 20, new[] { Purple, Orange }));
            RunUntilWait();
            Swap(2, 2, 2, 1);
            Assert.Equal(EBonusType.Bonus_Rainbow, Board.GetCell(2, 1, false).GetChipBonusType());

            // Start clears the first board; here the swap gives "aaaa", and either rocket
            // direction is accepted.
            Start(MakeLevel(new[]
            {
                "cdae",
                "aaba",
                "cded",
            }, 10, Red, 20, new[] { Purple, Orange }));
            RunUntilWait();
            Swap(2, 2, 2, 1);
            var bonus = Board.GetCell(2, 1, false).GetChipBonusType();
            Assert.True(bonus == EBonusType.Bonus_HRocket || bonus == EBonusType.Bonus_VRocket, bonus.ToString());
        }

        [Fact]
        public void TappedRocketClearsItsRowAndBombItsSquare()
        {
            Start(MakeLevel(new[]
            {
                "cdec",
                "aHab",
                "ecdc",
            }, 10, Red, 20, new[] { Purple, Orange }));
            RunUntilWait();
            // The same cell picked twice taps the rocket: row y 1 holds two reds, so the goal goes
            // from 20 to 18.
            Swap(1, 1, 1, 1);
            Assert.Equal(18u, LevelController.Inst.Level.LevelGoal.GetNeedNum(Red));

            Start(MakeLevel(new[]
            {
                "acec",
                "dBab",
                "acda",
            }, 10, Red, 20, new[] { Purple, Orange }));
            RunUntilWait();
            // The reds at (0,2), (2,1) and (0,0) lie in the square around the bomb at (1,1) and
            // the one at (3,0) does not: 20 less 3 is 17.
            Swap(1, 1, 1, 1);
            Assert.Equal(17u, LevelController.Inst.Level.LevelGoal.GetNeedNum(Red));
        }

        // Goals: one row rocket and two bonuses of any kind. The second rocket tapped counts for the bonus goal.
        [Fact]
        public void RocketPastItsOwnGoalCountsForTheBonusGoal()
        {
            var level = MakeLevel(new[]
            {
                "cdec",
                "aHab",
                "cdea",
                "bHcd",
            }, 10, HRocket, 1, new[] { Purple, Orange });
            // The bonus goal is added beside the single HRocket goal MakeLevel creates.
            level.level_goal.collections.Add(new PBCollection { chip_id = Match3Config.GoalBonusChipId, number = 2 });
            Start(level);
            RunUntilWait();
            Swap(1, 2, 1, 2);
            Swap(1, 0, 1, 0);
            Assert.Equal(0u, LevelController.Inst.Level.LevelGoal.GetNeedNum(HRocket));
            Assert.Equal(1u, LevelController.Inst.Level.LevelGoal.GetNeedNum(Match3Config.GoalBonusChipId));
        }
    }

    [Collection("Engine")]
    public class ObstacleTests
    {
        [Fact]
        public void BlockNextToAMatchLosesAGrade()
        {
            Start(MakeLevel(new[]
            {
                "cdec",
                "aabX",
                "dcad",
            }, 10, Red, 20, new[] { Purple, Orange }));
            RunUntilWait();
            var block = Chip(3, 1);
            Assert.Equal(1, block.Grade);
            // The swap gives row y 1 "aaaX": the reds at x 0-2 clear beside the block at (3,1),
            // which keeps its object and drops from grade 1 to 0.
            Swap(2, 1, 2, 0);
            Assert.Equal(0, block.Grade);
            Assert.False(block.Destroyed);
        }

        // A conveyor belt (chip 122) on (0..3,0), made with the board before the game machine starts: after a
        // swap's match on the top row, the belt carries each of its chips one cell along, the last to the first.
        [Fact]
        public void ConveyorBeltCarriesItsChipsAfterASwap()
        {
            var level = MakeLevel(new[]
            {
                "aabacc",
                "dbebdd",
                "bcdcdc",
            }, 10, Red, 10, new[] { Purple, Orange });
            foreach (var cell in level.chess_board.cells)
            {
                if (cell.pos.y == 0 && cell.pos.x < 4)
                {
                    // The belt layer goes over each cell's colour chip; index equals x, so the
                    // belt runs left to right and its last cell is (3,0).
                    cell.cell_layer.Add(new PBCellLayer { chip_id = 122, group_info = new PBGroupInfo { group = 1, index = cell.pos.x, count = 4 } });
                }
            }
            Start(level);
            RunUntilWait();
            var first = Chip(0, 0);
            var last = Chip(3, 0);
            // The top row becomes "aaabcc"; after the clear the belt moves the 'b' at (0,0) to
            // (1,0) and the 'c' at (3,0) round to (0,0).
            Swap(2, 2, 3, 2);
            Assert.Same(first, Chip(1, 0));
            Assert.Same(last, Chip(0, 0));
        }

        // The block is listed in two patterns of the level's block group, with max drops 3 and then 1: the level
        // sets up, and the refill after the first match, which the block's weight would fill with blocks, drops one.
        [Fact]
        public void BlockInTwoBlockPatternsDropsUpToTheLaterMaxDrop()
        {
            var level = MakeLevel(new[]
            {
                "bcde",
                "cdeb",
                "aaba",
                "debc",
            }, 10, Red, 10, new[] { Purple, Orange });
            var group = new PBBirthPatternGroup { birth_type = EChipType.CT_Block };
            foreach (var maxDrop in new[] { 3, 1 })
            {
                var pattern = new PBBirthPattern { pattern_type = EChipType.CT_Block, max_drop = maxDrop };
                pattern.chips.Add(new PBChipInfo { chip_id = BlockId, weight = 100 });
                group.birth_pattern.Add(pattern);
            }
            level.pattern_group.Add(group);
            Start(level);
            RunUntilWait();
            // The same swap as the first SwapTests test clears three reds; the step count shows
            // the turn was played, and one block is on the board after it.
            Swap(2, 1, 3, 1);
            Assert.Equal(9u, LevelController.Inst.Level.LevelGoal.LeftSteps);
            Assert.Equal(1, Board.GetChipCount(BlockId));
        }
    }

    [Collection("Engine")]
    public class TurnFlowTests
    {
        [Fact]
        public void NoMoveLeftReshufflesTheBoard()
        {
            Start(MakeLevel(new[]
            {
                "abcd",
                "cdab",
                "abcd",
            }, 10, Red, 3, new[] { Purple, Orange }));
            RunUntilWait();
            // After the first wait a swap match exists and all 10 steps are left, so the board was
            // rearranged without spending a step.
            Assert.True(Board.CheckHasSwapMatch());
            Assert.Equal(10u, LevelController.Inst.Level.LevelGoal.LeftSteps);
        }

        // A level with a single spare seed plays on that seed.
        [Fact]
        public void SingleSpareSeedIsUsed()
        {
            var level = MakeLevel(new[]
            {
                "abcd",
                "cdab",
                "abca",
            }, 10, Red, 3, new[] { Purple, Orange });
            // Replacing seed_info drops MakeLevel's fixed seed 7; one spare seed, 4242, is listed,
            // and the seed is read right after Start with no frame stepped.
            level.seed_info = new PBSeedInfo { seed_num = 1 };
            level.seed_info.alternative_seed.Add(new PBSeed { seed = 4242 });
            Start(level);
            Assert.Equal(4242u, LevelController.Inst.Random.Seed);
        }
    }
}
