/*
 * The short animation calls the task panels make: a panel's animation with no callback, and a named
 * animation of an open panel found by name (nothing when that panel is not open).
 */
namespace IxneLix.UI
{
    public static class UIAnimationExtend
    {
        public static void PlayAnimation(this UIBase ui, string name)
        {
            ui.PlayAnimation(name, null);
        }

        public static void PlayCloseAnimation(this UIBase ui)
        {
            ui.PlayCloseAnimation(null);
        }

        public static void PlayAnimation(this UIManager manager, string uiName, string animation)
        {
            UIBase ui = manager.FindOpenUI(uiName);
            if (ui != null)
            {
                ui.PlayAnimation(animation, null);
            }
        }
    }
}
