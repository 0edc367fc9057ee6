/*
 * Tracks a level's remaining moves and how many of each goal chip are still needed. Both come from
 * saved recovery data when present, or else from the level config. Setup must run first, since the
 * other members read _needCollectGoals and _leftSteps. Board code asks IsCanCollect or IsGoal,
 * then Collect decrements the matching count, letting bonus chips fall back to a shared bonus
 * goal. Each change goes out as a client event, to OnLevelGoalCollect subscribers and into the
 * replay log. Step use and step rewards likewise update the count, the UI events and the replay
 * log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using UnityEngine.Assertions;
using IxneLix.Common.Game.Display;

namespace IxneLix.Common.Game
{
    public class LevelGoal : PBDataHandler<PBLevelGoal>
    {
        private UInt32 _leftSteps;
        /// <summary>
        /// Maps a goal chip id to how many are still needed. Bonus chips that are not goals
        /// themselves count against the key Match3Config.GoalBonusChipId.
        /// </summary>
        private Dictionary<UInt32, UInt32> _needCollectGoals = new Dictionary<UInt32, UInt32>();

        public LevelGoal(PBLevelGoal data)
            :base(data)
        {

        }

        public UInt32 LeftSteps { get { return _leftSteps; } }
        /// <summary>
        /// Moves used so far. UseSteps increments it only outside settlement.
        /// </summary>
        public UInt32 Steps { get; private set; }

        /// <summary>
        /// In the recovery branch, restored counts are announced to the UI with one event per goal
        /// and no animation; the config branch pushes no events. Dictionary.Add throws if the same
        /// chip id appears twice.
        /// </summary>
        public void Setup()
        {
            PBRecoverData recover = SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData();
            if(recover != null)
            {
                _leftSteps = recover.left_steps;
                Steps = recover.use_steps;
                MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(GameEventID.E_Game_LevelUseStep, _leftSteps);

                for(int i = 0; i < recover.left_collections.Count; ++i)
                {
                    PBCollection collection = recover.left_collections[i];
                    _needCollectGoals.Add(collection.chip_id, collection.number);

                    ClientEventHelper.PushEvent(GameEventID.E_Game_LevelCollectGoal, collection.chip_id, _needCollectGoals[collection.chip_id], false);
                }
            }
            else
            {
                for (int i = 0; i < Data.collections.Count; ++i)
                    _needCollectGoals.Add(Data.collections[i].chip_id, Data.collections[i].number);
                _leftSteps = Data.limit_steps;
            }
        }
        
        /// <summary>
        /// Unlike GetCollectId, this returns 0 for a multi-grade chip above grade 0 that has no
        /// downgrade id. Such a chip is not collectable until its last grade: a grade-2 one returns
        /// 0, while at grade 0 it falls through to its collapsed or own id.
        /// </summary>
        UInt32 GetCanCollectChipId(ICellChip chip)
        {
            if (chip.Data.downgrade_chip_id > 0 && chip.Grade > 0)
                return chip.Data.downgrade_chip_id;
            else if (chip.MultiGrade && chip.Grade > 0)
                return 0;
            else if (chip.Data.collapsed_chip_id > 0)
                return chip.Data.collapsed_chip_id;
            else
                return chip.ChipId;
        }
        public UInt32 GetCollectId(ICellChip chip)
        {
            if (chip.Data.downgrade_chip_id > 0 && chip.Grade > 0)
                return chip.Data.downgrade_chip_id;
            else if (chip.Data.collapsed_chip_id > 0)
                return chip.Data.collapsed_chip_id;
            else
                return chip.ChipId;
        }
        public List<UInt32> GetCollectChipIds()
        {
            List<UInt32> ids = new List<UInt32>();
            for(int i = 0; i < Data.collections.Count; ++i)
            {
                UInt32 chipId = Data.collections[i].chip_id;
                if (_needCollectGoals[chipId] > 0)
                    ids.Add(chipId);
            }
            return ids;
        }

        /// <summary>
        /// True when the id has a positive remaining count. It is also true when the id is a bonus
        /// chip and the shared bonus goal still needs some, so a bonus with its own finished entry
        /// can still count toward the bonus goal.
        /// </summary>
        bool IsContain(UInt32 collectId)
        {
            if(_needCollectGoals.ContainsKey(collectId) && _needCollectGoals[collectId] > 0)
            {
                return true;
            }
            else if (SingletonBase<PBChipsManager>.GetInstance().IsBonus(collectId)
                && _needCollectGoals.ContainsKey(Match3Config.GoalBonusChipId)
                && _needCollectGoals[Match3Config.GoalBonusChipId] > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// IsGoal uses GetCollectId, which skips the multi-grade rule, while IsCanCollect uses the
        /// stricter id. A multi-grade chip above grade 0 can therefore be a goal yet not
        /// collectable now.
        /// </summary>
        public bool IsGoal(ICellChip chip)
        {
            UInt32 collectId = GetCollectId(chip);
            return IsContain(collectId);
        }
        public bool IsCanCollect(ICellChip chip)
        {
            UInt32 chipId = GetCanCollectChipId(chip);
            return IsContain(chipId);
        }

        public void Collect(ICellChip chip, Position collectPos, int collectOrder)
        {
            UInt32 chipId = GetCanCollectChipId(chip);
            if (IsContain(chipId))
            {
                // Redirect to the shared bonus goal only when the chip's own entry is missing or
                // already zero; a bonus chip that is itself a goal with count left decrements its
                // own entry first. Example: with goals {bonus key: 3}, collecting a bonus chip
                // absent from the map changes the bonus key from 3 to 2.
                if((!_needCollectGoals.ContainsKey(chipId) || _needCollectGoals[chipId] == 0)
                    && SingletonBase<PBChipsManager>.GetInstance().IsBonus(chipId)
                    && _needCollectGoals.ContainsKey(Match3Config.GoalBonusChipId))
                {
                    chipId = Match3Config.GoalBonusChipId;
                }

                // IsContain passed, and a redirect happens only when the bonus entry was positive,
                // so the chosen entry is above zero before this decrement.
                _needCollectGoals[chipId] -= 1;
                RaiseLevelGoalCollect(chip, chipId, _needCollectGoals[chipId], collectPos, collectOrder);
                if (_needCollectGoals[chipId] == 0)
                {
                    // The sound call is told whether this completion finished every goal.
                    Match3Sound.PlayGoalCompleted(IsAllCollected());
                }
            }
        }
        /// <summary>
        /// Uses GetCollectId, so a multi-grade chip maps to its collapsed or own id here. Ids with
        /// no entry are ignored, and the UI event is pushed without a collect animation.
        /// </summary>
        public void AddCollectNum(ICellChip chip, UInt32 num)
        {
            UInt32 chipId = GetCollectId(chip);
            if (_needCollectGoals.ContainsKey(chipId))
            {
                _needCollectGoals[chipId] += num;
                if (_needCollectGoals[chipId] == 0)
                {
                    NewbieBI.RecordFinishTarger();
                }
                ClientEventHelper.PushEvent(GameEventID.E_Game_LevelCollectGoal, chipId, _needCollectGoals[chipId], false);
            }
        }
        /// <summary>
        /// Only goals listed in Data.collections are checked, so the shared bonus key counts only
        /// if it is listed there.
        /// </summary>
        public bool IsAllCollected()
        {
            for(int i = 0; i < Data.collections.Count; ++i)
            {
                if (_needCollectGoals[Data.collections[i].chip_id] > 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Falls back to the shared bonus goal for bonus chips without their own entry. Anything
        /// else returns 0, so unknown ids read as already done.
        /// </summary>
        public UInt32 GetNeedNum(UInt32 collectChipId)
        {
            UInt32 num;
            if (_needCollectGoals.TryGetValue(collectChipId, out num))
            {
                return num;
            }
            else if(SingletonBase<PBChipsManager>.GetInstance().IsBonus(collectChipId))
            {
                if (_needCollectGoals.TryGetValue(Match3Config.GoalBonusChipId, out num))
                {
                    return num;
                }
            }

            return 0;
        }

        public bool IsCanUseSteps()
        {
            return _leftSteps != 0;
        }

        public void UseSteps()
        {
            _leftSteps--;
            // Inside settlement the move counter and replay log are left alone, but _leftSteps
            // still drops and the UI event is still pushed.
            if (!SingletonDestroyOnLoad<FSMManager>.Inst.HasInSettlement)
            {
                Steps++;
                GameSingletonBase<LevelController>.Inst.ReplayLog.UpdateLeftStep(_leftSteps);
            }
            MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(GameEventID.E_Game_LevelUseStep, _leftSteps);
        }

        //步数奖励
        public void AddSteps(UInt32 steps)
        {
            // Unlike UseSteps, this writes the replay log whether or not settlement is running.
            _leftSteps += steps;
            MonoBehaviourSingle<ClientEventManager>.instance.PushImmediateEvent(GameEventID.E_Game_LevelAddSteps, _leftSteps);
            GameSingletonBase<LevelController>.Inst.ReplayLog.UpdateLeftStep(_leftSteps);
        }

        public event LevelGoalCollect OnLevelGoalCollect;
        /// <summary>
        /// Subscribers get the chip, the resolved goal id and the new remaining count. The fuller
        /// client event below also carries the UI start point, board position, order and the chip's
        /// own id.
        /// </summary>
        void RaiseLevelGoalCollect(ICellChip chip, UInt32 chipId, UInt32 num, Position collectPos, int collectOrder)
        {
            if (OnLevelGoalCollect != null)
            {
                OnLevelGoalCollect(chip, chipId, num);
            }

            // The UI start point is looked up only when the chip's data asks for a collect
            // animation; otherwise it stays at 0,0. chip.Cell.Pos is read below in either case, so
            // chip and its cell must be non-null.
            var playAnim = chip != null && chip.Data.collect_anim;
            var fromX = 0f;
            var fromY = 0f;
            if (playAnim)
            {
                var pos = GameSingletonBase<LevelDisplayController>.Inst.GetUIPos(collectPos);
                fromX = pos.x;
                fromY = pos.y;
            }

            if (num == 0) NewbieBI.RecordFinishTarger();
            ClientEventHelper.PushEvent(GameEventID.E_Game_LevelCollectGoal, chipId, num, playAnim, fromX, fromY, 
                chip.Cell.Pos.X, chip.Cell.Pos.Y, collectOrder, chip.ChipId);

            //记录收集物剩余数量到replay
            List<UInt32> collectLeftNum = new List<UInt32>();
            // Remaining counts are written in config order, so replay entries line up with
            // Data.collections by index.
            for (int i = 0; i < Data.collections.Count; ++i)
            {
                collectLeftNum.Add(_needCollectGoals[Data.collections[i].chip_id]);
            }
            GameSingletonBase<LevelController>.Inst.ReplayLog.UpdateLeftGoals(collectLeftNum);
        }

        /// <summary>
        /// Goes through GetNeedNum, so a configured goal missing from the map reports 0 instead of
        /// throwing.
        /// </summary>
        public List<PBCollection> GetLeftCollection()
        {
            List<PBCollection> pbCollectionList = new List<PBCollection>();
            for(int i = 0; i < Data.collections.Count; ++i)
            {
                UInt32 chipId = Data.collections[i].chip_id;
                pbCollectionList.Add(new PBCollection() { chip_id = chipId, number = GetNeedNum(chipId) });
            }
            return pbCollectionList;
        }

        public void AddScore(Position pos, int score)
        {
        }
    }
}
