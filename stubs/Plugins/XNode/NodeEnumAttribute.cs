// Stand-in for xNode's NodeEnumAttribute: marks an enum field to be drawn by the node editor (editor-only).
using System;

namespace XNode
{
    [AttributeUsage(AttributeTargets.Field)]
    public class NodeEnumAttribute : Attribute
    {
    }
}
