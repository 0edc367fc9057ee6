/*
 * Fixed static table that pairs each obstacle priority with a type and a flag for whether it needs
 * swap execution.
 */
using System;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    class ObstaclesConfig
    {
        public eObstaclesType Type;
        public eObstaclesPriority Priority;
        public bool NeedSwapExecute;

        /// <summary>
        /// Four entries: Cycle appears three times, and only the first entry has NeedSwapExecute
        /// false.
        /// </summary>
        public static List<ObstaclesConfig> sConfigs = new List<ObstaclesConfig>
        {
            new ObstaclesConfig { Type = eObstaclesType.Cycle, Priority = eObstaclesPriority.ConveyorBelt, NeedSwapExecute = false },
            new ObstaclesConfig { Type = eObstaclesType.Recharge, Priority = eObstaclesPriority.Henhouse, NeedSwapExecute = true },
            new ObstaclesConfig { Type = eObstaclesType.Cycle, Priority = eObstaclesPriority.Foam, NeedSwapExecute = true },
            new ObstaclesConfig { Type = eObstaclesType.Cycle, Priority = eObstaclesPriority.HairBall, NeedSwapExecute = true },
        };
    }
}
