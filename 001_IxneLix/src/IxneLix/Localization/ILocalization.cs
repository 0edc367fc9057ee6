/*
 * Declares ReloadLocalization, a hook for objects that reload their localized content.
 */
namespace IxneLix.Localization
{
    public interface ILocalization
    {
        void ReloadLocalization();
    }
}
