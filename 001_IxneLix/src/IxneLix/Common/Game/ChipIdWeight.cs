/*
 * Holds a list of chip ids together with a weight and an index.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    internal class ChipIdWeight
    {
        public List<uint> ChipIds;
        public uint Weight;
        public int Index;
    }
}
