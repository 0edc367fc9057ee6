/*
 * Where a batch looks its paths up; only the default place exists.
 */

namespace IxneLix.Common.Load
{
    public enum AssetPathType
    {
        Type_Default = 0
    }
}
