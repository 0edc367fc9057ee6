/*
 * Turns events from the match logic into what the board shows: chip views spawning, dropping,
 * swapping, losing grades and being destroyed, plus bonus, booster, fox, hairball, henhouse and
 * conveyor effects. Setup subscribes handlers to LevelLogicDelegate, CellLogicDelegate and
 * BonusLogicDelegate. OnLevelSetup then fixes the grid origin and spawns a view for each cell's
 * chips, collector and walls, registering each view in DisplayContent under its logic object so
 * later handlers can find it with GetChipObj. Chips whose ChipId has an entry in the
 * set-controller table (foam) go to that controller instead of getting a view of their own. GetPos
 * turns grid coordinates into world positions, and the handlers and the camera code rely on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using DG.Tweening.Core;
using IxneLix.UI;
using IxneLix.SceneResLoad;
using Spine;
using AK;

namespace IxneLix.Common.Game.Display
{
    public class LevelDisplayController : GameSingletonBase<LevelDisplayController>
    {
        /// <summary>
        /// Set to true by StartLevel; nothing in this class sets it back to false.
        /// </summary>
        public bool IsStart { get; private set; }
        
        /// <summary>
        /// World position of Spawner.Root, captured in OnLevelSetup. The camera code subtracts it
        /// from a camera area's centre to get how far the camera moves.
        /// </summary>
        public Vector3 RootPos;
        /// <summary>
        /// World position of grid cell (0,0); GetPos adds the scaled grid coordinates to it.
        /// OnLevelSetup derives it so that the laid-out cells are centred on RootPos.
        /// </summary>
        public Vector3 LeftBottomCellPos;
        /// <summary>
        /// World distance between neighbouring cell centres. The camera code also uses half of it
        /// as the margin of its mask around the area's outer cells.
        /// </summary>
        public float CellSize = 1.16f;

        /// <summary>
        /// Selection highlight view. OnCellSelect spawns it on first use, and after that it is
        /// shown and hidden rather than spawned again.
        /// </summary>
        private DisplaySelect _select;

        public LevelDisplayController()
        {
        }

        /// <summary>
        /// Keyed by ChipId, so every chip sharing an id goes through the same controller. Only foam
        /// entries are added, in OnLevelSetup. Spawn, minus-grade and destroy events for a chip
        /// whose id is a key go to the controller and skip the per-chip view logic.
        /// </summary>
        private Dictionary<uint, DisplayChipSetController> _chipSetControllers = new Dictionary<uint, DisplayChipSetController>();
        public Dictionary<uint, DisplayChipSetController> ChipSetControllers
        {
            get
            {
                return _chipSetControllers;
            }
        }
            
        /// <summary>
        /// Each call adds every handler again with +=, so calling it a second time on the same
        /// instance would make each event run its handler twice.
        /// </summary>
        public override void Setup()
        {
            LevelLogicDelegate.Inst.OnLevelSetup += OnLevelSetup;
            LevelLogicDelegate.Inst.OnLevelStart += OnLevelStart;
            LevelLogicDelegate.Inst.OnReshuffle += OnReshuffle;

            CellLogicDelegate.Inst.OnCellChipSpawn += OnCellChipSpawn;
            CellLogicDelegate.Inst.OnCellChipSpawnFromBirthPoint += OnCellChipSpawnFromBirthPoint;
            CellLogicDelegate.Inst.OnCellChipDrop += OnCellChipDrop;
            CellLogicDelegate.Inst.OnCellChipDropEnd += OnCellChipDropEnd;
            CellLogicDelegate.Inst.OnCellChipMinusGrade += OnCellChipMinusGrade;
            CellLogicDelegate.Inst.OnCellChipDestroy += OnCellChipDestroy;
            CellLogicDelegate.Inst.OnCellChipSwap += OnCellChipSwap;
            CellLogicDelegate.Inst.OnCellStateChange += OnCellStateChange;
            CellLogicDelegate.Inst.OnCellChipClick += OnCellChipClick;

            BonusLogicDelegate.Inst.OnBonusBombFire += OnBonusBombFire;
            BonusLogicDelegate.Inst.OnBonusBombFireEffect += OnBonusBombFireEffect;
            BonusLogicDelegate.Inst.OnBonusBombAffectEdgeEffect += OnBonusBombAffectEdgeEffect;
            BonusLogicDelegate.Inst.OnBonusKiteFire += OnBonusKiteFire;
            BonusLogicDelegate.Inst.OnBonusKiteFireWithBonus += OnBonusKiteFireWithBonus;
            BonusLogicDelegate.Inst.OnBonusKiteFireEnd += OnBonusKiteFireEnd;
            BonusLogicDelegate.Inst.OnBonusKiteFly += OnBonusKiteFly;
            BonusLogicDelegate.Inst.OnBonusKiteEndEffect += OnBonusKiteEndEffect;
            BonusLogicDelegate.Inst.OnBonusKiteEndEffectWithBonus += OnBonusKiteEndEffectWithBonus;
            BonusLogicDelegate.Inst.OnBonusKiteAffectEdgeEffect += OnBonusKiteAffectEdgeEffect;
            BonusLogicDelegate.Inst.OnBonusHRoketFire += OnBonusHRoketFire;
            BonusLogicDelegate.Inst.OnBonusHRoketEffect += OnBonusHRoketEffect;
            BonusLogicDelegate.Inst.OnBonusVRoketFire += OnBonusVRoketFire;
            BonusLogicDelegate.Inst.OnBonusVRoketEffect += OnBonusVRoketEffect;
            BonusLogicDelegate.Inst.OnBonusRocketRocketFire += OnBonusRocketRocketFire;
            BonusLogicDelegate.Inst.OnBonusRocketMissileSpawn += OnBonusRocketMissileSpawn;
            CellLogicDelegate.Inst.OnCellRocketAffect += OnCellRocketAffect;
            CellLogicDelegate.Inst.OnCellConveyorBeltBeginMove += OnCellConveyorBeltBeginMove;
            CellLogicDelegate.Inst.OnCellConveyorBeltEndMove += OnCellConveyorBeltEndMove;
            CellLogicDelegate.Inst.OnCellHenhouseUpdateGrade += OnCellHenhouseUpdateGrade;
            CellLogicDelegate.Inst.OnCellHenhouseBirthChip += OnCellHenhouseBirthChip;
            
            CellLogicDelegate.Inst.OnCellSelect += OnCellSelect;
            CellLogicDelegate.Inst.OnCellClearSelect += OnCellClearSelect;
            CellLogicDelegate.Inst.OnBoosterSelect += OnBoosterSelect;
            CellLogicDelegate.Inst.OnBoosterClearSelect += OnBoosterClearSelect;
            
            BonusLogicDelegate.Inst.OnBonusBombRocketFire += OnBonusBombRocketFire;
            CellLogicDelegate.Inst.OnCellDestroyByBonus += OnCellDestroyByBonus;
            CellLogicDelegate.Inst.OnHairBallMove += OnHairBallMove;
            CellLogicDelegate.Inst.OnCellUseBooster += OnCellUseBooster;
            CellLogicDelegate.Inst.OnFoxHit += OnFoxHit;
            CellLogicDelegate.Inst.OnFoxMove += OnFoxMove;
            CellLogicDelegate.Inst.OnFoxCollectEnergy += OnFoxCollectEnergy;
            CellLogicDelegate.Inst.OnFoxReach += OnFoxReach;
            
            
            RainbowEffect.Setup();
        }

        /// <summary>
        /// The as-cast gives null when the fox has no registered view or its view is not a
        /// DisplayChipFox, and the event is then ignored. The other fox handlers below follow the
        /// same pattern.
        /// </summary>
        private void OnFoxHit(
            ICellChip fox,
            ICell fromCell,
            ICell hitCell,
            ICellChip hitChip,
            bool move,
            int animFrame)
        {
            DisplayChipFox foxChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(fox) as DisplayChipFox;
            if (foxChip != null)
            {
                foxChip.OnHit(fromCell, hitCell, hitChip, move, animFrame);
            }
        }

        private void OnFoxMove(ICellChip fox, ICell fromCell, ICell toCell, int animFrame)
        {
            DisplayChipFox foxChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(fox) as DisplayChipFox;
            if (foxChip != null)
            {
                foxChip.OnMove(fromCell, toCell, animFrame);
            }
        }

        private void OnFoxCollectEnergy(ICellChip fox, ICellChip energy, int animFrame)
        {
            DisplayChipFox foxChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(fox) as DisplayChipFox;
            if (foxChip != null)
            {
                foxChip.OnCollectEnergy(energy, animFrame);
            }
        }

        private void OnFoxReach(ICellChip fox, ICellChip foxEnd, int animFrame)
        {
            DisplayChipFox foxChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(fox) as DisplayChipFox;
            if (foxChip != null)
            {
                foxChip.OnFoxReach(fox, foxEnd, animFrame);
            }
        }

        /// <summary>
        /// Picks a particle effect by booster type; each lasts 2 seconds. Hammer, Corss and
        /// Exchange show theirs only when isSuccess is true, while the front and instant boosters
        /// show the birth effect whether or not the use succeeded. Front_Combo marks both cells,
        /// and Front_Rainbow and the instant boosters mark only cell1.
        /// </summary>
        private void OnCellUseBooster(eBoosterType boosterType, ICell cell1, ICell cell2, bool isSuccess)
        {
            if (boosterType == eBoosterType.Front_Combo)
            {
                ShowEffect("vfx_born_01", this.GetPos(cell1), 2f);
                ShowEffect("vfx_born_01", this.GetPos(cell2), 2f);
            }
            else if (boosterType == eBoosterType.Front_Rainbow)
            {
                ShowEffect("vfx_born_01", this.GetPos(cell1), 2f);
            }
            else if (boosterType == eBoosterType.Hammer)
            {
                if (isSuccess)
                {
                    ShowEffect("vfx_hammer", this.GetPos(cell1), 2f);
                }
            }
            else if (boosterType == eBoosterType.Corss)
            {
                if (isSuccess)
                {
                    ShowEffect("vfx_cross02", this.GetPos(cell1), 2f);
                }
            }
            else if (boosterType == eBoosterType.Exchange)
            {
                if (isSuccess)
                {
                    // The glove starts on cell1, waits SwapDelayDestroyChip frames and then tweens
                    // to cell2 over ForceSwapFrame frames. FrameSchedule.FrameToTime converts both
                    // frame counts into the seconds DOTween expects.
                    ParticleInstance effect = ShowEffect("vfx_glove03", this.GetPos(cell1), 2f);
                    var forceDelay = Match3Config.SwapDelayDestroyChip;

                    effect.rootTran.DOMove(this.GetPos(cell2),
                        GameSingletonBase<FrameSchedule>.Inst.FrameToTime(Match3Config.ForceSwapFrame)).SetDelay(
                        GameSingletonBase<FrameSchedule>.Inst.FrameToTime(forceDelay));
                }
            }
            else if (boosterType == eBoosterType.InstantRocket || boosterType == eBoosterType.InstantBomb ||
                     boosterType == eBoosterType.InstantRainbow)
            {
                ShowEffect("vfx_born_01", this.GetPos(cell1), 2f);
            }
        }

        /// <summary>
        /// Lets the hairball view animate its own move; a missing view or one of another type is
        /// ignored.
        /// </summary>
        private void OnHairBallMove(ICellChip hairBall, ICell fromCell, ICell toCell, int animFrame)
        {
            DisplayHairBall script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(hairBall) as DisplayHairBall;
            if (script != null)
            {
                script.OnMoveTo(fromCell, toCell, animFrame);
            }
        }

        /// <summary>
        /// Reacts only to kite, bomb, horizontal-rocket and vertical-rocket destroy types; any
        /// other type shows nothing.
        /// </summary>
        private void OnCellDestroyByBonus(Cell cell, eCellDestroyType dt)
        {
            switch (dt)
            {
                case eCellDestroyType.DestroyByKite:
                case eCellDestroyType.DestroyByBomb:
                case eCellDestroyType.DestroyByHRocket:
                case eCellDestroyType.DestroyByVRocket:
                    // Takes a spine instance from SpineManager on the ChessBoard layer, places it
                    // on the cell under the Spawner root with unit scale and no rotation, then
                    // plays it.
                    SpineInstance spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(
                        Match3Config.CellDestroyByBonusEffect, ESpineType.Other,
                        LayerMask.NameToLayer("ChessBoard"));
                    spine.SetPostion(GetPos(cell));
                    spine.SetParent(GameSingletonBase<Spawner>.Inst.Root);
                    spine.SetScale(Vector3.one);
                    spine.SetRotation(Quaternion.identity);
                    spine.Play(false);
                    // When the animation completes the instance is handed back to SpineManager's
                    // cache, so later calls can reuse it.
                    spine.SetCompleteCallBack(delegate(TrackEntry trackEntry)
                    {
                        MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine);
                    });

                    break;
            }
        }

        private void OnBoosterClearSelect()
        {
        }

        private void OnBoosterSelect(eBoosterType booster)
        {
        }

        /// <summary>
        /// Does nothing until OnCellSelect has spawned the highlight. Hiding waits for the spine to
        /// finish loading, so the callback runs even if loading is still going on; isPassTime is
        /// not used.
        /// </summary>
        private void OnCellClearSelect(bool isPassTime)
        {
            if (_select != null)
            {
                _select.m_spine.AddLoadedCallBack(delegate(SpineInstance s)
                {
                    _select.gameObject.SetActive(false);
                });
            }
        }

        /// <summary>
        /// On the first call the highlight is spawned, and later calls reactivate it once its spine
        /// is loaded. In both cases the position is set at once, before the activation callback
        /// runs.
        /// </summary>
        private void OnCellSelect(ICell cell)
        {
            if (_select == null)
            {
                _select = GameSingletonBase<Spawner>.Inst.SpawnChip<DisplaySelect>("fx_select", ESpineType.Other);
            }
            else
            {
                _select.m_spine.AddLoadedCallBack(delegate(SpineInstance s)
                {
                    _select.gameObject.SetActive(true);
                });
            }

            _select.SetPosition(GetPos(cell));
        }

        /// <summary>
        /// Only the first swappable chip of the hit cell reacts, and it receives the rocket's grid
        /// position so it can animate relative to it.
        /// </summary>
        private void OnCellRocketAffect(ICell cell, Position rocketPos)
        {
            if (cell.HasSwapChips)
            {
                ICellChip chip = cell.FirstSwapChip;
                DisplayChip script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
                if (script != null)
                {
                    script.OnRocketAffect(rocketPos);
                }
            }
        }

        /// <summary>
        /// Plays the click animation on one chip of the clicked cell, chosen by walking the cell's
        /// chip list and tracking the highest view Layer seen. maxLayer rises for every view, even
        /// one with no click animation, but the choice changes only for views that have one. With A
        /// (layer 1, has click) listed before B (layer 2, none), A plays. With B listed first, A's
        /// layer 1 is not above 2, so nothing plays.
        /// </summary>
        private void OnCellChipClick(ICell cell)
        {
            ChessBoard logicBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
            DisplayChip maxLayerChipScript = null;
            int maxLayer= -1;
            for (LinkedListNode<ICellChip> iter = cell.FirstChipNode; iter != null; iter = iter.Next)
            {
                ICellChip chip = iter.Value;
                DisplayChip script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip) as DisplayChip;
                if (script != null && script.Layer > maxLayer)
                {
                    if (!String.IsNullOrEmpty(script.GetClickAnimName()))
                    {
                        maxLayerChipScript = script;
                    }
                    maxLayer = script.Layer;
                }
            }

            // Stops the current animation, runs the click animation through the view's action
            // queue and queues a return to idle after it.
            if (maxLayerChipScript != null)
            {
                maxLayerChipScript.AnimController.StopAnim();
                var queue = maxLayerChipScript.AccquireActionQueue(false, true);
                queue.RunAnim(maxLayerChipScript.GetClickAnimName(), false, null);
                queue.PushAction(() =>
                     {
                         maxLayerChipScript.PlayIdleAnim();
                     });
            }
        }

        /// <summary>
        /// Hands the new chip, the chip it replaces and the frame timing to the henhouse view,
        /// which shows the birth.
        /// </summary>
        private void OnCellHenhouseBirthChip(ICellChip henhouseChip, ICellChip newChip, ICellChip replaceChip, int beginFrame, int animFrame)
        {
            DisplayHenhouse script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(henhouseChip) as DisplayHenhouse;
            script.BirthChip(newChip, replaceChip, beginFrame, animFrame);
        }

        /// <summary>
        /// Refreshes the henhouse view for its new grade and posts the henhouse hit sound event
        /// through Wwise.
        /// </summary>
        private void OnCellHenhouseUpdateGrade(ICellChip henhouseChip)
        {
            DisplayHenhouse script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(henhouseChip) as DisplayHenhouse;
            script.UpdateGrade();
            
            WwiseInterface.PostEvent(EVENTS.SE_ELEMENT_HENHOUSE_HIT);
        }

        /// <summary>
        /// The three lists are parallel: index i of fromCells, toCells and moveChips describe one
        /// belt step. The conveyor chip on each from cell gets the chips it carries. The sound is
        /// posted once per event, not once per belt.
        /// </summary>
        private void OnCellConveyorBeltBeginMove(List<ICell> fromCells, List<ICell> toCells, List<List<ICellChip>> moveChips, int beginFrame, int animFrame)
        {
            WwiseInterface.PostEvent(EVENTS.SE_ELEMENT_CONVEYOR);
            for (int i = 0; i < fromCells.Count; ++i)
            {
                ICellChip chip = fromCells[i].GetChipByType(EChipType.CT_ConveyorBelt);
                DisplayConveyorBelt script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip) as DisplayConveyorBelt;
                script.Move(fromCells[i], toCells[i], moveChips[i], beginFrame, animFrame);
            }
        }

        private void OnCellConveyorBeltEndMove(List<ICell> fromCells, List<ICell> toCells)
        {

        }

        /// <summary>
        /// Plays the reshuffle sound, then builds a new ReshuffleController for this event to
        /// animate the listed chips from setupFrame over animFrame.
        /// </summary>
        private void OnReshuffle(List<ReshuffleChips> reshuffleChips, int setupFrame, int animFrame)
        {
            Match3Sound.PlayReshuffle();
            ReshuffleController rc = new ReshuffleController(reshuffleChips);
            rc.PlayReshuffleAnimation(setupFrame, animFrame);
        }

        /// <summary>
        /// The grid-to-world mapping is world = LeftBottomCellPos + (x, y) * CellSize, with no z
        /// offset. With CellSize 1.16 and LeftBottomCellPos (-4.06, -4.64, 0), cell (2, 3) maps to
        /// (-1.74, -1.16, 0). The results are only meaningful after OnLevelSetup has set
        /// LeftBottomCellPos.
        /// </summary>
        public Vector3 GetPos(ICell cell)
        {
            return GetPos(cell.Pos);
        }
        public Vector3 GetPos(Position pos)
        {
            return GetPos(pos.X, pos.Y);
        }
        /// <summary>
        /// Takes floats, so fractional grid coordinates give points between cell centres.
        /// </summary>
        public Vector3 GetPos(float x, float y)
        {
            return new Vector3(x * CellSize, y * CellSize, 0) + LeftBottomCellPos;
        }

        /// <summary>
        /// World positions of the logic board's MinPos and MaxPos cells; GetCenterPos is their
        /// midpoint.
        /// </summary>
        public Vector3 GetMinPos()
        {
            return GetPos(GameSingletonBase<LevelController>.Inst.Level.ChessBoard.MinPos);
        }
        public Vector3 GetMaxPos()
        {
            return GetPos(GameSingletonBase<LevelController>.Inst.Level.ChessBoard.MaxPos);
        }
        public Vector3 GetCenterPos()
        {
            return (GetMinPos() + GetMaxPos()) / 2f;
        }
        
        /// <summary>
        /// Converts a grid position into a point local to the UI root: first to screen space
        /// through the game camera, then into the UI root's rectangle through the UI camera, so UI
        /// elements can be placed over a cell.
        /// </summary>
        public Vector2 GetUIPos(Position pos)
        {
            Vector3 worldPos = CameraMgr.GetInstance().Camera.WorldToScreenPoint(GetPos(pos));
            Vector2 movePos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(UIManager.Instance.UIRoot as RectTransform, worldPos, UIManager.Instance.UICamara, out movePos);

            return movePos;
        }

        public void PauseLevel()
        {

        }

        public void ResumeLevel()
        {

        }

        public void StartLevel()
        {
            IsStart = true;
        }

        public void StopLevel()
        {
        }

        /// <summary>
        /// Lays out the board around Spawner.Root and spawns the starting views. A level with more
        /// than one camera area is laid out by the size of its first area, so that area is centred
        /// on the root; otherwise the whole board is centred.
        /// </summary>
        private void OnLevelSetup(Level level)
        {
            int width;
            int height;
            if (level.Cameras.Count > 1)
            {
                width = level.Cameras[0].Width;
                height = level.Cameras[0].Height;
            }
            else
            {
                width = level.ChessBoard.Width;
                height = level.ChessBoard.Height;
            }

            RootPos = GameSingletonBase<Spawner>.Inst.Root.position;
            // Puts the centre of a width by height block of cells on RootPos. For width 8, height
            // 9 and CellSize 1.16 the offset is (3.5 * 1.16, 4 * 1.16) = (4.06, 4.64), so cell
            // (0,0) sits at RootPos - (4.06, 4.64, 0).
            LeftBottomCellPos = RootPos - new Vector3((width - 1) / 2f * CellSize, (height - 1) / 2f * CellSize);

            Cell[] cells = level.ChessBoard.Cells;
            DisplayCell.Initialize();
            for (int i = 0; i < cells.Length; ++i)
            {
                Cell cell = cells[i];
                ICellChip[] chips = cell.Chips;
                for (int j = 0; j < chips.Length; ++j)
                {
                    // A chip can appear in the Chips of more than one cell. Only the cell its Cell
                    // property names spawns its view, so such a chip gets a single view.
                    if (chips[j].Cell != cell) continue;
                    var setId = chips[j].ChipId;
                     EChipType chipType = chips[j].ChipType;
                    DisplayChip script = null;
                    // The first foam chip with a given ChipId creates the DisplayFoamSetController
                    // for that id, and every foam chip of that id is then handed to it. script
                    // stays null, so foam chips get no view of their own here.
                    if (chipType == EChipType.CT_Foam)
                    {
                        if (!_chipSetControllers.ContainsKey(setId))
                            _chipSetControllers.Add(setId, new DisplayFoamSetController(level, setId));
                        _chipSetControllers[setId].OnLevelSetup(cell, chips[j]);
                    }
                    else
                    {
                        script = GameSingletonBase<Spawner>.Inst.SpawnChip(chips[j]);
                    }

                    // The spawner can return null, and such a chip then has no registered view;
                    // later handlers find null with GetChipObj and skip it.
                    if (script != null)
                    {
                        SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chips[j], script);
                        Vector3 pos = GetPos(cell);
                        script.SetPosition(pos);
                    }
                }

                // A cell with a collector gets a collection-entry view, registered under the
                // view's ChipOwner, since there is no logic chip in the cell's list for it.
                if (cell.Collector != null)
                {
                    DisplayChip script = GameSingletonBase<Spawner>.Inst.SpawnChip(EChipType.CT_CollectionEntry, cell);
                    script.SetPosition(GetPos(cell));
                    SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(script.ChipOwner, script);
                }

                // Up to four wall views are spawned, one for each non-null side. All are placed at
                // the cell centre and registered under the wall object so OnCellChipDestroy can
                // find them.
                if (cell.WallUp != null || cell.WallRight != null || cell.WallDown != null || cell.WallLeft != null)
                {
                    ChipWall[] walls = new ChipWall[] {cell.WallUp, cell.WallRight, cell.WallDown, cell.WallLeft};
                    Vector3 pos = GetPos(cell);
                    for (int j = 0; j < walls.Length; ++j)
                    {
                        ChipWall wall = walls[j];
                        if (wall == null) continue;
                        DisplayChip script = GameSingletonBase<Spawner>.Inst.SpawnChip(wall);
                        if (script != null)
                        {
                            script.SetPosition(pos);
                            SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(wall, script);
                        }
                    }
                }
            }

            // Each set controller is ticked once after the whole board has been visited, by which
            // time it has received every foam chip with its id.
            foreach (var setController in _chipSetControllers)
            {
                setController.Value.Tick();
            }
        }

        private void OnLevelStart(Level level)
        {

        }

        /// <summary>
        /// Set-controller chips are passed on. Otherwise a view is spawned, registered, placed on
        /// the cell, told it spawned and set to idle; if the spawner gives no view, the chip stays
        /// without one.
        /// </summary>
        private void OnCellChipSpawn(ICell cell, ICellChip chip)
        {
            if (_chipSetControllers.ContainsKey(chip.ChipId))
            {
                _chipSetControllers[chip.ChipId].OnCellChipSpawn(cell, chip);
                return;
            }
        
            DisplayChip script = GameSingletonBase<Spawner>.Inst.SpawnChip(chip);
            if (script == null)
            {
                return;
            }

            SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, script);
            script.SetPosition(GetPos(cell));
            script.OnSpawn();
            script.PlayIdleAnim();
        }

        /// <summary>
        /// This path does not check the set-controller table. With a move progress the view starts
        /// one cell back against the cell's gravity, takes the cell as its mask and slides into the
        /// cell in step with the logic move; without one it is placed on the cell at once.
        /// </summary>
        private void OnCellChipSpawnFromBirthPoint(ICell cell, ICellChip chip, IMoveProgress moveProgress)
        {
            DisplayChip script = GameSingletonBase<Spawner>.Inst.SpawnChip(chip);
            if (script == null)
            {
                return;
            }

            SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, script);
            Position cellPos = cell.Pos;
            Position prevCellPos = PositionUtils.GetPrePosByGravity(cellPos, cell.Gravity);
            UnityEngine.Vector3 prevCellUnityPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(prevCellPos);
            UnityEngine.Vector3 cellUnityPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);

            DisplayObjectActionQueue queue = script.AccquireActionQueue(true, false);
            if (moveProgress != null)
            {
                script.MoveController.ImmediatelyMoveTo(prevCellUnityPos);
                script.SetMask(cell);
                queue.PushMove(moveProgress, prevCellUnityPos, cellUnityPos);
            }
            else
            {
                script.MoveController.ImmediatelyMoveTo(cellUnityPos);
            }

            script.OnSpawnFromBirthPoint();
            script.PlayIdleAnim();
        }

        /// <summary>
        /// Moves each dropped chip's view. When toCell's straight-portal predecessor is fromCell,
        /// the chip passes through a portal, so two moves run on the same progress. The real view
        /// slides into toCell from the cell behind it by gravity, with toCell as its mask, and the
        /// mask is cleared when it arrives. A temporary copy slides out of fromCell towards the
        /// next cell by gravity, with fromCell as its mask, and is destroyed on arrival.
        /// </summary>
        private void OnCellChipDrop(ICell fromCell, ICell toCell, ICellChip[] chip, int beginFrame, int animFrame, IMoveProgress moveProgress)
        {
            for (int i = 0; i < chip.Length; ++i)
            {
                DisplayChip chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip[i]);
                if (chipScript != null)
                {
                    if (toCell.PreStraightPortalCell == fromCell)
                    {
                        UnityEngine.Vector3 prevCellPos = GetPos(PositionUtils.GetPrePosByGravity(toCell.Pos, toCell.Gravity));
                        UnityEngine.Vector3 cellPos = GetPos(toCell);
                        chipScript.MoveController.ImmediatelyMoveTo(prevCellPos);
                        chipScript.SetMask(toCell);
                        DisplayObjectActionQueue queue = chipScript.AccquireActionQueue(true, false);
                        queue.RunMove(moveProgress, prevCellPos, cellPos);
                        queue.PushAction(() =>
                        {
                            chipScript.SetMask(null);
                        });
                        
                        UnityEngine.Vector3 fromPrevCellPos = GetPos(fromCell);
                        UnityEngine.Vector3 fromCellPos = GetPos(PositionUtils.GetNextPosByGravity(fromCell.Pos, fromCell.Gravity));
                        DisplayChip tmpDisplayChip =
                            GameSingletonBase<Spawner>.Inst.SpawnChip(chipScript.ChipOwner);
                        tmpDisplayChip.MoveController.ImmediatelyMoveTo(fromPrevCellPos);
                        tmpDisplayChip.SetMask(fromCell);
                        queue = tmpDisplayChip.AccquireActionQueue(true, false);
                        queue.RunMove(moveProgress, fromPrevCellPos, fromCellPos);
                        queue.PushAction(() =>
                        {
                            GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(tmpDisplayChip);
                        });
                    }
                    else
                    {
                        // Ordinary drop: the view moves from its chip's LastCell to toCell with
                        // the mask cleared. When LastCell is null both ends are toCell, so the
                        // move leaves it in place.
                        UnityEngine.Vector3 pos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(toCell);
                        UnityEngine.Vector3 fromPos;
                        if (chipScript.ChipOwner.LastCell != null)
                        {
                            fromPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(chip[i].LastCell);
                        }
                        else
                        {
                            fromPos = pos;
                        }

                        chipScript.SetMask(null);
                        DisplayObjectActionQueue queue = chipScript.AccquireActionQueue(true, false);
                        queue.RunMove(moveProgress, fromPos, pos);
                    }
                }
            }
        }

        /// <summary>
        /// Snaps each view to the cell centre and kills any DOTween tweens on its transform so a
        /// leftover tween cannot move it off the cell, then clears the mask and returns it to idle.
        /// </summary>
        private void OnCellChipDropEnd(ICell cell, ICellChip[] chip, int endFrame)
        {
            for (int i = 0; i < chip.Length; ++i)
            {
                DisplayChip script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip[i]);
                if (script != null)
                {
                    script.MoveController.ImmediatelyMoveTo(GetPos(cell));
                    script.transform.DOKill();
                    script.OnDropEnd();
                    script.SetMask(null);
                    script.PlayIdleAnim();
                }
            }
        }

        /// <summary>
        /// A successful swap plays the success effect. A failed swap plays the fail effect unless
        /// it was blocked, and a blocked swap gets no sound and no effect. The swap-back effect
        /// runs for every unblocked swap, successful ones included.
        /// </summary>
        private void OnCellChipSwap(ICell cell1, ICell cell2, bool isSuccess, int beginFrame, int animFrame, bool isSwapBlocked, bool isForceSwap)
        {
            if (isSuccess)
            {
                Match3Sound.PlaySwap(isSuccess);
                SingletonDestroyOnLoad<SwapEffectController>.Inst.DoSwapSuccessEffect(cell1, cell2, isForceSwap, beginFrame, animFrame);
            }
            else if (!isSwapBlocked)
            {
                Match3Sound.PlaySwap(isSuccess);
                SingletonDestroyOnLoad<SwapEffectController>.Inst.DoSwapFailEffect(cell1, cell2, isForceSwap, beginFrame, animFrame);
            }

            if (!isSwapBlocked)
            {
                SingletonDestroyOnLoad<SwapEffectController>.Inst.DoSwapBackEffect(cell1, cell2);
            }
        }

        /// <summary>
        /// A chip whose id has a set controller is passed to that controller. A Case2x2 chip losing
        /// a grade plays its destroyed reaction, with true as first argument, instead of the
        /// minus-grade one. Its view stays registered in DisplayContent because nothing here
        /// removes it.
        /// </summary>
        private void OnCellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            if (_chipSetControllers.ContainsKey(chip.ChipId))
            {
                _chipSetControllers[chip.ChipId].OnCellChipMinusGrade(cell, chip, param);
                return;
            }
        
            DisplayChip script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
            if (script == null)
            {
                return;
            }

            if (chip.ChipType == EChipType.CT_Case2x2)
            {
                script.OnDestroyed(true, param.DestroyType, false);
            }
            else
            {
                script.OnMinusGrade();
            }
        }

        /// <summary>
        /// Takes a particle effect from ParticleManager on the ChessBoard layer, places it at pos
        /// with unit scale and no rotation under the Spawner root, and gives it to
        /// ParticleManager.AddCache with the duration in seconds. The instance is returned so
        /// callers can tween it further, as the Exchange booster does.
        /// </summary>
        public static ParticleInstance ShowEffect(string name, UnityEngine.Vector3 pos, float duration)
        {
            ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(name, EParticleType.Other, LayerMask.NameToLayer("ChessBoard"));
            effect.SetPostion(pos);
            effect.SetScale(UnityEngine.Vector3.one);
            effect.SetRotation(UnityEngine.Quaternion.identity);
            effect.SetParent(GameSingletonBase<Spawner>.Inst.Root);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, duration, false);
            return effect;
        }

        /// <summary>
        /// Set-controller chips go to their controller. Walls are handled first, whatever the
        /// destroy type. For the rest the destroy type decides whether the view is unregistered and
        /// which first flag OnDestroyed gets. TriggerBonus and Slient do nothing, so the view stays
        /// registered, as does any type not listed.
        /// </summary>
        private void OnCellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param, bool collect)
        {
            if (_chipSetControllers.ContainsKey(chip.ChipId))
            {
                _chipSetControllers[chip.ChipId].OnCellChipDestroy(cell, chip, param);
                return;
            }
        
            DisplayChip chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
            if (chipScript == null)
            {
                return;
            }

            chipScript.SetMask(null);
            if (chip.ChipType == EChipType.CT_Wall)
            {
                SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                chipScript.OnDestroyed(false, param.DestroyType, collect);
                return;
            }

            switch (param.DestroyType)
            {
                case eCellDestroyType.Matching:
                case eCellDestroyType.MatchingCascade:
                case eCellDestroyType.DestroyByKite:
                case eCellDestroyType.DestroyByKiteFly:
                case eCellDestroyType.DestroyByHRocket:
                case eCellDestroyType.DestroyByVRocket:
                case eCellDestroyType.DestroyByRainbow:
                case eCellDestroyType.DestroyByRainbowBonus:
                case eCellDestroyType.Settlement:
                case eCellDestroyType.DestroyByHammer:
                case eCellDestroyType.DestroyByObstacle:
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    chipScript.OnDestroyed(false, param.DestroyType, collect);
                    break;
                case eCellDestroyType.DestroyByFrontBooster:
                // Front-booster and Other destroys pass true as the first flag to OnDestroyed,
                // unlike the matching and bonus types above, which pass false.
                case eCellDestroyType.Other:
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    chipScript.OnDestroyed(true, param.DestroyType, collect);
                    break;
                // A colour chip hit by a bomb is pushed away from the bomb before it is destroyed.
                // After an empty step of 7 it moves 0.75 world units further along the line from
                // the bomb cell, then springs back to its cell. With the bomb at (0, 0) and the
                // chip at (1.16, 0), the wave point is (1.91, 0). On the bomb cell itself the
                // direction is the zero vector, so the wave point is the cell. The wave steps are
                // queued before OnDestroyed is called.
                case eCellDestroyType.DestroyByBomb:
                    if (chip.ChipType == EChipType.CT_Color)
                    {
                        UnityEngine.Vector3 bombPos =
                            GameSingletonBase<LevelDisplayController>.Inst.GetPos(param.BonusCell);
                        UnityEngine.Vector3 pos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);
                        UnityEngine.Vector3 bombWavePos = pos + (pos - bombPos).normalized * 0.75f;
                        DisplayObjectActionQueue queue = chipScript.AccquireActionQueue(true, false);
                        queue.PushEmpty(7);
                        queue.PushMove(Match3Config.BombWaveFrame, bombWavePos);
                        queue.PushMove(Match3Config.BombWaveSpringbackFrame, pos);
                        
                        chipScript.OnDestroyed(false, param.DestroyType, collect);
                        SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    }
                    else
                    {
                        SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                        chipScript.OnDestroyed(false, param.DestroyType, collect);
                    }
                    break;
                // The chip flies into the cell where the bonus is born. With no bonus cell it is
                // destroyed like a normal match.
                case eCellDestroyType.DevoteToSpawnBonus:
                    if (param.BonusCell == null)
                    {
                        SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                        chipScript.OnDestroyed(false, param.DestroyType, collect);
                        break;
                    }

                    UnityEngine.Vector3 destPos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(param.BonusCell);
                    UnityEngine.Vector3 sourcePos = GameSingletonBase<LevelDisplayController>.Inst.GetPos(cell);
                    // A chip in the same column is halved in x, one in the same row is halved in
                    // y. Otherwise it is turned to the angle of the line from the bonus cell to
                    // the chip and halved in y; for example a chip at (1.16, 1.16) from the bonus
                    // cell is turned 45 degrees. The same-column test comes first, so the chip on
                    // the bonus cell itself takes that branch.
                    if (param.BonusCell.Pos.X == cell.Pos.X)
                    {
                        chipScript.transform.localScale = new Vector3(0.5f, 1, 1);
                    }
                    else if (param.BonusCell.Pos.Y == cell.Pos.Y)
                    {
                        chipScript.transform.localScale = new Vector3(1, 0.5f, 1);
                    }
                    else
                    {
                        chipScript.transform.localRotation = Quaternion.Euler(0, 0, (float) (Math.Atan2(sourcePos.y - destPos.y, sourcePos.x - destPos.x) / Math.PI * 180.0));
                        chipScript.transform.localScale = new Vector3(1, 0.5f, 1);
                    }
                    // The view stays registered in DisplayContent until it reaches the bonus cell
                    // after CellSpawnBonusEffectTime, and only then is it unregistered and
                    // destroyed at once.
                    DisplayObjectActionQueue actionQueue = chipScript.AccquireActionQueue(true, false);
                    actionQueue.PushMove(Match3Config.CellSpawnBonusEffectTime, destPos);
                    actionQueue.PushAction(() =>
                    {
                        SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                        GameSingletonBase<Spawner>.Inst.DestroyChipImmediately(chipScript);
                    });
                        
                    break;
                // Spawn-bonus and combine-to-bonus destroys play the reaction with true but do not
                // unregister the view from DisplayContent.
                case eCellDestroyType.SpawnBonus:
                case eCellDestroyType.CombineToBonus:
                    chipScript.OnDestroyed(true, param.DestroyType, collect);
                    break;
                case eCellDestroyType.Collect:
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    chipScript.OnDestroyed(true, param.DestroyType, collect);
                    break;
                case eCellDestroyType.TriggerBonus:
                case eCellDestroyType.Slient:
                    break;
                case eCellDestroyType.DestroyByRainbowRainbow:
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    chipScript.OnDestroyed(false, param.DestroyType, collect);
                    break;
            }
        }

        private void OnCellStateChange(ICell cell)
        {

        }
        
        /// <summary>
        /// The bomb, rocket and kite handlers below pass their arguments to the static BombEffect,
        /// RocketEffect and KiteEffect helpers. The two edge-effect handlers are the exception and
        /// act on a chip view directly.
        /// </summary>
        private void OnBonusBombFire(ICell cell, ICell[] affectCells, bool isBig)
        {
            BombEffect.OnFire(cell, affectCells, isBig);
        }

        private void OnBonusBombFireEffect(ICell cell, ICell[] affectCells)
        {
            BombEffect.OnFireEffect(cell, affectCells);
        }
        
        /// <summary>
        /// Only the cell's first swappable chip reacts, and it gets the bomb cell's grid position
        /// so it can react relative to it.
        /// </summary>
        private void OnBonusBombAffectEdgeEffect(ICell cell, ICell bombCell)
        {
            if (cell.HasSwapChips)
            {
                ICellChip chip = cell.SwapChips[0];
                DisplayChip script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
                if (script != null)
                {
                    script.OnBombAffect(bombCell.Pos);
                }
            }
        }

        private void OnBonusVRoketFire(ICell cell)
        {
            RocketEffect.OnFireVRocket(cell);
        }

        private void OnBonusVRoketEffect(Position pos)
        {
            RocketEffect.OnVRocketEffect(pos);
        }

        private void OnBonusHRoketFire(ICell cell)
        {
            RocketEffect.OnFireHRocket(cell);
        }

        private void OnBonusHRoketEffect(Position pos)
        {
            RocketEffect.OnHRocketEffect(pos);
        }

        private void OnBonusRocketRocketFire(ICell cell1, ICell cell2)
        {
            RocketEffect.OnFireRocketRocket(cell1, cell2);
        }

        private void OnBonusRocketMissileSpawn(Position startPos, RocketMissile rocketMissile, string rocketType)
        {
            RocketEffect.OnRocketMissileSpawn(startPos, rocketMissile, rocketType);
        }

        /// <summary>
        /// A kite fired without another bonus passes false as the second argument to
        /// KiteEffect.OnFire.
        /// </summary>
        private void OnBonusKiteFire(ICell cell)
        {
            KiteEffect.OnFire(cell, false);
        }

        private void OnBonusKiteFireWithBonus(ICell cell, ICell bonusCell, eFlyKiteType flyKiteType)
        {
            KiteEffect.OnFireWithBonus(cell, bonusCell, flyKiteType);
        }

        private void OnBonusKiteFireEnd(ICell cell)
        {
            KiteEffect.OnFireEnd(cell);
        }

        private void OnBonusKiteFly(ICell cell, ICell targetCell, int beginFrame, int flyFrame, eFlyKiteType flyKiteType, Vector3[] vectors, bool triggerByRainbow)
        {
            KiteEffect.OnFly(cell, targetCell, beginFrame, flyFrame, flyKiteType, vectors, triggerByRainbow);
        }

        private void OnBonusKiteEndEffect(ICell cell, ICell targetCell)
        {
            KiteEffect.OnEndEffect(cell, targetCell);
        }

        private void OnBonusKiteEndEffectWithBonus(ICell cell, ICell targetCell, EBonusType bonusType)
        {
            KiteEffect.OnEndEffectWithBonus(cell, targetCell, bonusType);
        }

        /// <summary>
        /// Only the cell's first swappable chip reacts, and it gets the kite cell's grid position,
        /// as in the bomb edge handler.
        /// </summary>
        private void OnBonusKiteAffectEdgeEffect(ICell cell, ICell kiteCell)
        {
            if (cell.HasSwapChips)
            {
                ICellChip chip = cell.FirstSwapChip;
                DisplayChip script = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
                if (script != null)
                {
                    script.OnKiteAffect(kiteCell.Pos);
                }
            }
        }

        private void OnBonusBombRocketFire(ICell cell)
        {
            BombEffect.OnBonusBombRocketFire(cell);
        }
    }
}
