/*
 * Holds the game's shared constants: screen and camera sizing, object and layer names, sound
 * identifiers, storage key names, screen-placement vectors and rotation steps. Only IsS8 computes
 * anything; it classifies the current screen as tall from its aspect ratio. The static readonly
 * arrays fix only the array reference, so their elements can still be reassigned by any caller.
 */
using System;
using UnityEngine;

namespace Framework.Core
{
    /// <summary>
    /// 정적 상수
    /// </summary>
	public class Define
	{
        /// <summary>
        /// Divides height by width as floats, so the fraction survives: 1440x2960 gives about 2.06
        /// and returns true, while 720x1280 gives about 1.78 and returns false.
        /// </summary>
        public static bool IsS8()
        {
            float factor = (float)Screen.height / Screen.width;
            if (factor >= 2.0f)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// A light grey, 0.9 in each channel, with alpha left at the constructor's default of 1.
        /// </summary>
        public static Color NORMAL_TEXT_COLOR = new Color(0.9f, 0.9f, 0.9f);

        #region Application Info
        public const string APP_OBJECT_NAME = "Application";

        /// <summary>
        /// Name of the holder object that TSingleton looks up with GameObject.Find and creates when
        /// absent; each singleton TSingleton creates becomes a child of this object.
        /// </summary>
        public const string GLOBAL_MANAGERS = "[SINGLETONS]";

        #endregion Application Info

        #region Screen
        /// <summary>
        /// A 720 by 1280 portrait layout has a height-to-width ratio of about 1.78, below the 2.0
        /// at which IsS8 returns true.
        /// </summary>
        public const int SCREEN_WIDTH = 720;

        public const int SCREEN_HEIGHT = 1280;

        #endregion Screen

        #region UI
        public const string DEFAULT_FONT = "NotoSansCJKkr-Bold";
        #endregion UI

        public const string FACEBOOK_URL = "https://m.facebook.com/zalvatec";

        #region SOUND
        public const string BGM_INGAME = "BGM_INGAME";

        public const string SOUND_EFFECT_START = "START";
        public const string SOUND_EFFECT_CONTINUE = "CONTINUE";
        /// <summary>
        /// Format string: the {0} slot follows a literal 0, so string.Format with 3 gives
        /// SHOOTING_03, while a two-digit argument such as 12 gives SHOOTING_012.
        /// </summary>
        public const string SOUND_EFFECT_SHOOTING = "SHOOTING_0{0}";
        public const string SOUND_EFFECT_WRONG = "WRONG";
        public const string SOUND_EFFECT_FAIL = "FAIL";
        public const string SOUND_EFFECT_SUB_ICON = "SUB_ICON";
        public const string SOUND_EFFECT_SKIN_SELECT = "SKIN_SELECT";
        public const string SOUND_EFFECT_BRAIN_POWER = "BRAIN_POWER";
        public const string SOUND_EFFECT_POPUP_WINDOW = "POPUP_WINDOW";
        public const string SOUND_EFFECT_POPUP_BUTTON_01 = "POPUP_BUTTON_01";
        public const string SOUND_EFFECT_POPUP_BUTTON_02 = "POPUP_BUTTON_02";
        #endregion SOUND

        #region Layer
        /// <summary>
        /// 기본 레이어
        /// </summary>
        public const string LAYER_NAME_DEFAULT = "Default";

        /// <summary>
        /// UI layer의 이름
        /// </summary>
        public const string LAYER_NAME_UI = "UI";

		public const string LAYER_NAME_COMET = "Comet";
        #endregion Layer

        #region Special Prefab
        /// <summary>
        /// These names use the same square-bracket form that TSingleton gives the objects it
        /// creates.
        /// </summary>
        public const string GAME_CAMERA = "[GAME_CAMERA]";

        public const string GAME_FLOW = "[GAME_FLOW]";

        public const string GAME_UI = "[GAME_UI]";

        public const string USER_INFO = "[USER_INFO]";

		public const string OBJECT_CONTOROL = "[OBJECT_CONTOROL]";
        #endregion Special Prefab

        #region Game Camera
        /// <summary>
        /// An orthographic size is half the visible height in world units, so 5 shows 10 units from
        /// top to bottom.
        /// </summary>
        public const float GAME_CAMERA_DEFAULT_ORTHOGRAPHIC_SIZE = 5f;

        public const float GAME_CAMERA_DEFAULT_ORTHOGRAPHIC_SIZE_S8 = 7.6f;

        public const float GAME_CAMERA_MAX_ORTHOGRAPHIC_SIZE = 8f;

        public const float GAME_CAMERA_MIN_ORTHOGRAPHIC_SIZE = 5.5f;

        /// <summary>
        /// 게임 카메라가 UI 카메라보다 너무 과도하게 작아지지 않도록 UI 카메라의 depth에 보정
        /// </summary>
        public const float GAME_CAMERA_DEPTH = -1f;

        public const float GAME_CAMERA_POS_Z = -10f;
        #endregion Game Camera

        #region PlayerPreferens Key
        public const string PLAYER_PREFS_KEY_TUTORIAL = "Tutorial";

        public const string PLAYER_PREFS_KEY_SKIP_ADS = "SkipAds";

        public const string PLAYER_PREFS_KEY_ANDROID_VERSION = "AndroidVersion";

        public const string PLAYER_PREFS_KEY_IOS_VERSION = "IOSVersion";

        public const string PLAYER_PREFS_KEY_DAY = "Day";

        public const string PLAYER_PREFS_KEY_STAR = "Star";

        public const string PLAYER_PREFS_KEY_PLAY = "Play";

        public const string PLAYER_PREFS_KEY_SCORE = "Score";

        public const string PLAYER_PREFS_KEY_STAGE = "Stage";

        public const string PLAYER_PREFS_KEY_GIFT_BOX_STEP = "GiftBoxStep";

        public const string PLAYER_PREFS_KEY_GIFT_BOX_OPEN_TIME = "GiftBoxOpenTime";

        public const string PLAYER_PREFS_KEY_LAST_CONNECTION_DATE = "LastConnectionDate";

        public const string PLAYER_PREFS_KEY_IN_USE_SPACE_SHIP_ID = "InUseSpaceShipID";

        public const string PLAYER_PREFS_KEY_IN_USE_LASER_BEAM_ID = "InUseLaserBeamID";

        public const string PLAYER_PREFS_KEY_IN_USE_INTERCEPTOR_ID = "InUseInterceptorID";

        public const string PLAYER_PREFS_KEY_BGM = "BGM";

        public const string PLAYER_PREFS_KEY_SE = "SoundEffect";

        public const string PLAYER_PREFS_KEY_VIBRATION = "Vibration";

        /// <summary>
        /// Index 0 holds None, so the key at index n ends in the two-digit form of n, for example
        /// index 3 gives SpaceShip03; each list has ten entries covering 1 through 9, and the five
        /// lists below share this layout.
        /// </summary>
        public readonly static string[] PLAYER_PREFS_KEY_SPACE_SHIP_ACQUIRE_LIST = new[] { "None", "SpaceShip01", "SpaceShip02", "SpaceShip03", "SpaceShip04", "SpaceShip05", "SpaceShip06", "SpaceShip07", "SpaceShip08", "SpaceShip09"};

        public readonly static string[] PLAYER_PREFS_KEY_LASER_BEAM_ACQUIRE_LIST = new[] { "None", "LaserBeam01", "LaserBeam02", "LaserBeam03", "LaserBeam04", "LaserBeam05", "LaserBeam06", "LaserBeam07", "LaserBeam08", "LaserBeam09"};

        public readonly static string[] PLAYER_PREFS_KEY_INTERCEPTOR_ACQUIRE_LIST = new[] { "None", "Interceptor01", "Interceptor02", "Interceptor03", "Interceptor04", "Interceptor05", "Interceptor06", "Interceptor07", "Interceptor08", "Interceptor09" };

        public readonly static string[] PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST = new[] { "None", "Challenge_A01", "Challenge_A02", "Challenge_A03", "Challenge_A04", "Challenge_A05", "Challenge_A06", "Challenge_A07", "Challenge_A08", "Challenge_A09" };

        public readonly static string[] PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST = new[] { "None", "Challenge_B01", "Challenge_B02", "Challenge_B03", "Challenge_B04", "Challenge_B05", "Challenge_B06", "Challenge_B07", "Challenge_B08", "Challenge_B09" };

        public readonly static string[] PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST = new[] { "None", "Challenge_C01", "Challenge_C02", "Challenge_C03", "Challenge_C04", "Challenge_C05", "Challenge_C06", "Challenge_C07", "Challenge_C08", "Challenge_C09" };

        #endregion PlayerPrefers Key

        #region Position
        /// <summary>
        /// Every position below has x and y between 0 and 1 and z equal to 10; left items sit at x
        /// 0.25, right items at 0.75 and centre items at 0.5.
        /// </summary>
        public readonly static Vector3 SPACESHIP_POSITION = new Vector3(0.5f, 0.3f, 10f);

        public readonly static Vector3 LEFT_INTERCEPTOR_POSITION = new Vector3(0.25f, 0.3f, 10f);

        public readonly static Vector3 RIGHT_INTERCEPTOR_POSITION = new Vector3(0.75f, 0.3f, 10f);

        /// <summary>
        /// For comets and the spark effect alike, respawn points use y 1, stop points y 0.65 and
        /// goal points y 0.3, the same height as the spaceship and interceptor positions.
        /// </summary>
        public readonly static Vector3 LEFT_COMET_RESPAWN_POSITION = new Vector3(0.25f, 1f, 10f);

		public readonly static Vector3 LEFT_COMET_GOAL_POSITION = new Vector3(0.25f, 0.3f, 10f);

        public readonly static Vector3 LEFT_COMET_STOP_POSITION = new Vector3(0.25f, 0.65f, 10f);

        public readonly static Vector3 RIGHT_COMET_RESPAWN_POSITION = new Vector3(0.75f, 1f, 10f);

        public readonly static Vector3 RIGHT_COMET_GOAL_POSITION = new Vector3(0.75f, 0.3f, 10f);

        public readonly static Vector3 RIGHT_COMET_STOP_POSITION = new Vector3(0.75f, 0.65f, 10f);

        public readonly static Vector3 SPARK_EFFECT_RESPAWN_POSITION = new Vector3(0.5f, 1f, 10f);

		public readonly static Vector3 SPARK_EFFECT_GOAL_POSITION = new Vector3(0.5f, 0.3f, 10f);

		public readonly static Vector3 SPARK_EFFECT_STOP_POSITION = new Vector3(0.5f, 0.65f, 10f);

        /// <summary>
        /// Each entry is 90 degrees less than the one before, running from 270 down to 0.
        /// </summary>
        public readonly static Vector3[] CLOCKWISE_Z_ROTATE_ARRAY = new Vector3[]
        {
            new Vector3(0f, 0f, 270f),
            new Vector3(0f, 0f, 180f),
            new Vector3(0f, 0f, 90f),
            new Vector3(0f, 0f, 0f)
        };

        /// <summary>
        /// Each entry is 90 degrees more than the one before, running from 90 up to 360; the last
        /// entry is the same orientation as 0 but is stored as 360.
        /// </summary>
        public readonly static Vector3[] ANTICLOCKWISE_Z_ROTATE_ARRAY = new Vector3[]
        {
            new Vector3(0f, 0f, 90f),
            new Vector3(0f, 0f, 180f),
            new Vector3(0f, 0f, 270f),
            new Vector3(0f, 0f, 360f)
        };
        #endregion Position

        #region Math
        public const string PLUS = "+";

        public const string MINUS = "-";
        #endregion Math
    }
}
