/*
 * Small list helpers.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Utility
{
    public static class CommonUtils
    {
        /// <summary>
        /// Appends the items of from to to; a null from adds nothing.
        /// </summary>
        public static void CopyFrom<T>(List<T> to, List<T> from)
        {
            if (from == null)
            {
                return;
            }
            to.AddRange(from);
        }
    }
}
