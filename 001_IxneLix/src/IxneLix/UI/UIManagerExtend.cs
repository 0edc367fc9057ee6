/*
 * UIManager calls by EUIIDs that the panels use and UIManager has only as int: the panel id is the
 * enum's number.
 */
using System;

namespace IxneLix.UI
{
    public static class UIManagerExtend
    {
        public static void OpenUIWithCB(this UIManager manager, EUIIDs id, Action cb)
        {
            manager.OpenUIWithCB((int)id, cb);
        }
    }
}
