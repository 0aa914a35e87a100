/*
 * Defines the enumerations the game data layer shares for rewards, RoShamBo choices, skins, game
 * modes, challenges, comets and clear conditions.
 */
namespace Common.GameData
{
    public enum GDE_RewardType
    {
        GDE_RT_None = 0,
        Default,
        Day,
        Star,
        Play,
        Score,
        ChallengeA,
        ChallengeB,
        ChallengeC    
    }
	
	public enum GDE_RoShamBo
    {
        /// <summary>
        /// None is -1 so that Rock starts at 0, making Rock, Scissor and Paper 0, 1 and 2.
        /// </summary>
        GDE_RSB_None = -1,
        Rock = 0,
        Scissor,
        Paper,
    }

    public enum GDE_SkinCategory
    {
        NONE = 0,
        SpaceShip,
        LaserBeam,
        Interceptor,
    }

    public enum GDE_GameMode
    {
        GDE_GM_None = 0,
        NORMAL,
        CHALLENGE,
    }

    public enum GDE_ChallengeType
    {
        NONE = 0,
        A,
        B,
        C,
        /// <summary>
        /// MAX aliases C, value 3, the last challenge type.
        /// </summary>
        MAX = C,
    }

    public enum GDE_CometType
    {
        GDE_CT_None = 0,
        Normal,
        Strong,
    }

    public enum GDE_CometColor
    {
        GDE_CC_None = 0,
        Green,
        Purple,
        Orange,
    }

    public enum GDE_ClearType
    {
        STAGE_LEVEL = 0,
        COMBO,
        COMET,
        ENDURE,
    }
}
