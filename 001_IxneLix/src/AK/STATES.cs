/*
 * Holds numeric Wwise ids for two state groups, the snapshot and the background music, and for the
 * states in each, so code can set states by id.
 */
namespace AK
{
    public class STATES
    {
        public class SNAPSHOT
        {
            public static uint GROUP = 520804125U;

            public class STATE
            {
                public static uint DEFAULT = 782826392U;
                public static uint FULL_SCREEN = 3337226465U;
            }
        }

        public class BGM
        {
            public static uint GROUP = 412724365U;

            public class STATE
            {
                public static uint A = 84696446U;
                public static uint B = 84696445U;
            }
        }
    }
}
