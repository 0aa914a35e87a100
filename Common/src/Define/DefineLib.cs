/*
 * Gathers game-wide tuning numbers, enums and a comet flag struct; several timings derive from the
 * base comet period, so changing that period rescales them.
 */
namespace Common.Define
{
    public class DefineLib
    {
        public enum Side
        {
            NONE = 0,
            Left,
            RIGHT,
        }

        public enum BrainPower
        {
            None = 0,
            TOTAL,
            BLOCK,
            ANALYSIS,
            LOGIC,
            OTHERS,
            /// <summary>
            /// MAX shares value 5 with OTHERS, so loops bounded by MAX inclusive still reach
            /// OTHERS.
            /// </summary>
            MAX = OTHERS,
        }

        /// <summary>
        /// Consts are baked into calling code at build time, unlike the static readonly fields
        /// below, which are read at run time.
        /// </summary>
        public const int TOTAL_NUMBER_BY_SKIN_TYPE = 9;
        public const int TOTAL_CHALLENGE_STAGE_COUNT = 9;

        public DefineLib() { }

        public static readonly int ZERO = 0;
        public static readonly int ONE = 1;
        public static readonly int HUNDRED = 100;
        public static readonly int MILLISECOND = 1000;
        public static readonly int MAX_SCORE = 100000;
        public static readonly int REVIVE_THE_GAME_NEEDED_STAR = 500;

        public static readonly float TIME_GIVEN_TO_REVIVE = 5.0f;
        /// <summary>
        /// Keep this above its three derived fields: static initializers run in textual order, so
        /// moving it below would leave them computed from 0.
        /// </summary>
        public static readonly float DEFAULT_PERIOD_COMET_REACH_GOAL = 3.0f;
        /// <summary>
        /// From 3.0 this gives 0.9; the two wrong-click periods below each give 0.3.
        /// </summary>
        public static readonly float HIDDEN_COMET_RELEASE_PERIOD = DEFAULT_PERIOD_COMET_REACH_GOAL * 0.3f;
        public static readonly float WRONG_CLICK_VIBRATION_PERIOD = DEFAULT_PERIOD_COMET_REACH_GOAL * 0.1f;
        public static readonly float WRONG_CLICK_RECOVERY_PERIOD = DEFAULT_PERIOD_COMET_REACH_GOAL * 0.1f;
        public static readonly float WRONG_CLICK_SHAKE_AMOUNT = 0.1f;
        public static readonly float MULTI_TOUCH_WAIT_TIME = 0.4f;
        public static readonly float CLEAR_BUTTON_REBUILD_TIME = 5.0f;
        public static readonly float COMBO_TEXT_DISAPPEAR_TIME = 0.3f;
        
        public static readonly float AD_CHARGING_TIME = 60.0f;

        /// <summary>
        /// A value type, so copies are independent, and a default instance has all five flags
        /// false.
        /// </summary>
        public struct CometState
        {
            public bool isMulti;
            public bool isHidden;
            public bool isRotate;
            public bool isStrong;
            public bool isReverse;
        }

        public static readonly float BRAIN_POWER_PURITY_PROB = 28.0f;
        public static readonly float BRAIN_POWER_EACH_PROB = 18.0f;
        public static readonly int TOTAL_CHALLENGE_MODE_COUNT = 3;
    }
}
