namespace Common.GameData
{
    /// <summary>
    /// Spaceship records store this as an int16, so the numbering is part of the data format.
    /// Inserting or reordering members changes what existing files mean.
    /// </summary>
    public enum GDE_RewardType
    {
        GDE_RT_None = 0,
        GDE_RT_Free,
        GDE_RT_Day,
        GDE_RT_Star,
        GDE_RT_Play,
        GDE_RT_Score,
        GDE_RT_ChallengeA,
        GDE_RT_ChallengeB,
        GDE_RT_ChallengeC    
    }
	
	public enum GDE_RoShamBo
    {
        /// <summary>
        /// None is -1 so that 0 stays a real choice.
        /// </summary>
        GDE_RSB_None = -1,
        GDE_RSB_Ro = 0,
        GDE_RSB_Sham,
        GDE_RSB_Bo,
    }

    public enum GDE_SkinCategory
    {
        GDE_SC_None = 0,
        GDE_SC_SpaceShip,
        GDE_SC_LaserBeam,
        GDE_SC_Interceptor,
    }

    public enum GDE_GameMode
    {
        GDE_GM_None = 0,
        GDE_GM_Normal,
        GDE_GM_Challenge,
    }

    public enum GDE_ChallengeType
    {
        GDE_CT_None = 0,
        GDE_CT_A,
        GDE_CT_B,
        GDE_CT_C,
    }

    public enum GDE_CometType
    {
        GDE_CT_None = 0,
        GDE_CT_General,
        GDE_CT_Special,
    }

    public enum GDE_CometColor
    {
        GDE_CC_None = 0,
        GDE_CC_Green,
        GDE_CT_Purple,
        GDE_CT_Orange,
    }

    public enum GDE_ClearType
    {
        GDE_CT_None = 0,
        GDE_CT_Combo,
        GDE_CT_Comet,
        GDE_CT_Endure,
    }
}
