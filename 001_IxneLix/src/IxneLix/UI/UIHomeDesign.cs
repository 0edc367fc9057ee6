/*
 * The home-design screen's events that the furniture spots (FurnitureInstance) follow: the screen
 * opens, closes, or changes the state of the item of a task (its id).
 */
using System;

namespace IxneLix.UI
{
    public static class UIHomeDesign
    {
        public static event Action<int> OnItemStateChanged;
        public static event Action OnOpenEvent;
        public static event Action OnCloseEvent;
    }
}
