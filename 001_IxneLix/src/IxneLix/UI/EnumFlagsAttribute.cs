using System;
using UnityEngine;
using Object = System.Object;

namespace IxneLix.UI
{
    /// <summary>
    /// 可枚举的枚举（在Editor上可以选择多个）
    /// </summary>
    public class EnumFlagsAttribute : PropertyAttribute
    {

    }
}
