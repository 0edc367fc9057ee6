/*
 * Numeric Wwise ids of the sound events the code posts. As Wwise generates them, each id is the
 * 32-bit FNV-1 hash of the lower-cased event name (the same scheme gives the ids in STATES).
 */
namespace AK
{
    /// <summary>
    /// Holds one uint per event for posting to the sound engine. Each id comes from the event's
    /// name, so renaming an event in the Wwise project gives it a new id, and the value here must
    /// be regenerated to match. The field name itself never reaches the engine.
    /// </summary>
    public class EVENTS
    {
        /// <summary>
        /// These are static fields, not constants, so each value is read when a sound is posted
        /// rather than copied into calling code when it compiles.
        /// </summary>
        public static uint BGM_FAIL = 1819519892U;
        public static uint BGM_MAP = 1858147162U;
        public static uint BGM_SUCCESS = 3540084169U;
        public static uint SE_BUBBLE = 1181314254U;
        public static uint SE_CHANGE_DO = 977209088U;
        public static uint SE_CHANGE_UNDO = 690418249U;
        public static uint SE_ELEMENT_BIRTH_MOVE = 3057123226U;
        public static uint SE_ELEMENT_BIRTH_START = 991230127U;
        /// <summary>
        /// The seven COMBO ids differ only in their lowest bits. FNV-1 ends by XORing in the last
        /// byte, and these names differ only in their final digit, so COMBO1 and COMBO2 differ by
        /// 0x31 XOR 0x32 = 3 (746797956 versus 746797959). Near-equal values here are expected.
        /// </summary>
        public static uint SE_ELEMENT_COMBO1 = 746797956U;
        public static uint SE_ELEMENT_COMBO2 = 746797959U;
        public static uint SE_ELEMENT_COMBO3 = 746797958U;
        public static uint SE_ELEMENT_COMBO4 = 746797953U;
        public static uint SE_ELEMENT_COMBO5 = 746797952U;
        public static uint SE_ELEMENT_COMBO6 = 746797955U;
        public static uint SE_ELEMENT_COMBO7 = 746797954U;
        public static uint SE_ELEMENT_CONVEYOR = 2082017464U;
        public static uint SE_ELEMENT_FOAM_MOVE = 3132447020U;
        public static uint SE_ELEMENT_FOX_HIT = 2861725488U;
        public static uint SE_ELEMENT_FOX_MOVE = 2808613378U;
        public static uint SE_ELEMENT_FOX_WIN = 2730314717U;
        public static uint SE_ELEMENT_HENHOUSE_HIT = 2108933774U;
        public static uint SE_ELEMENT_HENHOUSE_MOVE = 1053739068U;
        public static uint SE_ELEMENT_RABBIT_MOVE = 1233942749U;
        public static uint SE_ITEM_5MOVES = 4182858609U;
        public static uint SE_ITEM_CROSSHAMMER = 2522486782U;
        public static uint SE_ITEM_HAMMER = 3855928806U;
        public static uint SE_ITEM_MAGICGLOVE = 2639724576U;
        public static uint SE_JEWEL_LANDING = 773818577U;
        public static uint SE_PANEL_IN = 1832943540U;
        public static uint SE_PANEL_OUT = 2809786323U;
        public static uint SE_SELECT = 1823625172U;
        public static uint SE_SKILL_55 = 1994445984U;
        public static uint SE_SKILL_5_DIE = 3794477664U;
        public static uint SE_SKILL_5_START = 474516986U;
        public static uint SE_SKILL_BOOM = 2434211803U;
        public static uint SE_SKILL_BOOM_BOOM = 1094191891U;
        public static uint SE_SKILL_BOOM_MISSILE = 3512392034U;
        public static uint SE_SKILL_CREATED = 2846122578U;
        public static uint SE_SKILL_MISSILE = 388931754U;
        public static uint SE_SKILL_PLANE_HIT = 732296114U;
        public static uint SE_SKILL_PLANE_START = 64376609U;
        public static uint SE_STAR_USE = 2449024544U;
        public static uint SE_STAR_USED = 3946251268U;
        public static uint SE_TASK_IN = 1504002183U;
        public static uint SE_TASK_OUT = 3207253114U;
        public static uint SE_TASK_PROGRESS = 2803893159U;
        public static uint SE_TASK_TICK = 2061731493U;
        /// <summary>
        /// This is an event id like the rest; what it does when posted is defined by the event in
        /// the Wwise project, not by this class.
        /// </summary>
        public static uint STOP_ALL_FADE = 3216654494U;
    }
}
