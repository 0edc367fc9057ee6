/*
 * Shows where gravity is not downward by stepping a gravity animation along straight runs of board
 * cells, while a cloud particle glides along each run. The board's cells are first split into
 * TipPaths, which are runs of same-gravity cells traced backwards through PreStraightCell.
 * TipPaths with the same gravity whose starts lie on neighbouring lines become TipPathGroups,
 * padded with leading nulls so their starts line up. The groups are then ordered into batches, so
 * a group plays only after the cells it depends on have appeared in earlier batches.
 * PlayTipAnimtion repeats the batches forever, and the camera handlers registered in OnStart stop
 * the loop and rebuild it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using MatchGame.MatchEditor;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class GravityTipController : GameSingletonBase<GravityTipController>
    {
        /// <summary>
        /// Set from GetNeedTip on start and after each camera move; the loop starts only when it is
        /// true.
        /// </summary>
        public bool NeedTip;
        /// <summary>
        /// One cached wait reused for every step, so the interval is read from Match3Config once,
        /// when the component is created.
        /// </summary>
        private WaitForSeconds _WaitEveryCell = new WaitForSeconds(Match3Config.GravityIntervalTime );

        /// <summary>
        /// Filled by InitializeGroupPath; PlayBatchTipAnimation indexes it, and StopTipAnimation
        /// walks it to release clouds before clearing it.
        /// </summary>
        private List<TipPathGroupBatch> _GroupBatchs = new List<TipPathGroupBatch>();

        /// <summary>
        /// True as soon as any non-null cell has gravity other than Side_Down; a board that only
        /// falls downward gets no tip.
        /// </summary>
        private bool GetNeedTip()
        {
            ChessBoard board = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;

            for (int w = 0; w < board.Data.width; ++w)
            {
                for (int h = 0; h < board.Data.height; ++h)
                {
                    Cell cell = board.GetCell(w, h, false);
                    if (cell != null && cell.Gravity != ESide.Side_Down)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A cell with no NextStraightCell ends a run and starts a path, and the path's constructor
        /// pulls in its same-gravity predecessors. A cell already inside some path is only marked
        /// done. A cell that is not covered but whose NextStraightCell lies in a path starts a path
        /// of its own. Passes repeat because a cell early in the array may qualify only after a
        /// later cell's path exists.
        /// </summary>
        private List<TipPath> GetPaths()
        {
            List<TipPath> tmpGroups = new List<TipPath>();

            Cell[] cells = GameSingletonBase<LevelController>.Inst.Level.ChessBoard.Cells;
            bool[] hasAdded = new bool[cells.Length];

            while (true)
            {
                bool hasNewAdded = false;
                for (int i = 0; i < cells.Length; i++)
                {
                    if (hasAdded[i])
                    {
                        continue;
                    }

                    // 没有前置，则新增加一组
                    if (cells[i].NextStraightCell == null)
                    {
                        tmpGroups.Add(new TipPath(cells[i]));
                        hasAdded[i] = true;
                        hasNewAdded = true;
                    }
                    else
                    {
                        // 有前置，则看哪组跟它有联系
                        for (int j = 0; j < tmpGroups.Count; j++)
                        {
                            // Marking a covered cell leaves hasNewAdded unset, so a pass that only
                            // covers cells ends the loop.
                            if (tmpGroups[j].Path.Contains(cells[i]))
                            {
                                hasAdded[i] = true;
                                break;
                            }
                        }
                        if (!hasAdded[i])
                        {
                            for (int j = 0; j < tmpGroups.Count; j++)
                            {
                                if (tmpGroups[j].Path.Contains(cells[i].NextStraightCell))
                                {
                                    tmpGroups.Add(new TipPath(cells[i]));
                                    hasAdded[i] = true;
                                    hasNewAdded = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Every repeated pass marks at least one new cell, so the loop runs at most
                // cells.Length + 1 times; cells that never qualify stay out of every path.
                if (!hasNewAdded)
                {
                    // 没有新的添加，说明流程结束
                    break;
                }
            }

            return tmpGroups;
        }


        /// <summary>
        /// Each path joins the first group that IsSameGroupPath accepts, or else starts a new
        /// group; groups are never merged afterwards, so the result depends on path order. InitData
        /// runs only after all paths are placed, because its padding depends on every start in the
        /// group.
        /// </summary>
        private List<TipPathGroup> GetGroupPaths(List<TipPath> paths)
        {
            List<TipPathGroup> pathGroups = new List<TipPathGroup>();
            for (int i = 0; i < paths.Count; i++)
            {
                bool isNewGroup = true;
                for (int j = 0; j < pathGroups.Count; j++)
                {
                    if (pathGroups[j].IsSameGroupPath(paths[i]))
                    {
                        pathGroups[j].AddPath(paths[i]);
                        isNewGroup = false;
                        break;
                    }
                }

                if (isNewGroup)
                {
                    pathGroups.Add(new TipPathGroup(paths[i]));
                }
            }

            for (int i = 0; i < pathGroups.Count; i++)
            {
                pathGroups[i].InitData();
            }

            return pathGroups;
        }

        /// <summary>
        /// Scans every path in every finished batch to tell whether a dependency cell is already
        /// covered.
        /// </summary>
        bool IsInPathGroupBatch(ICell cell, List<TipPathGroupBatch> batchs)
        {
            for (int i = 0; i < batchs.Count; i++)
            {
                TipPathGroupBatch batch = batchs[i];
                for (int j = 0; j < batch.Groups.Count; j++)
                {
                    TipPathGroup group = batch.Groups[j];
                    for (int k = 0; k < group.Paths.Count; k++)
                    {
                        TipPath path = group.Paths[k];
                        if (path.Path.Contains(cell))
                        {
                            return true;
                        }
                    }

                }
            }


            return false;
        }

        /// <summary>
        /// Each pass builds one batch from every unused group whose DependCells all appear in
        /// earlier batches, never in the batch being built. Example: G1 with no dependencies and G2
        /// depending on a cell of G1 give batch 0 = [G1] and batch 1 = [G2]. The loop ends on the
        /// first empty pass, so groups whose dependencies are never covered are left out of every
        /// batch.
        /// </summary>
        private List<TipPathGroupBatch> GetGroupPathBatchs(List<TipPathGroup> groups)
        {
            List<TipPathGroupBatch> batchs = new List<TipPathGroupBatch>();

            bool[] used = new bool[groups.Count];

            // 变成无限循环，直到能竖起来
            while (true)
            {
                TipPathGroupBatch batch = new TipPathGroupBatch();
                for (int i = 0; i < groups.Count; i++)
                {
                    if (used[i])
                    {
                        continue;
                    }

                    bool canAdd = true;
                    for (int j = 0; j < groups[i].DependCells.Count; j++)
                    {
                        ICell cell = groups[i].DependCells[j];
                        if (!IsInPathGroupBatch(cell, batchs))
                        {
                            canAdd = false;
                            break;
                        }
                    }

                    if (canAdd)
                    {
                        used[i] = true;
                        batch.Groups.Add(groups[i]);
                    }
                }

                if (batch.Groups.Count == 0)
                {
                    break;
                }

                batchs.Add(batch);
            }


            return batchs;
        }

        private void InitializeGroupPath()
        {
            List<TipPath> paths = GetPaths();
            List<TipPathGroup> groups = GetGroupPaths(paths);

            _GroupBatchs = GetGroupPathBatchs(groups);
        }

        /// <summary>
        /// Returns without animating when the cell's first destroyable chip has a group_index that
        /// UtilLayer does not report as mutex with ColorChipGroupIndex. Otherwise each chip in the
        /// cell's falling process plays the clip named by GetGravityAnimName for the cell's own
        /// gravity, a key that GameConfig also registers in AnimationDicts.
        /// </summary>
        void PlayCellTipAnimaiton(ICell cell)
        {
            if (cell.FirstDestroyableChip != null && !UtilLayer.GetInstance().IsMutex(cell.FirstDestroyableChip.Data.group_index, Match3Config.ColorChipGroupIndex))
                return;

            ICellChip[] chips = cell.FallingProcess.Chips;

            for (int i = 0; i < chips.Length; i++)
            {
                DisplayChip chipObj = DisplayContent.Inst.GetChipObj(chips[i]);
                
                if (chipObj != null)
                {
                    chipObj.AnimController.DoUnityAnim(GameConfig.Instance.GetGravityAnimName(cell.Gravity));
                }
            }
        }

        /// <summary>
        /// Runs when a cloud's move finishes. It plays cloud_close and waits for its length, then
        /// returns the particle to the ParticleManager cache and clears CloudParticle. With no
        /// Animation, for example when loading had not finished, it releases at once; if
        /// CloudParticle is already null it stops there.
        /// </summary>
        private IEnumerator ReleaseParticle(TipPath path, Animation aniamtion)
        {
            if(aniamtion != null)
            {
                aniamtion.Play("cloud_close");
                yield return new WaitForSeconds(aniamtion.GetClip("cloud_close").length);
            }

            if (path.CloudParticle == null)
                yield break;

            ParticleManager.GetInstance().AddCache(path.CloudParticle);
            path.CloudParticle = null;
        }

        /// <summary>
        /// pos is one step index shared by every path in the batch, so all paths advance together;
        /// null padding from InitData counts as a step but plays nothing, which delays that path.
        /// Example: paths of 3 and 5 entries take steps 0 to 4, and the loop stops at pos 5 when no
        /// path has an entry left.
        /// </summary>
        private IEnumerator PlayBatchTipAnimation(int index)
        {
            List<TipPathGroup> groups = _GroupBatchs[index].Groups;
            
            int pos = 0;

            // 所有的path都播放完，才能结束循环
            while (true)
            {
                
                bool isPlay = false;
                for (int i = 0; i < groups.Count; i++)
                {
                    List<TipPath> paths = groups[i].Paths;
                    for (int j = 0; j < paths.Count; j++)
                    {
                        TipPath path = paths[j];

                        // 在列表中，开始播放动作
                        if (pos < path.Path.Count)
                        {
                            isPlay = true;
                            ICell curCell = path.Path[pos];
                            // continue skips only this path for this step, so a padded path gets
                            // its cloud only at its first real cell.
                            if (curCell == null)
                                continue;

                            // 1. 播放闪烁动画
                            PlayCellTipAnimaiton(curCell);

                            // 2. 播放特效(单个)
                            if (path.CloudParticle == null)
                            {
                                // A cloud is created only while the path has none; it starts at
                                // the path's StartCell.
                                ParticleInstance instance = ParticleManager.GetInstance().GetParticleInstance("vfx_cloud", EParticleType.Other, LayerMask.NameToLayer("ChessBoard"));
                                instance.SetParent(Spawner.Inst.Root);
                                instance.SetScale(Vector3.one);
                                instance.SetPostion(LevelDisplayController.Inst.GetPos(paths[j].StartCell));

                                var aniamtion = default(Animation);
                                // Left and right gravity turn the cloud 90 degrees about z; up and
                                // down leave it unrotated.
                                if(path.Gravity == ESide.Side_Left || path.Gravity == ESide.Side_Right)
                                {
                                    instance.SetRotation(Quaternion.Euler(0f, 0f, 90f));
                                }
                                else
                                {
                                    instance.SetRotation(Quaternion.identity);
                                }

                                // The tween covers the entries left from this step, the current
                                // one included: with 4 remaining the duration is 4 × 1000 /
                                // GravityCloudSpeed, and leading nulls already passed add no time.
                                var move = instance.transform.DOMove(LevelDisplayController.Inst.GetPos(paths[j].EndCell), (path.Path.Count - pos) * 1000 / Match3Config.GravityCloudSpeed);
                                move.onComplete = delegate
                                {
                                    StartCoroutine(ReleaseParticle(path, aniamtion));
                                };

                                path.CloudParticle = instance;

                                // The load callback writes the same captured aniamtion variable
                                // that the onComplete closure reads, so ReleaseParticle receives
                                // the Animation found on load, or null if loading had not finished
                                // when the move ended.
                                instance.AddLoadedCallBack(delegate(ParticleInstance s)
                                {
                                    aniamtion = path.CloudParticle.GetComponentInChildren<Animation>();
                                    if (aniamtion != null)
                                    {
                                        aniamtion.Play("cloud_open");
                                    }
                                });
                            }

                        }
                    }
                }

                if (!isPlay)
                {
                    break;
                }

                yield return _WaitEveryCell;
                pos++;
            }
        }

        /// <summary>
        /// Rebuilds the batches once, then plays them forever, each batch finishing before the next
        /// begins, with GravityEndIntervalTime between rounds; only StopAllCoroutines ends it.
        /// </summary>
        private IEnumerator PlayTipAnimtion()
        {
            InitializeGroupPath();

            while (true)
            {
                for (int i = 0; i < _GroupBatchs.Count; i++)
                {
                    yield return StartCoroutine(PlayBatchTipAnimation(i));
                }

                yield return new WaitForSeconds(Match3Config.GravityEndIntervalTime);
            }
        }

        /// <summary>
        /// Killing each cloud's tween first keeps its onComplete from later starting
        /// ReleaseParticle. The clouds are released before _GroupBatchs is cleared, because that
        /// list is this class's only reference to them.
        /// </summary>
        private void StopTipAnimation()
        {
            for (int i = 0; i < _GroupBatchs.Count; i++)
            {
                List<TipPathGroup> groups = _GroupBatchs[i].Groups;
                for (int j = 0; j < groups.Count; j++)
                {
                    List<TipPath> paths = groups[j].Paths;
                    for (int k = 0; k < paths.Count; k++)
                    {   
                        if (paths[k].CloudParticle != null)
                        {
                            paths[k].CloudParticle.transform.DOKill();
                            ParticleManager.GetInstance().AddCache(paths[k].CloudParticle);
                            paths[k].CloudParticle = null;
                        }
                    }
                }
            }

            // Stops the tip loop together with any pending ReleaseParticle coroutines of this
            // component.
            StopAllCoroutines();
            _GroupBatchs.Clear();
        }


        public override void OnStart()
        {
            GameSingletonBase<CameraController>.Inst.OnBeginCameraMove += OnBeginCameraMove;
            GameSingletonBase<CameraController>.Inst.OnEndCameraMove += OnEndCameraMove;
            LevelLogicDelegate.Inst.OnWaitStateEnter += OnEnterWait;
            LevelLogicDelegate.Inst.OnWaitStateExit += OnExitWait;

            NeedTip = GetNeedTip();
            if (NeedTip)
            {
                StartCoroutine(PlayTipAnimtion());
            }
        }

        void OnExitWait()
        {

        }

        void OnEnterWait()
        {
            
        }

        /// <summary>
        /// Paths include only cells inside the board camera's area, so a camera move stops the tip
        /// here, and OnEndCameraMove rebuilds it for the new view.
        /// </summary>
        void OnBeginCameraMove()
        {
            StopTipAnimation();
        }

        void OnEndCameraMove()
        {
            NeedTip = GetNeedTip();
            if (NeedTip)
            {
                StartCoroutine(PlayTipAnimtion());
            }
        }


        /// <summary>
        /// A straight run of cells with one gravity, ordered from the furthest predecessor to the
        /// cell it was built from; Path may later gain leading nulls from TipPathGroup.InitData.
        /// </summary>
        class TipPath
        {
            public TipPath(ICell cell)
            {
                this.Gravity = cell.Gravity;
                this.InitializePath(cell);
            }
            public List<ICell> Path
            {
                get; private set;
            }

            public ICell StartCell
            {
                get; private set;
            }

            public ICell EndCell { get; private set; }

            // 临时变量
            public ParticleInstance CloudParticle;
            public ESide Gravity
            {
                get; private set;
            }

            /// <summary>
            /// Prepends each PreStraightCell while it lies inside the board camera's area and
            /// shares this path's gravity, stopping at the first that does not. StartCell is the
            /// furthest cell reached and EndCell the given cell; with no qualifying predecessor
            /// both are the same cell.
            /// </summary>
            private void InitializePath(ICell cell)
            {
                LinkedList<ICell> path = new LinkedList<ICell>();
                path.AddFirst(cell);


                var camera = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;

                while (cell.PreStraightCell != null && camera.Camera.ContainPos(cell.PreStraightCell.Pos))
                {
                    if (cell.PreStraightCell.Gravity == this.Gravity)
                    {
                        path.AddFirst(cell.PreStraightCell);
                        cell = cell.PreStraightCell;
                    }
                    else
                    {
                        break;
                    }
                }

                this.StartCell = path.First.Value;
                this.EndCell = path.Last.Value;

                this.Path = path.ToList();
            }
        }

        /// <summary>
        /// Paths with one gravity whose starts sit on neighbouring lines across the gravity axis;
        /// they are padded to a common start and share one list of dependency cells.
        /// </summary>
        class TipPathGroup
        {
            public TipPathGroup(TipPath path)
            {
                this.Paths = new List<TipPath>() { path };
                Gravity = path.Gravity;
                DependCells = new List<ICell>();
            }
            public List<TipPath> Paths
            {
                get; private set;
            }

            public ESide Gravity
            {
                get; private set;
            }

            // 依赖的Cell，有时候会被gravity转移错误的
            public List<ICell> DependCells
            {
                get; private set;
            }

            /// <summary>
            /// Prepends nulls so each path's first real cell waits for its distance from the
            /// group's furthest-back start along the gravity axis. Example with Side_Down: starts
            /// at Y 7 and Y 5 give maxP.Y 7, so the second path gets two nulls and begins two steps
            /// later. It then collects neighbours of each start whose gravity points into that
            /// start, such as a Side_Down cell directly above it.
            /// </summary>
            public void InitData()
            {
                var cb = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
                if (this.Gravity == ESide.Side_Down)
                {
                    Position maxP = new Position(-10000, -10000);
                    for (int i = 0; i < Paths.Count; i++)
                    {
                        if (Paths[i].StartCell.Pos.Y > maxP.Y)
                        {
                            maxP = Paths[i].StartCell.Pos;
                        }
                    }


                    for (int i = 0; i < Paths.Count; i++)
                    {
                        for (int j = maxP.Y; j > Paths[i].StartCell.Pos.Y; j--)
                        {
                            Paths[i].Path.Insert(0, null);
                        }
                    }
                }

                else if (this.Gravity == ESide.Side_Top)
                {
                    Position minP = new Position(10000, 10000);
                    for (int i = 0; i < Paths.Count; i++)
                    {
                        if (Paths[i].StartCell.Pos.Y < minP.Y)
                        {
                            minP = Paths[i].StartCell.Pos;
                        }
                    }


                    for (int i = 0; i < Paths.Count; i++)
                    {
                        for (int j = minP.Y; j < Paths[i].StartCell.Pos.Y; j++)
                        {
                            Paths[i].Path.Insert(0, null);
                        }
                    }
                }

                else if (this.Gravity == ESide.Side_Right)
                {
                    Position minP = new Position(10000, 10000);
                    for (int i = 0; i < Paths.Count; i++)
                    {
                        if (Paths[i].StartCell.Pos.X < minP.X)
                        {
                            minP = Paths[i].StartCell.Pos;
                        }
                    }


                    for (int i = 0; i < Paths.Count; i++)
                    {
                        for (int j = minP.X; j < Paths[i].StartCell.Pos.X; j++)
                        {
                            Paths[i].Path.Insert(0, null);
                        }
                    }
                }

                else if (this.Gravity == ESide.Side_Left)
                {
                    Position maxP = new Position(-10000, -10000);
                    for (int i = 0; i < Paths.Count; i++)
                    {
                        if (Paths[i].StartCell.Pos.X > maxP.X)
                        {
                            maxP = Paths[i].StartCell.Pos;
                        }
                    }

                    for (int i = 0; i < Paths.Count; i++)
                    {
                        for (int j = maxP.X; j > Paths[i].StartCell.Pos.X; j--)
                        {
                            Paths[i].Path.Insert(0, null);
                        }
                    }
                }

                // 找到相关的重力相反的方块
                for (int i = 0; i < Paths.Count; i++)
                {
                    Cell c = cb.GetCell(Paths[i].StartCell.Pos.Up, true);
                    if (c != null && c.Gravity == ESide.Side_Down)
                    {
                        this.DependCells.Add(c);
                    }

                    c = cb.GetCell(Paths[i].StartCell.Pos.Down, true);
                    if (c != null && c.Gravity == ESide.Side_Top)
                    {
                        this.DependCells.Add(c);
                    }

                    c = cb.GetCell(Paths[i].StartCell.Pos.Left, true);
                    if (c != null && c.Gravity == ESide.Side_Right)
                    {
                        this.DependCells.Add(c);
                    }

                    c = cb.GetCell(Paths[i].StartCell.Pos.Right, true);
                    if (c != null && c.Gravity == ESide.Side_Left)
                    {
                        this.DependCells.Add(c);
                    }
                }
            }


            public void AddPath(TipPath path)
            {
                this.Paths.Add(path);
            }

            /// <summary>
            /// Accepts a path with the same gravity whose start is exactly one column away (up or
            /// down gravity) or one row away (left or right) from any start already here; the other
            /// coordinate is not compared. Example: Side_Down starts at X 3 and X 5 join only if an
            /// X 4 path was added first.
            /// </summary>
            public bool IsSameGroupPath(TipPath path)
            {
                if (this.Gravity != path.Gravity)
                {
                    return false;
                }

                // 方向是上下
                if (this.Gravity == ESide.Side_Down || this.Gravity == ESide.Side_Top)
                {
                    for (int i = 0; i < this.Paths.Count; i++)
                    {
                        if (Math.Abs(Paths[i].StartCell.Pos.X - path.StartCell.Pos.X) == 1)
                        {
                            return true;
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < this.Paths.Count; i++)
                    {
                        if (Math.Abs(Paths[i].StartCell.Pos.Y - path.StartCell.Pos.Y) == 1)
                        {
                            return true;
                        }
                    }

                }

                return false;
            }
        }

        /// <summary>
        /// One step of the tip sequence; all of its groups play together in PlayBatchTipAnimation.
        /// </summary>
        class TipPathGroupBatch
        {
            public TipPathGroupBatch()
            {
                Groups = new List<TipPathGroup>();
            }
            public List<TipPathGroup> Groups { get; private set; }
        }
    }
}
