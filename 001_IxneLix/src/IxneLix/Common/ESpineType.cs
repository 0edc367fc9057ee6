/*
 * What a Spine object is used for; SpineManager counts and clears its instances by this type.
 */

namespace IxneLix.Common
{
    public enum ESpineType
    {
        Other = 0,

        Cell,

        Edge,

        FoamSet,

        JellySet,

        RedCarpetSet,

        Arrow,

        Bonus
    }
}
