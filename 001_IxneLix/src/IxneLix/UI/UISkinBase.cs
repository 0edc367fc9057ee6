/*
 * Base for components that change their look through SetSkin(eSkinType).
 */
using UnityEngine;

namespace IxneLix.UI
{
    public abstract class UISkinBase : MonoBehaviour
    {
        public abstract void SetSkin(eSkinType skinType);
    }
}
