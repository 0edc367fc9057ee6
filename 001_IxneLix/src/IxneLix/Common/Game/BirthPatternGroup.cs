/*
 * Chooses which chip id, and sometimes a grade, to spawn from configured birth patterns.
 * BirthPatternGroupTables.Setup turns the config into one strategy object per EChipType. InitGroup
 * gives each pattern a cached choice that differs from every other pattern's, and InitRandom picks
 * uniformly. The birth-point groups pick by weight or in a repeating cycle, after filtering
 * candidates against existence and drop caps. The caps live in two dictionaries that Setup fills
 * and every birth-point group shares, while drop counts are kept on the ChessBoard. Call Setup,
 * then InitializeComplete, then the GetChipId overloads; Reset clears only the InitGroup choices.
 */
namespace IxneLix.Common.Game
{
    using System.Collections.Generic;
	using UnityEngine;
	using IxneLix.Common.Config;

    /// <summary>
    /// Addresses one pattern: Type selects the group in BirthPatternGroupTables, and ID is passed
    /// to that group's GetChipId as the pattern id.
    /// </summary>
    public class BirthPatternKey
    {
        public uint ID;
        public EChipType Type;
    }

    /// <summary>
    /// Base of every spawn strategy; Data is the config group whose birth_pattern list the
    /// subclasses read. Pattern ids are resolved two ways: the Init groups match pattern_id through
    /// GetBirthPattern, while the birth-point groups use the id as a list position.
    /// </summary>
    public abstract class BirthPatternGroup : PBDataHandler<PBBirthPatternGroup>
    {
        public BirthPatternGroup(PBBirthPatternGroup data) : base(data)
        { }

        /// <summary>
        /// Returns false when nothing can be spawned. excludeChipIds may be null to exclude
        /// nothing, and birthPoint is only read by the loop group.
        /// </summary>
        public abstract bool GetChipId(uint patternId, out uint chipId,
            out uint grade, List<uint> excludeChipIds, BirthPoint birthPoint);

        /// <summary>
        /// 获取Pattern
        /// </summary>
        /// <returns></returns>
        protected PBBirthPattern GetBirthPattern(uint patternId)
        {
            // Linear search on the pattern_id field, not on position; the first match wins, and
            // null means no pattern has that id.
            for (int i = 0; i < Data.birth_pattern.Count; i++)
            {
                if (Data.birth_pattern[i].pattern_id == patternId)
                {
                    return Data.birth_pattern[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Groups that keep state between calls override this; the base keeps none.
        /// </summary>
        public virtual void Reset()
        {

		}
    }

    /// <summary>
    /// Picks a chip once per pattern id and then keeps returning it, so repeated requests for the
    /// same pattern agree. A chip taken by one pattern is not offered to another until Reset.
    /// Example: patterns 1 and 2 both list chips A and B; if pattern 1 draws A, pattern 2 can only
    /// get B, and a third pattern listing only A and B fails.
    /// </summary>
    public class InitGroupBirthPatternGroup : BirthPatternGroup
    {
        /// <summary>
        /// Pattern id mapped to the chip chosen for it; this is consulted before any new draw.
        /// </summary>
        private Dictionary<uint, PBChipInfo> _chipInfoCaches = new Dictionary<uint, PBChipInfo>();
        /// <summary>
        /// Chip ids already handed to some pattern of this group.
        /// </summary>
        private List<uint> _useChipIds = new List<uint>();

        public InitGroupBirthPatternGroup(PBBirthPatternGroup data) : base(data)
        {}

        public override bool GetChipId(uint patternId, out uint chipId,
            out uint grade, List<uint> excludeChipIds, BirthPoint birthPoint)
        {
            chipId = 0;
            grade = 0;
            // First request for this pattern: build the candidate positions, draw one and cache
            // it.
            if (!_chipInfoCaches.ContainsKey(patternId))
            {
                var birthPattern = GetBirthPattern(patternId);
                if (birthPattern == null)
                {
                    return false;
                }
                // Positions in birthPattern.chips whose chip is neither already used nor excluded.
                List<int> canUseIndexs = new List<int>();
                for (int i = 0; i < birthPattern.chips.Count; i++)
                {
                    bool canContinue = false;
                    uint checkChipId = birthPattern.chips[i].chip_id;
                    // 检查初始化列表，不能生成初始化列表中的东西
                    for (int j = 0; j < _useChipIds.Count; j++)
                    {
                        if (_useChipIds[j] == checkChipId)
                        {
                            canContinue = true;
                            break;
                        }
                    }
                    if (canContinue)
                    {
                        continue;
                    }

                    // 检查排除列表，不能生成排除列表中的东西
                    if (excludeChipIds != null && excludeChipIds.Contains(checkChipId))
                    {
                        continue;
                    }

                    canUseIndexs.Add(i);
                }

                // Every chip is taken or excluded. Nothing is cached, so a later call with a
                // shorter exclude list can still succeed.
                if (canUseIndexs.Count == 0)
                {
                    return false;
                }
                // Uniform pick among the candidate positions; grade stays 0 for this group.
                var index = canUseIndexs[(int) GameSingletonBase<LevelController>.Inst.Random.NextInt((uint) canUseIndexs.Count)];
                var useInfo = birthPattern.chips[index];
                // Mark the chip as used so later patterns skip it, then cache it for this pattern.
                _useChipIds.Add(useInfo.chip_id);
                _chipInfoCaches.Add(patternId, useInfo);
                chipId = useInfo.chip_id;
                return true;
            }

            // Cached path: the earlier choice is never redrawn. If that chip is now excluded, the
            // call fails even when other chips in the pattern would be allowed, and chipId still
            // holds the cached id.
            chipId = _chipInfoCaches[patternId].chip_id;
            if (excludeChipIds != null && excludeChipIds.Contains(chipId))
            {
                return false;
            }
            return true;
        }

        public override void Reset()
        {
            // Fresh collections, so the next draws start with no used chips and no cached
            // patterns.
            _chipInfoCaches = new Dictionary<uint, PBChipInfo>();
            _useChipIds = new List<uint>();
		}
	}

	/// <summary>
	/// Stateless uniform pick from a pattern found by pattern_id, after removing excluded chips;
	/// grade is always 0.
	/// </summary>
	public class InitRandomBirthPatternGroup : BirthPatternGroup
	{
		public InitRandomBirthPatternGroup(PBBirthPatternGroup data) : base(data)
		{ }

		public override bool GetChipId(uint patternId, out uint chipId,
			out uint grade, List<uint> excludeChipIds, BirthPoint birthPoint)
		{
			chipId = 0;
			grade = 0;
			var birthPattern = GetBirthPattern(patternId);
			if (birthPattern == null)
			{
				return false;
			}
			if (birthPattern.chips.Count == 0)
			{
				return false;
			}

			// Count the allowed entries. Each entry carrying an excluded id is subtracted, which
			// matches the skip in the walk below.
			var totalCount = birthPattern.chips.Count;
			if (excludeChipIds != null)
			{
				for (int j = 0; j < birthPattern.chips.Count; j++)
				{
					if (excludeChipIds.Contains(birthPattern.chips[j].chip_id))
					{
						totalCount--;
					}
				}
			}

			// 不能生成的地方
			if (totalCount <= 0)
			{
				return false;
			}
			// Draw a rank among the allowed entries, then walk the list counting only allowed ones
			// until the rank is used up. Example: chips A, B, C with B excluded give totalCount 2;
			// a draw of 1 counts A (i becomes 0), skips B and stops at C (i becomes -1).
			var i = (int)GameSingletonBase<LevelController>.Inst.Random.NextInt((uint)totalCount);
			for (int j = 0; j < birthPattern.chips.Count; j++)
			{
				// 检查排除列表，不能生成排除列表中的东西
				if (excludeChipIds != null && excludeChipIds.Contains(birthPattern.chips[j].chip_id))
				{
					continue;
				}
				i--;
				if (i < 0)
				{
					chipId = birthPattern.chips[j].chip_id;
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Shared machinery for birth-point spawning. GetDropChips builds the candidate list for a
	/// pattern, the abstract selector picks from it, and successful picks of drop-capped chips are
	/// counted on the board. Here patternId is a position in Data.birth_pattern, not a pattern_id
	/// match.
	/// </summary>
	public abstract class BaseBirthPointPatternGroup : BirthPatternGroup
	{
		// 最大存在量
		private Dictionary<uint, int> _chipExistLimit;
		// 最大掉落量
		private Dictionary<uint, int> _chipMaxDropLimit;
		/// <summary>
		/// Ids of the fox chip and the fox energy chip, looked up once when the group is built and
		/// read by IsCanDrop.
		/// </summary>
		private uint _foxChipId;
		private uint _foxEnergyChipId;

		public BaseBirthPointPatternGroup(PBBirthPatternGroup data,
            Dictionary<uint, int> chipExistLimit,
            Dictionary<uint, int> chipMaxDropLimit) : base(data)
        {
            // The dictionaries are stored by reference, so all groups built with the same
            // dictionaries read one set of limits.
            _chipExistLimit = chipExistLimit;
            _chipMaxDropLimit = chipMaxDropLimit;

            _foxChipId = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_Fox).chip_id;
            _foxEnergyChipId = SingletonBase<PBChipsManager>.GetInstance().GetChipByType(EChipType.CT_FoxEnergy).chip_id;
        }

        /// <summary>
        /// Selector each subclass implements; chips arrives already stripped of excluded ids by
        /// GetDropChips.
        /// </summary>
        public abstract bool GetChipId(List<PBChipInfo> chips, uint patternId, out uint chipId,
                                       out uint grade, BirthPoint birthPoint);

		/// <summary>
		/// Refuses a chip when any cap applies. Fox energy is only spawned while the level goal
		/// still needs fox chips. A chip with an existence limit stops once the board holds that
		/// many. A chip with a drop limit stops once the board's drop count reaches it. Example: a
		/// drop cap of 3 with HasDropNumDict showing 3 refuses the chip; a chip absent from that
		/// dictionary counts as 0 dropped.
		/// </summary>
		protected bool IsCanDrop(PBChipInfo chip)
		{
			// 狐狸能量相关的判断
			if (chip.chip_id == _foxEnergyChipId && GameSingletonBase<LevelController>.Inst.Level.LevelGoal.GetNeedNum(_foxChipId) <= 0)
            {
                return false;
            }
            // 场上存在限制
            if (_chipExistLimit.ContainsKey(chip.chip_id) && GameSingletonBase<LevelController>.Inst.Level.ChessBoard.GetChipCount(chip.chip_id) >= _chipExistLimit[chip.chip_id])
            {
                return false;
            }
            // 最多掉落限制
            if (_chipMaxDropLimit.ContainsKey(chip.chip_id))
            {
                var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
                var hasDropNumDict = chessBoard.HasDropNumDict;
                var dropNum = hasDropNumDict.ContainsKey(chip.chip_id) ? hasDropNumDict[chip.chip_id] : 0;
                if (dropNum >= _chipMaxDropLimit[chip.chip_id])
                {
                    return false;
                }
			}
			return true;
		}

		public override bool GetChipId(uint patternId, out uint chipId,
			out uint grade, List<uint> excludeChipIds, BirthPoint birthPoint)
		{
            // On success, bump the board's drop counter, but only for capped chips. IsCanDrop
            // compares against this counter, so without the bump a capped chip would never reach
            // its cap.
            if (GetChipId(GetDropChips(patternId, excludeChipIds), patternId, out chipId, out grade, birthPoint))
            {
                if (_chipMaxDropLimit.ContainsKey(chipId))
                {
                    var chessBoard = GameSingletonBase<LevelController>.Inst.Level.ChessBoard;
                    var hasDropNumDict = chessBoard.HasDropNumDict;
                    if (hasDropNumDict.ContainsKey(chipId))
                    {
                        hasDropNumDict[chipId]++;
                    }
                    else
                    {
                        hasDropNumDict.Add(chipId, 1);
                    }
                }
                return true;
            }
            return false;
		}

        public override void Reset()
        {
            base.Reset();
		}

        /// <summary>
        /// Candidates for the pattern at position patternId, with excluded ids and anything
        /// IsCanDrop refuses removed.
        /// </summary>
        protected virtual List<PBChipInfo> GetDropChips(uint patternId, List<uint> excludeChipIds)
        {
            var birthPattern = Data.birth_pattern[(int) patternId];
            List<PBChipInfo> canDropChips = new List<PBChipInfo>();
            for (int i = 0; i < birthPattern.chips.Count; i++)
            {
                // 检查排除列表，不能生成排除列表中的东西
                if (excludeChipIds != null && excludeChipIds.Contains(birthPattern.chips[i].chip_id))
                {
                    continue;
                }
                if (!IsCanDrop(birthPattern.chips[i]))
                {
                    continue;
                }
                canDropChips.Add(birthPattern.chips[i]);
            }
            return canDropChips;
        }
	}

    /// <summary>
    /// Weighted birth-point group whose pool can be widened with chips from the block groups. Once
    /// BlockBirthPatternGroups is set, every chip that passes the filters joins the pool, from
    /// every pattern in those groups regardless of patternId. The group's own pattern follows, and
    /// all of them compete by weight.
    /// </summary>
    public class BirthPointPatternGroup : BirthPointWeightPatternGroup
	{
        /// <summary>
        /// Assigned by BirthPatternGroupTables.InitializeComplete; while it is null, only the
        /// group's own pattern is used.
        /// </summary>
        public List<PBBirthPatternGroup> BlockBirthPatternGroups { get; set; }

		public BirthPointPatternGroup(PBBirthPatternGroup data, Dictionary<uint, int> chipExistLimit,
            Dictionary<uint, int> chipMaxDropLimit) : base(data, chipExistLimit, chipMaxDropLimit)
        {
            
        }

		protected override List<PBChipInfo> GetDropChips(uint patternId, List<uint> excludeChipIds)
        {
            List<PBChipInfo> canDropChips = null;
            if (BlockBirthPatternGroups != null)
            {
                for (int i = 0; i < BlockBirthPatternGroups.Count; i++)
                {
                    var birthPatterns = BlockBirthPatternGroups[i].birth_pattern;
                    for (int j = 0; j < birthPatterns.Count; j++)
                    {
                        var birthPattern = birthPatterns[j];
                        for (int k = 0; k < birthPattern.chips.Count; k++)
                        {
                            var chip = birthPattern.chips[k];
                            if (excludeChipIds != null && excludeChipIds.Contains(chip.chip_id))
                            {
                                continue;
                            }
                            if (!IsCanDrop(chip))
                            {
                                continue;
                            }
                            // Created lazily: if no block chip survives, the list stays null and
                            // the plain pattern pool is returned below.
                            if (canDropChips == null)
                            {
                                canDropChips = new List<PBChipInfo>();
                            }
                            canDropChips.Add(chip);
                        }
					}
                }
            }
            if (canDropChips != null)
            {
                // 遍历一个Pattern
                canDropChips.AddRange(base.GetDropChips(patternId, excludeChipIds));
                return canDropChips;
            }
            return base.GetDropChips(patternId, excludeChipIds);
        }
	}

    /// <summary>
    /// Picks from the candidate pool with probability proportional to each chip's weight.
    /// </summary>
    public class BirthPointWeightPatternGroup : BaseBirthPointPatternGroup
    {
        public BirthPointWeightPatternGroup(PBBirthPatternGroup data,
                                            Dictionary<uint, int> chipExistLimit,
                                            Dictionary<uint, int> chipMaxDropLimit) : base(data, chipExistLimit, chipMaxDropLimit)
        {
        }

        public override bool GetChipId(List<PBChipInfo> chips, uint patternId, out uint chipId,
                                       out uint grade, BirthPoint birthPoint)
        {
            chipId = 0;
            grade = 0;
            // 随机池中为空
            if (chips.Count == 0)
            {
                return false;
            }
            // 获得权重之和
            uint totalWeight = 0;
            for (int i = 0; i < chips.Count; i++)
            {
                totalWeight += chips[i].weight;
            }
            // All weights are zero, so no chip can be drawn.
            if (totalWeight == 0)
            {
                return false;
            }

            // 获得随机值
            uint randomNum = GameSingletonBase<LevelController>.Inst.Random.NextInt(totalWeight);

            PBChipInfo chipInfo = null;
            // Walk a running total and take the first chip whose total exceeds the draw, skipping
            // zero weights. Example: weights 2, 0, 3 give a total of 5; a draw of 2 passes the
            // first chip (2 is not above 2), skips the second and lands on the third (5 > 2).
            totalWeight = 0;
            // 随机概率
            for (int i = 0; i < chips.Count; i++)
            {
                if (chips[i].weight == 0)
                {
                    continue;
                }
                totalWeight += chips[i].weight;
                if (totalWeight > randomNum)
                {
                    chipInfo = chips[i];
                    break;
                }
            }
            chipId = chipInfo.chip_id;
            // A positive configured grade is not used directly but passed as the bound to NextInt,
            // so the grade is random; zero gives 0. The loop group returns the stored grade
            // unchanged.
            grade = chipInfo.grade > 0 ? GameSingletonBase<LevelController>.Inst.Random.NextInt(chipInfo.grade) : 0;
            return true;
        }
    }

	/// <summary>
	/// Cycles through a pattern's chips in order, resuming after the last chip it returned and
	/// skipping chips that IsCanDrop refuses.
	/// </summary>
	public class BirthPointLoopPatternGroup : BaseBirthPointPatternGroup
	{
        // 记录循环的坐标
        private int[] _loopIndexs;

		public BirthPointLoopPatternGroup(PBBirthPatternGroup data,
										  Dictionary<uint, int> chipExistLimit,
										  Dictionary<uint, int> chipMaxDropLimit) : base(data, chipExistLimit, chipMaxDropLimit)
		{
            // One cursor per pattern position, used when no BirthPoint is given. With a
            // BirthPoint, the cursor is the point's own LoopIndex, so each point cycles
            // independently.
            _loopIndexs = new int[data.birth_pattern.Count];
		}

		/// <summary>
		/// Only removes excluded ids; the cap checks happen while cycling in GetChipId. Without
		/// exclusions, the pattern's own chip list is returned rather than a new list.
		/// </summary>
		protected override List<PBChipInfo> GetDropChips(uint patternId, List<uint> excludeChipIds)
		{
			if (excludeChipIds == null)
			{
				return Data.birth_pattern[(int)patternId].chips;
			}

			// 通过排除列表准备池子
			var birthPattern = Data.birth_pattern[(int)patternId];
			List<PBChipInfo> chips = new List<PBChipInfo>();
			for (int i = 0; i < birthPattern.chips.Count; i++)
			{
				if (excludeChipIds.Contains(birthPattern.chips[i].chip_id))
				{
					continue;
				}
				chips.Add(birthPattern.chips[i]);
			}
			return chips;
		}

		/// <summary>
		/// patternId indexes _loopIndexs, so it must be below the number of patterns the group was
		/// built with.
		/// </summary>
		private int GetLoopIndex(uint patternId, BirthPoint birthPoint)
		{
			if (birthPoint == null)
			{
				return _loopIndexs[patternId];
			}
			return birthPoint.LoopIndex;
		}
		private void SetLoopIndex(uint patternId, BirthPoint birthPoint, int newIndex)
		{
			if (birthPoint == null)
			{
				_loopIndexs[patternId] = newIndex;
			}
			else
			{
				birthPoint.LoopIndex = newIndex;
			}
		}

		public override bool GetChipId(List<PBChipInfo> chips, uint patternId, out uint chipId,
									   out uint grade, BirthPoint birthPoint)
		{
			// Start at the cursor, try each chip once with wrap-around, and move the cursor to the
			// slot after the chip returned. Example: three chips, cursor 2, chip 2 refused and
			// chip 0 allowed, so chip 0 is returned and the cursor becomes 1. With exclusions the
			// cursor indexes the filtered list, so positions shift when the exclude list changes.
			// An empty pool skips the loop and fails.
			int index = GetLoopIndex(patternId, birthPoint);
			// 循环一次Chip
			for (int i = 0; i < chips.Count; i++)
			{
				int curIndex = (index + i) % chips.Count;
				PBChipInfo chip = chips[curIndex];
				// 添加额外的处理
				if (IsCanDrop(chip))
				{
					chipId = chip.chip_id;
					grade = chip.grade;
					int newIndex = curIndex + 1;
					if (newIndex >= chips.Count)
					{
						newIndex = 0;
					}
					SetLoopIndex(patternId, birthPoint, newIndex);
					return true; 
				}
			}
			// No chip passed, and the cursor is left where it was.
			chipId = 0;
			grade = 0;
			return false;
		}
	}

	/// <summary>
	/// Builds and owns the spawn groups and routes each GetChipId overload to one of them by
	/// EChipType.
	/// </summary>
	public class BirthPatternGroupTables
	{
		// GroupTable表
		private Dictionary<EChipType, BirthPatternGroup> _birthPatternGroupDicts;
		/// <summary>
		/// Config patterns carrying a pattern_type, regrouped in Setup into the birth-point groups.
		/// </summary>
		private List<PBBirthPattern> _dropBirthPatterns;
		private List<PBBirthPatternGroup> _birthPatternGroups;
		// Chip存在数量
		private Dictionary<uint, int> _chipExistLimit;
		// Chip最大掉落量
		private Dictionary<uint, int> _chipMaxDropLimit;
		// 阻挡物生成表
		private List<PBBirthPatternGroup> _blockBirthPatternGroups;

		public BirthPatternGroupTables()
		{
		}

		/// <summary>
		/// Rebuilds all groups from config. Keys must be unique, so two config groups with the same
		/// Init type make Dictionary.Add throw ArgumentException.
		/// </summary>
		public void Setup(List<PBBirthPattern> dropBirthPatterns, List<PBBirthPatternGroup> birthPatternGroups)
		{
			_dropBirthPatterns = dropBirthPatterns;
			_birthPatternGroups = birthPatternGroups;
			_birthPatternGroupDicts = new Dictionary<EChipType, BirthPatternGroup>();
			_chipExistLimit = new Dictionary<uint, int>();
			_chipMaxDropLimit = new Dictionary<uint, int>();
			_blockBirthPatternGroups = new List<PBBirthPatternGroup>();
			for (var i = 0; i < _birthPatternGroups.Count; i++)
			{
				var group = _birthPatternGroups[i];
				switch (group.birth_type)
				{
					case EChipType.CT_InitGroup:
						_birthPatternGroupDicts.Add(EChipType.CT_InitGroup,
							new InitGroupBirthPatternGroup(group));
						break;
					case EChipType.CT_InitRandom:
						_birthPatternGroupDicts.Add(EChipType.CT_InitRandom,
							new InitRandomBirthPatternGroup(group));
						break;
					case EChipType.CT_HairBall:
					case EChipType.CT_FoxEnergy:
					case EChipType.CT_Block:
					case EChipType.CT_Collection:
						// Block-type groups feed the shared cap dictionaries: for every chip in
						// the pattern, max_drop becomes a drop cap and link becomes an existence
						// cap. A later pattern naming the same chip overwrites the earlier cap.
						for (var j = 0; j < group.birth_pattern.Count; j++)
						{
							var birthPattern = group.birth_pattern[j];
							var chips = birthPattern.chips;
							// 阻挡生成的最大数量记录
							if (birthPattern.max_drop > 0)
							{
								for (var k = 0; k < chips.Count; k++)
								{
									_chipMaxDropLimit[chips[k].chip_id] = birthPattern.max_drop;
								}
							}
							// 存在数量记录
							if (birthPattern.link > 0)
							{
								for (var k = 0; k < chips.Count; k++)
								{
									_chipExistLimit[chips[k].chip_id] = birthPattern.link;
								}
							}
						}
						// Kept whole so that InitializeComplete can add their chips to the
						// CT_BirthPoint pool.
						_blockBirthPatternGroups.Add(group);
						break;
					case EChipType.CT_None:
					case EChipType.CT_Henhouse: // 跳过母鸡的生成
						break;
					default:
						// Any other birth type is logged and gets no group, so a later lookup by
						// that type throws KeyNotFoundException.
						Debug.LogError(group.birth_type + " Birth No Handle");
						break;
				}
			}
			// Drop patterns are split by pattern_type into three synthetic groups, and other types
			// are ignored. A pattern's position in its synthetic group is the id the birth-point
			// groups index by, so pattern_id for these types must follow that order, with the
			// first pattern of a type as id 0.
			var colorBirthPatternGroup = new PBBirthPatternGroup();
			var birthPointWeightPatternGroup = new PBBirthPatternGroup();
            var birthPointLoopPatternGroup = new PBBirthPatternGroup();
			// 重新规划阻挡供掉落使用的生成表
			for (var i = 0; i < _dropBirthPatterns.Count; i++)
			{
				switch (_dropBirthPatterns[i].pattern_type)
				{
					case EChipType.CT_BirthPoint:
						colorBirthPatternGroup.birth_pattern.Add(_dropBirthPatterns[i]);
						break;
					case EChipType.CT_BirthPointWeight:
						birthPointWeightPatternGroup.birth_pattern.Add(_dropBirthPatterns[i]);
						break;
					case EChipType.CT_BirthPointLoop:
						birthPointLoopPatternGroup.birth_pattern.Add(_dropBirthPatterns[i]);
						break;
				}
			}
            // CT_Color and CT_BirthPoint are two separate objects over the same patterns. Only the
            // CT_BirthPoint one receives the block groups in InitializeComplete, so CT_Color draws
            // from the color pattern alone.
            _birthPatternGroupDicts.Add(EChipType.CT_Color, new BirthPointPatternGroup(colorBirthPatternGroup, _chipExistLimit, _chipMaxDropLimit));
            _birthPatternGroupDicts.Add(EChipType.CT_BirthPoint, new BirthPointPatternGroup(colorBirthPatternGroup, _chipExistLimit, _chipMaxDropLimit));
			_birthPatternGroupDicts.Add(EChipType.CT_BirthPointWeight, new BirthPointWeightPatternGroup(birthPointWeightPatternGroup, _chipExistLimit, _chipMaxDropLimit));
            _birthPatternGroupDicts.Add(EChipType.CT_BirthPointLoop, new BirthPointLoopPatternGroup(birthPointLoopPatternGroup, _chipExistLimit, _chipMaxDropLimit));
		}

		/// <summary>
		/// 正常掉落色子
		/// </summary>
		public void GetChipId(out uint chipId, out uint grade)
		{
			// Pattern 0 of the color group with no exclusions. The success flag is dropped, so a
			// failed draw shows only as chipId 0.
			_birthPatternGroupDicts[EChipType.CT_Color].
                   GetChipId(0, out chipId, out grade, null, null);
        }

		/// <summary>
		/// 正常掉落色子中的一个生成Pattern
		/// </summary>
		public bool GetChipId(out uint chipId, out uint grade, List<uint> excludeChips)
		{
			// Same pattern 0, but through the CT_BirthPoint group, which after InitializeComplete
			// also offers block chips.
			return _birthPatternGroupDicts[EChipType.CT_BirthPoint].
				GetChipId(0, out chipId, out grade, excludeChips, null);
		}

		public bool GetChipId(BirthPatternKey key, out uint chipId, out uint grade, List<uint> excludeChips)
		{
			// key.ID is a pattern_id for the Init groups but a list position for the birth-point
			// groups.
			return _birthPatternGroupDicts[key.Type].GetChipId(key.ID, out chipId, out grade, excludeChips, null);
		}

		public bool GetChipId(List<PBBirthPattern> initBirthPatterns, out uint chipId,
			out uint grade, List<uint> excludeChips)
		{
			// Tries the patterns in list order and returns the first that yields a chip; later
			// patterns are only consulted after a failure.
			for (var i = 0; i < initBirthPatterns.Count; i++)
			{
				if (_birthPatternGroupDicts[initBirthPatterns[i].pattern_type].
						GetChipId(initBirthPatterns[i].pattern_id, out chipId, out grade, excludeChips, null))
				{
					return true;
				}
			}
			chipId = 0;
			grade = 0;
			return false;
		}

		public bool GetChipId(BirthPoint birthPoint, out uint chipId, out uint grade)
		{
			// Uses the birth point's own pattern and passes the point along, so a loop group keeps
			// its cursor on the point.
			return _birthPatternGroupDicts[birthPoint.Data.pattern_type].
				GetChipId(birthPoint.Data.pattern_id, out chipId, out grade, null, birthPoint);
		}

		public void Reset()
		{
			// Of the groups Setup builds, only InitGroup clears anything here; loop cursors
			// remain, and drop counts live on the ChessBoard.
			foreach (var group in _birthPatternGroupDicts)
			{
				group.Value.Reset();
			}
		}

		public void InitializeComplete()
		{
			// 生成池子的初始化
			var birthPointPatternGroup = _birthPatternGroupDicts[EChipType.CT_BirthPoint] as BirthPointPatternGroup;
            // Hands over the list itself; before this call the CT_BirthPoint pool holds only the
            // color pattern.
            birthPointPatternGroup.BlockBirthPatternGroups =  _blockBirthPatternGroups;
		}
	}
}
