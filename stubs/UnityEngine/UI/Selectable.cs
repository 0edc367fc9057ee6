// Stand-in for Unity's Selectable: the base of the UI controls, with the interactable flag and the
// sprite swap set (no visual transition is shown).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;
        private SpriteState m_SpriteState;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }

    // Stand-in for Unity's SpriteState: the sprites a Selectable swaps in per state.
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }
}
