/*
 * Base class that holds one TPBData value, set in the constructor and replaceable later.
 */
namespace IxneLix.Common.Game
{
    public abstract class PBDataHandler<TPBData>
    {
        public PBDataHandler(TPBData data)
        {
            Data = data;
        }

        public TPBData Data { get; set; }
    }
}
