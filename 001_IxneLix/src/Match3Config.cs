/*
 * Holds the board's tuning values as public static fields: frame counts and speeds for falling,
 * swapping, bonuses and obstacles, effect and prefab names, score and gold tables, and lookups
 * from ids or directions to effect names. Nothing here runs logic; other code reads these values.
 * None are readonly or const, so any code can change them at runtime and every later reader sees
 * the change. Collections are single shared instances, so editing an entry affects every user of
 * that table.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using System.Collections.Generic;
using UnityEngine;

public static class Match3Config
{
    /// <summary>
    /// Falling speeds and acceleration are integers; with these values the gap from the starting
    /// speed to the cap is 600 - 110 = 490, a little under 29 steps of 17.
    /// </summary>
    public static int ChipSpawnDeltaFrame = 1;
    public static int ChipFallingSpeed = 110;
    public static int ChipFallingAccelerationPerFrame = 17;
    public static int ChipFallingMaxSpeed = 600;
    public static int ChipFallingSpeedDistFactor = 1;
    public static int FallingStraightLen = 2000;
    public static int FallingDiagonalLen = 2700;
    public static int CellStateFilledToWaitLockFrame = 5;

    /// <summary>
    /// The protect frames differ by cause: 14 after a plain destroy, 5 after a bomb or rocket-bomb,
    /// 20 after a kite bonus, and 30 for walls.
    /// </summary>
    public static int CellDestroyProtectFrame = 14;
    public static int CellSpawnBonusTime = 15;
    public static int CellSpawnBonusDelayTime = 10;
    public static int CellSpawnBonusEffectTime = 6;
    public static int CellDestroyByBombProtectFrame = 5;
    public static int WallDestroyProtectFrame = 30;
    public static int CellDestroyByRocketBombProtectFrame = 5;
    public static int CellDestroyByKiteBonusProtectFrame = 20;

    public static int BombBombAnimFrame = 30;
    public static int BombAnimFrame = 15;
    public static int BombExplosionSpreadSpeed = 300;   //warn:小 meta 单位/帧
    public static int BombWaveDelayFrame = 5;
    public static int BombWaveFrame = 12;
    public static int BombWaveSpringbackFrame = 5;
    public static int BombBombSecondExplodeDelayFrame = 20;
    /// <summary>
    /// An array of two edge delays, 14 and 15, instead of a single value; reading any index past 1
    /// would throw.
    /// </summary>
    public static int[] BombWaveEdgeDelayFrames = {14, 15};

    public static int RocketHitIntervalFrame = 1;
    public static int RocketFireEffectDelayFrame = 20;
    public static int RocketExplodeDelayFrame = 13;
    public static int RocketEffectExplodeDelayFrame = 1;

    public static int GenerateBonusProtectFrame = 60;

    public static int RainbowRainbowRotateSpreadSpeed = 600;     //warn:小 meta 单位/帧
    public static int RainbowRainbowDelaySpreadFrame = 3;
    public static int RainbowRainbowLockFrame = 60;
    public static int RainbowLightningStartDelayFrame = 27;
    public static int RainbowLightningIntervalFrame = 2;
    public static int RainbowLightningSpeed = 5000;  //闪电线的发散速度    warn:小 meta 单位/帧
    public static int RainbowLightningMinNeedFrame = 7;
    public static int RainbowWaitAfterLightningFrame = 3;
    public static int RainbowDestroyColorChipFrame = 30;        //消除相同颜色
    public static int RainbowFireBonusDeltaFrame = 10;

    public static int KiteThreeSepatateFrame = 15;
    public static int KiteFlySpeed = 150;        //warn:小 meta 单位/帧
    public static int KiteFlyMinNeedFrame = 50;
    public static int KiteFireEffectFrame = 10;
    public static int KiteFlyDelayFrame = 0;
    public static int KiteLaunchFrame = 25;
    public static int KiteLandFrame = 20;
    public static int KiteFlyEndTriggerDelayFrame = 10;
    public static int KiteDashFrame = 6;
    /// <summary>
    /// A float scale factor of 0.7, unlike the integer frame counts around it.
    /// </summary>
    public static float KiteDashToScale = 0.7f;
    public static int KiteFlyStartFrame = 45;

    public static int ChampagneDelay = 30;


    public static int BombRocketHVIntervalFrame = 25;
    public static int BombRocketHVStartDelayFrame = 20;
    public static int KiteRocketRocketEffectDelayFrame = 10;

    public static int SuccessSwapFrame = 12;
    /// <summary>
    /// The rainbow-with-rainbow swap takes 123 frames, about ten times the 12 of SuccessSwapFrame.
    /// </summary>
    public static int RainbowRainbowSwapFrame = 123;
    public static int ForceSwapFrame = 15;
    public static int FailSwapFrame = 27;
    public static float SwapChipScale1 = 1.5f;     // 色彩第一目标
    public static float SwapChipScale2 = 1.0f;     // 色彩第二目标

    public static int SettlementStepsIntervalFrame = 15;

    /// <summary>
    /// These strings are names, not loaded assets; renaming an asset needs the matching string
    /// changed here.
    /// </summary>
    public static string BombEffect = "bomb_fire";
    public static string BombUnderEffect = "vfx_jiaoshuibaozha";
    public static string BigBombEffect = "bomb_fire_big";
    public static string RocketMissile = "rocket_h_2";
    public static string Champagne = "rocket_h_3";
    public static string RainbowEffect = "claws_fire";
    public static int RainbowEffectDelayFrame = 2;
    public static int RainbowLightningEffectDelayFrame = 4;
    public static string RainbowLightPathEffect = "claws_path";
    public static string RainbowEndEffect = "claws_end";

    /// <summary>
    /// DestroyChipEffect, HitChipEffect and DestroyChipDefaultEffect share the keys 1 to 6; adding
    /// a key to one map and not the others leaves an id that the indexer of the other maps rejects
    /// with KeyNotFoundException.
    /// </summary>
    public static Dictionary<uint, string> DestroyChipEffect = new Dictionary<uint, string>
    {
        {1,"hit_blue_1"},
        {2, "hit_green" },
        {3, "hit_blue_2" },
        {4, "hit_pink" },
        {5, "hit_red" },
        {6, "hit_yellow" },
    };

    public static Dictionary<uint, string> HitChipEffect = new Dictionary<uint, string>
    {
        {1,"claws_hit_blue_1"},
        {2, "claws_hit_green" },
        {3, "claws_hit_blue_2" },
        {4, "claws_hit_pink" },
        {5, "claws_hit_red" },
        {6, "claws_hit_yellow" },
    };

    public static Dictionary<uint, string> DestroyChipDefaultEffect = new Dictionary<uint, string>
    {
        {1,"destroy_blue_1"},
        {2, "destroy_green" },
        {3, "destroy_blue" },
        {4, "destroy_pink" },
        {5, "destroy_red" },
        {6, "destroy_yellow" },
    };

    public static string KiteEffect = "kite_fire";
    public static string KiteBigEffect = "kite_fire_big";
    public static string KiteUnderEffect = "vfx_jiaoshuifeiji";
    public static string KiteTrailEffect = "kite_trail";
    public static string KiteFlyingPrefab = "kite_fly";
    public static string KiteTargetEffect = "fx_chose";
    /// <summary>
    /// Euler angles of all zero give the identity rotation.
    /// </summary>
    public static Quaternion KiteFlyingOriginRotation = Quaternion.Euler(0, 0, 0);

    public static string SwapEffect = "fx_change";

    public static string SpawnBonusOtherEffect = "fx_change";
    public static string SpawnBonusEffect = "fx_disappear";


    /// <summary>
    /// Parallel two-entry arrays: the counts are ints, the interval times floats.
    /// </summary>
    public static int[] ShowIdleCounts = new int[2] { 4, 5 };
    public static float[] ShowIdleIntervalTimes = new float[2] { 1f, 2f };
    public static int MaxSequenceMatchTimes = 4;

    /// <summary>
    /// Covers Bonus_None and the five bonus types; Bonus_None scores 60, the same value as
    /// BonusScore below.
    /// </summary>
    public static Dictionary<EBonusType, int> MatchBaseScore = new Dictionary<EBonusType, int>
    {
        {EBonusType.Bonus_None,60},
        {EBonusType.Bonus_HRocket,100},
        {EBonusType.Bonus_VRocket,100},
        {EBonusType.Bonus_Kite,100},
        {EBonusType.Bonus_Bomb,150},
        {EBonusType.Bonus_Rainbow,300},
    };

    /// <summary>
    /// Four ascending thresholds, 2500 apart.
    /// </summary>
    public static int[] SettlementStepScores = new int[4] { 2500, 5000, 7500, 10000 };

    /// <summary>
    /// Starts empty; it has to be filled before lookups, since an indexer read of a missing key
    /// throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<uint, int> DestroyChipScores = new Dictionary<uint, int>();   //序号为全局id

    public static int BonusScore = 60;

    public static uint ColorChipGroupIndex = 11;

    public static int ConveyorBeltMoveFrame = 35;
    public static int HenhouseSpawnFrame = 25;

    public static int UseFrontBoosterFrame = 60;

    /// <summary>
    /// Unlike MatchBaseScore it has no Bonus_None entry, so an indexer read for that type throws,
    /// while TryGetValue returns false.
    /// </summary>
    public static Dictionary<EBonusType, int> AwardGold = new Dictionary<EBonusType, int>() {
        { EBonusType.Bonus_Kite,1}, { EBonusType.Bonus_HRocket,1},  { EBonusType.Bonus_VRocket,1},  { EBonusType.Bonus_Bomb,2}, {EBonusType.Bonus_Rainbow,5}
    };

    /// <summary>
    /// Each of the bomb, rocket and kite sets pairs a float distance, a float duration and an int
    /// vibrato count; the bomb distance of 0.6 is twice the other two.
    /// </summary>
    public static float BombAffectDistance = 0.6f;
    public static float BombAffectDuration = 1.5f;
    public static int BombAffectVibrato = 3;
    public static float RocketAffectDistance = 0.3f;
    public static float RocketAffectDuration = 1.5f;
    public static int RocketAffectVibrato = 3;
    public static float KiteAffectDistance = 0.3f;
    public static float KiteAffectDuration = 1.5f;
    public static int KiteAffectVibrato = 3;
    /// <summary>
    /// cell被bomb或者消除
    /// </summary>
    public static string CellDestroyByBonusEffect = "Cell_select";

    public static float SwapTipsDisappearTime = 12.0f;  //自动交换效果缺失时间, 单位s
    public static int SwapTipsCellEffectIntervalFrame = 8;  //提示的每个cell的播放间隔
    public static int SwapTipsCellEffectDelayFrame = 10;    //发出提示消息后的等待frame
    public static int SwapTipsCellEffectNextShowIntervalFrame = 100;    //两次时间的间隔

    //障碍物销毁效果
    public static Dictionary<uint, List<string>> BlockDestroyEffects = new Dictionary<uint, List<string>> {
        {16,new List<string>(){"fx_box", "fx_box_2", "fx_box_3", "fx_box_4", "fx_box_5" } },
        {49,new List<string>(){"fx_box", "fx_box_2", "fx_box_3", "fx_box_4", "fx_box_5" } },
        {14,new List<string>(){ "fx_cookie", "fx_cookie_2", "fx_cookie_3" } },
        {44,new List<string>(){ "fx_icelayer_1", "fx_icelayer_2", "fx_icelayer_3", "fx_icelayer_4" } },
        {19,new List<string>(){ "fx_portal_01" ,"fx_portal_02" } },
        {58,new List<string>(){ "fx_foam_1","fx_foam_2","fx_foam_3","fx_foam_4","fx_foam_5","fx_foam_6" } },
        {28,new List<string>(){ "fx_wall_01","fx_wall_02","fx_wall_03" } },
    };

    /// <summary>
    /// 棋盘特殊的cell
    /// </summary>
    public static uint GoalBonusChipId = 63;
    /// <summary>
    /// 关卡内游戏cell
    /// </summary>
    public static float GameCellFadeTime = 1.0f;
    /// <summary>
    /// An integer frame interval placed next to the float GameCellFadeTime, so the two neighbouring
    /// fields are in different units.
    /// </summary>
    public static int GameCellIntervalFrame = 2;
    public static float GameCellFromScale = 1.5f;
    public static float GameChipFromScale = 0.8f;

    //swap reshuffle time line
    public static int ReshuffleFrame = 50;
    public static int ReshuffleBatchCount = 5;
    public static int ReshuffleIntervalFrame = 5;

    public static int HairBallMoveFrame = 15;
    /// <summary>
    /// Has one entry for each of the twelve listed directions; any other value of eDropEndDriection
    /// has no animation name here.
    /// </summary>
    public static Dictionary<eDropEndDriection, string> DropEndAnimNames = new Dictionary<eDropEndDriection, string> {
        {eDropEndDriection.Down, "vfx_down"},
        {eDropEndDriection.DownLeft, "vfx_downleft"},
        {eDropEndDriection.DownRight, "vfx_downright"},
        {eDropEndDriection.Right, "vfx_right"},
        {eDropEndDriection.RightDown, "vfx_rightdown"},
        {eDropEndDriection.RightUp, "vfx_rightup"},
        {eDropEndDriection.Left, "vfx_left"},
        {eDropEndDriection.LeftDown, "vfx_leftdown"},
        {eDropEndDriection.LeftUp, "vfx_leftup"},
        {eDropEndDriection.Up, "vfx_up"},
        {eDropEndDriection.UpLeft, "vfx_upleft"},
        {eDropEndDriection.UpRight, "vfx_upright"},
    };

    public static int HammerDelayDestroyChip = 50;
    public static int CorssDelayDestroyChip = 50;
    public static int SwapDelayDestroyChip = 50;

    /// <summary>
    /// The two-argument Vector3 constructor sets z to 0.
    /// </summary>
    public static Vector3 FlyKiteShadowStartOffset = new Vector3(-0.19f, -0.07f);
    public static Vector3 FlyKiteShadowOffset = new Vector3(-2, -2);

    public static int FoamDelaySpawnFrame = 15;

    public static float GravityIntervalTime = 0.05f;
    public static float GravityEndIntervalTime = 8f;
    public static float GravityCloudSpeed = 6000f;

    public static int SettlementTriggerBonusIntervalFrame = 30;     //settlement每次触发bonus的间隔
    /// <summary>
    /// 8 * 60 = 480 frames, the same for the rainbow and kite exits.
    /// </summary>
    public static int SettlementTriggerRainbowExitFrame = 8 * 60;
    public static int SettlementTriggerKiteExitFrame = 8 * 60;

    //fox
    public static int FoxHitFrame = 36;
    public static int FoxMoveFrame = 30;
    public static int FoxCollectEnergySpeed = 400;
    public static int FoxCollectMinFrame = 10;
    public static int FoxCollectFrame = 180;
    public static int FoxDelayCollectFrame = 30;
    public static int FoxHitStopFrame = 20;
    public static int FoxMoveStopFrame = 20;
    public static int SuperHairBallMoveFrame = 20;

    /// <summary>
    /// Champagne protection is 100 frames in the bonus case against 60 in the normal one.
    /// </summary>
    public static int ChampagneBonusProtectFrame = 100;
    public static int ChampagneNormalPretectFrame = 60;
}
