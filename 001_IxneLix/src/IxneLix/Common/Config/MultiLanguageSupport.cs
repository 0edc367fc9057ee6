/*
 * Resolves text keys through a replaceable lookup delegate. Only keys that start with '#' reach
 * it, and it can be locked against later replacement.
 */
namespace IxneLix.Common.Config
{
    public static class MultiLanguageSupport
    {
        public delegate string GetStringDelegate(string key, out bool cache);

        public static GetStringDelegate sGetString = null;
        private static bool sLockDelegate = false;

        public static bool SetGetString(GetStringDelegate func, bool noLongerChanged)
        {
            if (sLockDelegate)
                return false;
            sGetString = func;
            // After a call passes true, every later call returns false and keeps the current
            // delegate, even if that delegate is null.
            sLockDelegate = noLongerChanged;
            return true;
        }

        internal static string GetString(string key, out bool cache)
        {
            // "Title" comes back as "Title" with cache false, while "#title" goes to the delegate,
            // which also sets cache.
            if (string.IsNullOrEmpty(key) || key[0] != '#')
            {
                cache = false;
                return key;
            }
            if (sGetString != null)
                return sGetString(key, out cache);
            cache = false;
            return key;
        }
    }
}
