/*
 * Defines the board contracts of the match-three engine. A cell (ICell) holds its chips in a
 * linked list and exposes subsets of them filtered by what each chip allows, and each chip
 * (ICellChip) keeps its own list node and reports its abilities as flags. Falling, destruction and
 * cell state pass between them as small interfaces. The delegates are event signatures for swaps,
 * drops, bonus fires and conveyor moves, mostly carrying the cells involved and int frame counts.
 * The enums fix the numeric codes for flags, walls, states, boosters and swap pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Load;
using IxneLix.Common.Resource;

namespace IxneLix.Common.Game {
    public delegate void BonusBombAffectEdgeEffect(ICell cell, ICell bombCell);

    public delegate void BonusBombFire(ICell cell, ICell[] affectCells, bool isBig);

    public delegate void BonusBombFireEffect(ICell cell, ICell[] affectCells);

    public delegate void BonusBombRocketFire(ICell cell);

    public delegate void BonusHRoketEffect(Position pos);

    public delegate void BonusHRoketFire(ICell cell);

    public delegate void BonusKiteAffectEdgeEffect(ICell cell, ICell kiteCell);

    public delegate void BonusKiteEndEffect(ICell cell, ICell targetCell);

    public delegate void BonusKiteEndEffectWithBonus(ICell cell, ICell targetCell, EBonusType bonusType);

    public delegate void BonusKiteFire(ICell cell);

    public delegate void BonusKiteFireEnd(ICell cell);

    public delegate void BonusKiteFireWithBonus(ICell cell, ICell bonusCell, eFlyKiteType flyKiteType);

    public delegate void BonusKiteFly(ICell cell, ICell targetCell, int beginFrame, int flyFrame, eFlyKiteType flyKiteType, Vector3[] vectors, bool triggerByRainbow);

    public delegate void BonusRainbowEndEffect(ICell cell, ICell[] affectCells, int animFrame);

    public delegate void BonusRainbowEndEffectWithBonus(ICell rainbowCell, ICell cell, ICell[] affectCells, int animFrame);

    public delegate void BonusRainbowFire(ICell cell, ICell[] affectCells);

    public delegate void BonusRainbowFireWithBonus(ICell rainbowCell, ICell fireCell);

    public delegate void BonusRainbowLightning(ICell cell, ICell targetCell, int animFrame);

    public delegate void BonusRainbowRainbowCombine(ICell cell0, ICell cell1);

    public delegate void BonusRainbowRainbowFire(ICell cell0, ICellChip chip0, ICell cell1, ICellChip chip1);

    public delegate void BonusRainbowRainbowFireEnd(ICell cell0, ICellChip chip0, ICell cell1, ICellChip chip1);

    /// <summary>
    /// Unlike most signatures here, this one takes concrete Cell objects, as does
    /// CellDestroyByBonus. Handlers of both therefore depend on the Cell class rather than ICell.
    /// </summary>
    public delegate void BonusRainbowRainbowShake(List<Cell> selectCells);

    public delegate void BonusRainbowTargetFire(ICell targetCell);

    public delegate void BonusRocketMissileSpawn(Position startPos, RocketMissile rocketMissile, string rocketType);

    public delegate void BonusRocketRocketFire(ICell cell1, ICell cell2);

    public delegate void BonusVRoketEffect(Position pos);

    public delegate void BonusVRoketFire(ICell cell);

    public delegate void CellChipClick(ICell cell);

    public delegate void CellChipDamage(ICell cell, ICellChip chip);

    public delegate void CellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param, bool collect);

    /// <summary>
    /// Passes every chip moving together as one array, plus beginFrame, animFrame and an
    /// IMoveProgress. ICellFallingProcess extends IMoveProgress, so a cell's FallingProcess can be
    /// passed as moveProgress.
    /// </summary>
    public delegate void CellChipDrop(ICell fromCell, ICell toCell, ICellChip[] chip, int beginFrame, int animFrame, IMoveProgress moveProgress);

    public delegate void CellChipDropEnd(ICell cell, ICellChip[] chip, int endFrame);

    public delegate void CellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param);

    public delegate void CellChipSpawn(ICell cell, ICellChip chip);

    public delegate void CellChipSpawnFromBirthPoint(ICell cell, ICellChip chip, IMoveProgress moveProgress);

    public delegate void CellChipSwap(ICell cell1, ICell cell2, bool isSuccess, int beginFrame, int animFrame, bool isSwapBlocked, bool isForceSwap);

    /// <summary>
    /// Batch form of CellConveyorBeltMove: its single fromCell, toCell and chip list become lists
    /// here, with moveChips holding a list of chip lists.
    /// </summary>
    public delegate void CellConveyorBeltBeginMove(List<ICell> fromCells, List<ICell> toCells, List<List<ICellChip>> moveChips, int beginFrame, int animFrame);

    public delegate void CellConveyorBeltEndMove(List<ICell> fromCells, List<ICell> toCells);

    public delegate void CellConveyorBeltMove(ICell fromCell, ICell toCell, List<ICellChip> moveChips, int beginFrame, int animFrame);

    public delegate void CellDestroyByBonus(Cell cell, eCellDestroyType dt);

    public delegate void CellHenhouseBirthChip(ICellChip henhouseChip, ICellChip newChip, ICellChip replaceChip, int beginFrame, int animFrame);

    public delegate void CellHenhouseUpdateGrade(ICellChip henhouseChip);

    public delegate void CellRocketAffect(ICell cell, Position rocketPos);

    public delegate void CellStateChange(ICell cell);

    public delegate void CellUseBooster(eBoosterType boosterType, ICell cell1, ICell cell2, bool isSuccess);
    /// <summary>
    /// None is -1, so default(EABTestGroup) is Original (0), not None. A and B follow as 1 and 2.
    /// </summary>
    public enum EABTestGroup
    {
        None = -1,
        Original = 0,
        A,
        B,
    }
    public delegate void FoxHit(ICellChip fox, ICell fromCell, ICell hitCell, ICellChip hitChip, bool move, int animFrame);

    /// <summary>
    /// Chips stacked in one cell sit in a linked list reached through FirstChipNode. Each ICellChip
    /// stores its own LinkedListNode, so a chip can be unlinked through its node without a search.
    /// The Has* properties and chip arrays give the subsets by ability: swap, match or destroy.
    /// </summary>
    public interface ICell {
        ICellContainer Container { get; }

        Position Pos { get; }

        BirthPoint BirthPoint { get; }

        Portal Portal { get; }

        Collector Collector { get; }

        eCellState State { get; }

        eCellState PreState { get; }

        bool IsEnableFalling { get; }

        bool LockFalling { get; }

        bool LockSwap { get; }

        bool IsTriggeringBonus { get; }

        bool IsPreparedFalling { get; }

        bool IsPreparedMatch { get; }

        bool HasFallingChips { get; }

        bool HasDefaultLayerChips { get; }

        bool IsUnReachable { get; }

        bool IsUnReachableByBlock { get; }

        bool IsStable { get; }

        bool IsBirthPoint { get; }

        bool IsDisableInput { get; set; }

        ICellChip[] Chips { get; }

        LinkedListNode<ICellChip> FirstChipNode { get; }

        ICellFallingProcess FallingProcess { get; }

        ICellStateAction CurrentStateAction { get; }

        bool HasSwapChips { get; }

        ICellChip[] CouldSwapChips { get; }

        ICellChip[] SwapChips { get; }

        ICellChip FirstSwapChip { get; }

        bool HasMatchChips { get; }

        LinkedListNode<ICellChip> FirstMatchChipNode { get; }

        bool HasDestroyableChips { get; }

        ICellChip FirstDestroyableChip { get; }

        LinkedListNode<ICellChip> FirstDestroyableChipNode { get; }

        ICellChip[] DestroyableChips { get; }

        bool HasDestroyByMatchChips { get; }

        ICellChip[] DestroyByMatchChips { get; }

        bool HasDestroyByBonusSpreadChips { get; }

        ICellChip[] DestroyByBonusSpreadChips { get; }

        bool HasDestroyByBonusChips { get; }

        ICellChip[] DestroyByBonusChips { get; }

        List<ICell> PreCells { get; }

        List<ICell> PreDiagonalCells { get; }

        ICell NextStraightPortalCell { get; }

        ICell NextStraightCell { get; }

        ICell PreStraightPortalCell { get; }

        ICell PreStraightCell { get; }

        ICell NextLeftCell { get; }

        ICell NextRightCell { get; }

        ESide Gravity { get; }

        /// <summary>
        /// wallMask takes eWallMask bits, for example Hor (0x0A) for both side walls.
        /// OnWallDestroyed takes an eWallSide index instead, and the two numberings differ: Left is
        /// mask 8 but side 3.
        /// </summary>
        void DestoryWalls(int wallMask, ICellDestroyParam param);

        int Destroy(ICellDestroyParam param, bool ignoreDestroyProtect = false);

        /// <summary>
        /// HasFlag takes an eCellFlag while SetFlag and RemoveFlag take int, so callers cast. For
        /// example, (int)(eCellFlag.BlockSwap | eCellFlag.BlockMove) is 0x60.
        /// </summary>
        bool HasFlag(eCellFlag flag);

        void SetFlag(int flag);

        void RemoveFlag(int flag);

        void SetFlag(eCellFlag flag);

        void RemoveFlag(eCellFlag flag);

        ICellChip SpawnChip(PBChip data, int grade = 0);

        void AddOccupiedChip(ICellChip chip);

        void RemoveOccupiedChip(ICellChip chip);

        void AddChip(ICellChip chip, ICellFallingParam param = null);

        void RemoveChip(ICellChip chip, ICellDestroyParam param = null);

        bool HasChipId(uint chipId);

        bool HasChipType(EChipType chipType);

        ICellChip GetChipByType(EChipType chipType);

        ICellChip GetChipByLayer(uint layer);

        EBonusType GetChipBonusType();

        EColor GetColor();

        void EnterState(eCellState state, ICellStateParam param = null);

        ICellStateAction GetState(eCellState state);

        int OnCellChipDestoryed(ICellDestroyParam param, ICellChip chip);

        void OnWallDestroyed(ICellChip chip, int side);

        bool HasEmptyBlock();

        /// <summary>
        /// Lock and UnLock both take the source cell, so an UnLock call should name the same cell
        /// its Lock did.
        /// </summary>
        void Lock(ICell srcCell);

        void UnLock(ICell srcCell);

        /// <summary>
        /// Each AddBlock*Chip has a RemoveBlock*Chip twin that takes the same blocking chip; keep
        /// the calls paired per chip.
        /// </summary>
        void AddBlockMatchChip(ICellChip blockChip);

        void AddBlockSwapChip(ICellChip blockChip);

        void AddBlockMoveChip(ICellChip blockChip);

        void AddBlockRainbowSelectChip(ICellChip blockChip);

        void AddBlockDestroyChip(ICellChip blockChip);

        void RemoveBlockMatchChip(ICellChip blockChip);

        void RemoveBlockSwapChip(ICellChip blockChip);

        void RemoveBlockMoveChip(ICellChip blockChip);

        void RemoveBlockRainbowSelectChip(ICellChip blockChip);

        void RemoveBlockDestroyChip(ICellChip blockChip);
    }

    /// <summary>
    /// A chip is its own entry in a cell's chip list through Node, inherited from ILinkedListNode.
    /// Cell and LastCell are settable, and OnAddToCell and OnRemoveFromCell are the notifications
    /// for entering and leaving a cell.
    /// </summary>
    public interface ICellChip : ILinkedListNode<ICellChip> {
        uint ChipId { get; }

        EChipType ChipType { get; }

        EColor Color { get; }

        PBChip Data { get; }

        ICell Cell { get; set; }

        ICell LastCell { get; set; }

        ICell[] AdditionalCells { get; set; }

        uint BirthPatternId { get; }

        PBGroupInfo GroupInfo { get; }

        // 能否交换
        bool CouldInteractive { get; }

        // 能否作为交换块
        bool CouldBlockSwap { get; }

        // 消除后是否下落
        bool NeedAutoFilling { get; }

        // 能否移动(下落|dump)
        bool CouldBlockMove { get; }

        // 能否穿透下层障碍物
        bool CouldBlockDamageUnder { get; }

        // 能否阻挡对角线障碍物的穿透
        bool CouldBlockDamageThrough { get; }

        // 能否下落
        bool CouldFalling { get; }

        // 能否匹配
        bool CouldMatch { get; }

        // 能否阻挡匹配的障碍物
        bool CouldBlockMatch { get; }

        // 能否被匹配消除
        bool CouldDestroyByMatch { get; }

        // 能否被连消消除
        bool CouldDestroyByBonusSpread { get; }

        // 能否被Booster消除
        bool CouldDestroyByBonus { get; }

        // 能否被锤子消除
        bool CouldDestroyByHammer { get; }

        // 能否被Reshuffle
        bool CouldReshulffle { get; }

        // 能否阻挡彩虹消除选择
        bool CouldBlockRainbowSelect { get; }

        // 是否是能量块
        bool IsEnergy { get; }

        //层数
        int Grade { get; }

        //是否多层
        bool MultiGrade { get; }

        //是否已摧毁
        bool Destroyed { get; }

        // 初始化
        bool Setup();

        /// <summary>
        /// Mirrors ICell.Destroy: it returns an int and takes the same ICellDestroyParam. fromCell
        /// is optional and defaults to null.
        /// </summary>
        int Destroy(ICellDestroyParam param, ICell fromCell = null);

        // 当前所在Cell状态变化监听
        void OnCellStateChange(eCellState state);

        // 添加到Cell时调用
        void OnAddToCell(ICell cell);

        // 从Cell中移除时调用
        void OnRemoveFromCell(ICell cell);

        // 结算时调用
        void OnSettlement();
    }

    /// <summary>
    /// Obstacle chips add OnHandle to the IsStable check inherited from ICheckStable, so one object
    /// both acts and reports its stability.
    /// </summary>
    public interface ICellChipObstacles : ICheckStable {
        // 处理
        bool OnHandle();
    }

    /// <summary>
    /// Holds the board's cells and its bounds MinPos and MaxPos. inActiveRect defaults to true, so
    /// a plain GetCell(pos) call uses the active-rectangle mode. RuntimePos turns a stored
    /// PBCellPos into a Position.
    /// </summary>
    public interface ICellContainer {
        Cell[] Cells { get; }

        Position MinPos { get; }

        Position MaxPos { get; }

        Cell GetCell(Position pos, bool inActiveRect = true);

        Position RuntimePos(PBCellPos pos);
    }

    /// <summary>
    /// One destroy parameter is accepted by ICell.Destroy, ICell.RemoveChip, ICellChip.Destroy and
    /// the CellChipDestroy and CellChipMinusGrade events. It carries the cause (DestroyType,
    /// BonusCell) and options such as DamageUnder and IgnoreEnergy.
    /// </summary>
    public interface ICellDestroyParam {
        int ProtectFrame { get; }

        eCellDestroyType DestroyType { get; }

        ICell BonusCell { get; }

        int DestroyEndLayer { get; }

        bool Collect { get; }

        int Order { get; }

        bool DamageUnder { get; }

        bool IgnoreEnergy { get; }
    }

    public interface ICellFallingParam {
        Position StartPos { get; }

        int Acceleration { get; }
    }

    /// <summary>
    /// PreFalling and NextFalling link falling processes into a doubly linked chain, and
    /// FallingFrom takes another process plus a diagonal flag. When relinking, keep both directions
    /// consistent.
    /// </summary>
    public interface ICellFallingProcess : IMoveProgress {
        bool HasChips { get; }

        ICellChip[] Chips { get; }

        ICellFallingParam Param { get; set; }

        int Speed { get; set; }
        int LastSpeed { get; set; }
        int LastAcceleration { get; set; }

        ICellFallingProcess PreFalling { get; set; }

        ICellFallingProcess NextFalling { get; set; }

        int FallingDist { get; set; }

        int FallingOverDist { get; set; }

        void Add(ICellChip chip);

        void Remove(ICellChip chip);

        void FallingFrom(ICellFallingProcess falling, bool diagonal);

        void ResetFallingState();
    }

    /// <summary>
    /// OnEnter takes the same ICellStateParam type that ICell.EnterState accepts, and OwnerCell
    /// ties each action to one cell.
    /// </summary>
    public interface ICellStateAction {
        eCellState State { get; }

        ICell OwnerCell { get; }

        ICellStateParam Param { get; }

        void OnEnter(ICellStateParam param);

        void OnExit();
    }

    public interface ICheckStable {
        bool IsStable();
    }

    public interface IFrameActionIndex {
        void Remove();
    }

    public interface IGameListener {
        void Setup();

        void OnStart();

        void OnPause();

        void OnResume();
    }

    /// <summary>
    /// Lets an item store its own LinkedListNode, so it can be removed from a LinkedList&lt;T&gt;
    /// in constant time with LinkedList.Remove(node).
    /// </summary>
    public interface ILinkedListNode<T> {
        LinkedListNode<T> Node { get; set; }
    }

    public interface IMoveProgress {
        float CompletedPercent { get; set; }

        bool IsCompleted { get; set; }
    }

    public interface ISingletonDestroyOnLoad {
        void ClearBinder();

        void OnDestroy();
    }

    public interface IState<T> where T : struct {
        T StateType { get; }

        bool CanEnter();

        void Enter();

        void Exit();

        void Update();
    }

    public delegate void LevelEvent(Level level);

    public delegate void LevelGoalCollect(ICellChip chip, uint chipId, uint num);

    public delegate void RainbowLightningWithBonus(ICell rainbowCell, ICell fireCell, ICell targetCell, int animFrame, EBonusType bonusType);

    public delegate void ReshuffleEvent(List<ReshuffleChips> reshuffleChips, int setupFrame, int animFrame);

    public delegate void StateEvent();

    /// <summary>
    /// Count is 9, the number of entries before it, so it can size an array indexed by formation.
    /// Add new formations before Count to keep that true.
    /// </summary>
    public enum eBonusFormationType {
        Match3,
        Match5WithExtra2,
        Match5,
        Match5LWithExtra1,
        Match5L,
        Match5T,
        Match4,
        Match4SquareWithExtra1,
        Match4Square,
        Count
    }

    public enum eBonusTriggerType {
        None,
        Swap,
        Kite,
        Bomb,
        HRocket,
        VRocket,
        Rainbow,
        KiteFly,
        KiteFlyTake
    }

    /// <summary>
    /// Numbering starts at 5: Front_Combo 5 through Corss 10. InstantRocket then jumps to 12,
    /// followed by InstantBomb 13 and InstantRainbow 14. 11 has no member, and
    /// default(eBoosterType), which is 0, is not a named value.
    /// </summary>
    public enum eBoosterType {
        Front_Combo = 5,
        Front_Rainbow,
        Front_Add3Steps,
        Hammer,
        Exchange,
        Corss,
        InstantRocket = 12,
        InstantBomb,
        InstantRainbow
    }

    public enum eCellDestroyType {
        Matching,
        MatchingCascade,
        DestroyByKite,
        DestroyByKiteFly,
        DestroyByBomb,
        DestroyByHRocket,
        DestroyByVRocket,
        DestroyByRainbow,
        DestroyByRainbowBonus,
        DestroyByRainbowRainbow,
        DestroyByBonusSpread,
        SpawnBonus,
        DevoteToSpawnBonus,
        CombineToBonus,
        TriggerBonus,
        Settlement,
        Slient,
        Collect,
        DestroyByHammer,
        DestroyByFrontBooster,
        DestroyByObstacle,
        Other,
        NA
    }

    /// <summary>
    /// These are bit values used through int, without a [Flags] attribute, so ToString on a
    /// combination prints a number. MarkAsEndOfChain (0x10) is a different bit from RightWall
    /// (0x10000).
    /// </summary>
    public enum eCellFlag {
        UnReachableByGravity = 1, // 无法重力掉落
        UnReachable = 0x04, // 无法被掉落块填满，需要从邻居Portal掉落 (不可通过)
        UnReachableDirectly = 0x08, // 无法被上方掉落，只能吸取邻居Portal掉落 (不可通过)
        MarkAsEndOfChain = 0x10, //标记为龙链结束位置
        BlockSwap = 0x20, // 禁止掉落块交换与在对象上方掉落
        BlockMove = 0x40, // 禁止对象移动
        BlockMatch = 0x80, // 阻挡掉落块匹配
        DestroyProtect = 0x200, // 保护对象不被消除 
        /// <summary>
        /// Set on cells taking part in a swap or booster until they are cleared; the callers pass
        /// it as 512, the DestroyProtect bit, so such a cell is also protected meanwhile.
        /// </summary>
        UpdateSortingLayer = 0x200,
        NoReshuffe = 0x400, //当重排时跳过该块
        NoMatch = 0x800, //无法被产生匹配
        NoBoosters = 0x1000, //无法使用booster
        Area = 0x2000, //区域内
        /// <summary>
        /// UpWall through LeftWall are four consecutive bits in eWallSide order, so a side's flag
        /// is 0x8000 &lt;&lt; (int)side. For example, Down (2) gives 0x20000, which is DownWall.
        /// </summary>
        UpWall = 0x8000, //上墙
        RightWall = 0x0010000, //右墙
        DownWall = 0x0020000, //下墙
        LeftWall = 0x0040000, //左墙
        KiteFlyTarget = 0x0100000, //风筝鸟选择的目标位置
        BlockRainbowSelect = 0x0200000, //阻挡彩虹消除选择
        HaveInitFixedChip = 0x400000,  //有过定格
        BlockDestroy=0x0800000 //阻挡被连消和鸟消除
    }

    public enum eCellLockType {
        Swap,

        Matching,

        Bonus
    }

    /// <summary>
    /// None is -1 and lies outside 0 to COUNT-1. COUNT is 10 (Wait 0 through DestroyProtect 9), so
    /// it can size an array indexed by state, which None cannot index.
    /// </summary>
    public enum eCellState {
        /// <summary>
        /// Never entered by a cell on this board; Fox compares against it.
        /// </summary>
        Unknown = -2,
        None = -1,
        Wait = 0,
        Pause,
        InFilling,
        InFillEnd,
        Filled,
        Swap,
        Lock,
        FixedLock,
        SpawnBonus,
        DestroyProtect,

        COUNT
    }

    public enum eFlyKiteType {
        Kite = 0,       // 风筝鸟 飞向可匹配的最高块
        KiteKiteNo1,    // 风筝鸟 飞向可匹配的最高块(左上优先)
        KiteKiteNo2,    // 风筝鸟 飞向可匹配的最高块(右上优先)
        KiteKiteNo3,    // 风筝鸟 飞向可匹配的最高块(左下优先)
        KiteHRocket,    // 风筝鸟 飞向 横火箭
        KiteVRocket,    // 风筝鸟 飞向 竖火箭
        KiteBomb        // 风筝鸟 飞向 炸弹
    }

    /// <summary>
    /// Values run from BirthPoint 0 to Replay 5, with COUNT 6 for sizing per-priority collections.
    /// </summary>
    public enum eFrameActionPriority {
        BirthPoint = 0,

        CellBeginFrame,

        CellTickFrame,

        CellEndFrame,

        Other,

        Replay,

        COUNT
    }

    /// <summary>
    /// Each entry names a swap as an ordered pair. Bomb, HRocket, VRocket and Kite have both
    /// X_Normal and Normal_X, but Rainbow has only Rainbow_Normal. A pair of two specials is listed
    /// once, in the order Rainbow, Bomb, HRocket, VRocket, Kite, so to map an arbitrary swap, first
    /// put its two pieces in that order.
    /// </summary>
    public enum eSwapType {
        Rainbow_Rainbow,
        Rainbow_Bomb,
        Rainbow_HRocket,
        Rainbow_VRocket,
        Rainbow_Kite,
        Rainbow_Normal,
        Bomb_Bomb,
        Bomb_HRocket,
        Bomb_VRocket,
        Bomb_Kite,
        Bomb_Normal,
        Normal_Bomb,
        HRocket_HRocket,
        HRocket_VRocket,
        HRocket_Kite,
        HRocket_Normal,
        Normal_HRocket,
        VRocket_VRocket,
        VRocket_Kite,
        VRocket_Normal,
        Normal_VRocket,
        Kite_Kite,
        Kite_Normal,
        Normal_Kite,
        Normal_Normal,
        Bonus_DoubleClick
    }

    /// <summary>
    /// Each side's bit is 1 &lt;&lt; its eWallSide index: Up 0 gives Top 1 and Down 2 gives Bottom
    /// 4. Hor is Right|Left = 0x0A, Vel is Top|Bottom = 0x05, and All = 0x0F.
    /// </summary>
    public enum eWallMask {
        Top = 0x01,
        Right = 0x02,
        Bottom = 0x04,
        Left = 0x08,
        Hor = Right | Left,
        Vel = Top | Bottom,
        All = Hor | Vel
    }

    public enum eWallSide {
        Up = 0,
        Right,
        Down,
        Left
    }
}

namespace IxneLix.Common.Game.Display {

    public interface IMovePos {
        Vector3 Pos { get; }
    }

    public enum eChipLayer {
        Normal = 0,
        Swap0,
        Swap1,
        FlyKite
    }

    /// <summary>
    /// None is 0 and the default. The four straight directions take 1 to 4, and the eight compound
    /// directions take 5 to 12.
    /// </summary>
    public enum eDropEndDriection {
        None = 0,
        Down,
        Right,
        Up,
        Left,
        DownLeft,
        DownRight,
        RightDown,
        RightUp,
        UpLeft,
        UpRight,
        LeftDown,
        LeftUp
    }
}
