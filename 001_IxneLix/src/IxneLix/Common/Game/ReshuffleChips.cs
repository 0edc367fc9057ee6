/*
 * Plain holder for a set of chips with a from and a to position.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class ReshuffleChips
    {
        public ICellChip[] Chips;
        public Position    FromPos;
        public Position    ToPos;
    }
    }
