/*
 * Chooses the seed for a level's random generator and counts every draw so a session can be
 * resumed. Setup picks the seed in priority order: a replay log's seed, then a recovery seed
 * followed by replaying the saved number of draws. After those come a fixed config seed, an unused
 * alternative seed, and finally a random nonzero value. Used alternative seeds are remembered per
 * level id in a static map, so repeated plays of a level go through the candidates before any
 * repeat.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class LevelRandom : PBDataHandler<PBSeedInfo>
    {
        /// <summary>
        /// Per level id, the alternative seeds already handed out. The field is static, so it
        /// persists across LevelRandom instances for the process lifetime and is cleared per level
        /// once every candidate is used.
        /// </summary>
        private static Dictionary<string, List<uint>> sUsedSeeds = new Dictionary<string, List<uint>>();

        protected MtRandom _random;
        protected uint _seed;

        /// <summary>
        /// Number of NextInt calls since setup. After recovery it equals the saved use_times,
        /// because the fast-forward draws also go through NextInt.
        /// </summary>
        protected uint _useTimes;

        public LevelRandom(PBSeedInfo data)
            :base(data)
        {

        }

        public uint Seed { get { return _seed; } }
        public uint UseTimes { get { return _useTimes; } }

        public void Setup(string levelId)
        {
            var log = SingletonBase<GlobalProfileData>.GetInstance().GetReplayLogData();
            if (log != null)
            {
                _seed = log.seed;
                _random = new MtRandom(_seed);
            }
            else
            {
                var recover = SingletonBase<GlobalProfileData>.GetInstance().GetRecoverData();
                if (recover != null)
                {
                    _seed = recover.seed;
                    _random = new MtRandom(_seed);

                    // Draws and discards recover.use_times values so the generator resumes where
                    // the saved session stopped.
                    for (int i = 0; i < recover.use_times; ++i)
                    {
                        NextInt(1);
                    }
                }
                else
                {
                    _seed = 0;

                    //固定种子
                    if (Data.fixed_seed != 0)
                    {
                        _seed = Data.fixed_seed;
                        Debug.LogError("关卡种子信息需要重新刷新");
                    }

                    //备选种子
                    else if (Data.alternative_seed != null && Data.alternative_seed.Count > 0)
                    {
                        // A seed_num larger than the list is only logged; the loops below stop at
                        // the list length either way.
                        if (Data.seed_num > Data.alternative_seed.Count)
                        {
                            Debug.LogError("种子数组长度小于有效数量，请重新生成关卡");
                        }

                        if (!sUsedSeeds.ContainsKey(levelId))
                        {
                            sUsedSeeds.Add(levelId, new List<uint>());
                        }

                        var candidate = new List<uint>();
                        // Only the first seed_num entries are candidates, and those already used
                        // for this level are skipped. Example: seeds A, B, C with seed_num 2 and A
                        // used leaves only B.
                        for (int i = 0; i < Data.seed_num; ++i)
                        {
                            if (i >= Data.alternative_seed.Count)
                            {
                                break;
                            }

                            var s = Data.alternative_seed[i].seed;
                            if (!sUsedSeeds[levelId].Contains(s))
                            {
                                candidate.Add(s);
                            }
                        }

                        //如果可选种子用完了则用这些种子重新抽；
                        if (candidate.Count == 0)
                        {
                            // All candidates are used, so this level's history is forgotten and
                            // the full set is drawn from again.
                            sUsedSeeds[levelId].Clear();
                            for (int i = 0; i < Data.seed_num; ++i)
                            {
                                if (i >= Data.alternative_seed.Count)
                                {
                                    break;
                                }

                                var s = Data.alternative_seed[i].seed;
                                candidate.Add(s);
                            }
                        }

                        if (candidate.Count > 0)
                        {
                            // Range with int arguments excludes the upper bound, so index stays
                            // within candidate.
                            int index = UnityEngine.Random.Range(0, candidate.Count);
                            _seed = candidate[index];
                            sUsedSeeds[levelId].Add(_seed);
                        }
                    }

                    if (_seed == 0)
                    {
                        // Range(1, int.MaxValue) yields 1 through int.MaxValue - 1, so this
                        // fallback gives a nonzero seed.
                        _seed = (uint)UnityEngine.Random.Range(1, int.MaxValue);
                    }

                    if (_seed == 0)
                    {
                        DateTime now = System.DateTime.Now;
                        _seed = (uint)now.Millisecond;
                    }

                    _random = new MtRandom(_seed);
                    Debug.Log("本次关卡使用的种子为:" + _seed.ToString());
                }
            }
        }

        /// <summary>
        /// Every draw, including recovery fast-forward, passes through here so _useTimes stays in
        /// step with the generator state.
        /// </summary>
        public UInt32 NextInt(UInt32 val)
        {
            _useTimes++;
            UInt32 t = _random.nextInt(val);
            return t;
        }
    }
}
