/*
 * Extension methods that copy a transform's direct children, in index order, into a new
 * collection, either to return or to walk.
 */
using System.Collections.Generic;
using UnityEngine;

public static class EditorTransformExtend
{
    public static Transform[] GetChildren(this Transform trans)
    {
        int count = trans.childCount;
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < count; ++i)
        {
            children.Add(trans.GetChild(i));
        }
        return children.ToArray();
    }

    /// <summary>
    /// A null action does nothing; children are copied before the loop, so an action that reparents
    /// a child cannot shift the indices being walked.
    /// </summary>
    public static void ForeachChild(this Transform trans, System.Action<Transform> action)
    {
        if (action == null)
            return;
        int count = trans.childCount;
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < count; ++i)
        {
            children.Add(trans.GetChild(i));
        }
        for(int i=0;i<children.Count;i ++)
        {
            action(children[i]);
        }
    }
}
