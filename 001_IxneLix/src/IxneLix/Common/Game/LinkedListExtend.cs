/*
 * Keeps each item's Node property pointing at the LinkedListNode holding it, so removal needs no
 * search and Node is null once removed.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public static class LinkedListExtend
    {
        public static T AddNode<T>(this LinkedList<T> inst, T t) where T : ILinkedListNode<T>
        {
            t.Node = inst.AddLast(t);
            return t;
        }

        public static void RemoveNode<T>(this LinkedList<T> inst, T t) where T : ILinkedListNode<T>
        {
            inst.Remove(t.Node);
            t.Node = null;
        }
    }
}
