/*
 * Plain holder for two swap positions and an array of cell positions.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class SwapTipsPoss
    {
        public Position   SwapPos1;
        public Position   SwapPos2;
        public Position[] CellPoss;
    }
    }
