using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.UI
{
    //按钮动画
    [RequireComponent(typeof(Button))]
    public class UIButtonAnimation : MonoBehaviour
    {
    }
}
