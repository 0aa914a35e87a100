/*
 * Per-session player state held in a User object behind a TInstance<UserInfo> singleton, plus
 * challenge clear flags kept in PlayerPrefs. Initialize must run before any property is used,
 * since user is null until it creates the User. Star and BestScore write through to the Star and
 * Score PlayerPrefs keys on every set; the other properties live only in memory. Challenge methods
 * index the per-type key lists in Define by stage id, and clear-rule lookups go through GameDBMgr
 * using the current ChallengeStage and ChallengeType.
 */
using Common.Define;
using Common.GameData;
using Framework.Core;
using System;
using UnityEngine;

public class UserInfo : TInstance<UserInfo>
{
    private User user;

    public UserInfo()
    {
    }

    /// <summary>
    /// Each set also writes the Star pref, so the value survives restarts and Initialize reads it
    /// back.
    /// </summary>
    public int Star
    {
        get { return user.Star; }
        set
        {
            PlayerPrefs.SetInt("Star", value);
            user.Star = value;
        }
    }

    /// <summary>
    /// Persisted under the Score key, the same key Initialize reads back.
    /// </summary>
    public int BestScore
    {
        get { return user.BestScore; }
        set
        {
            PlayerPrefs.SetInt("Score", value);
            user.BestScore = value;
        }
    }

    /// <summary>
    /// Stage and the counters below are memory-only and reset by Clear.
    /// </summary>
    public int Stage
    {
        get { return user.Stage; }
        set { user.Stage = value; }
    }

    public int Score
    {
        get { return user.Score; }
        set { user.Score = value; }
    }

    public int Combo
    {
        get { return user.Combo; }
        set { user.Combo = value; }
    }

    public int RespawnCount
    {
        get { return user.RespawnCount; }
        set { user.RespawnCount = value; }
    }

    public int DestroyCount
    {
        get { return user.DestroyCount; }
        set { user.DestroyCount = value; }
    }

    public int ReverseCount
    {
        get { return user.ReverseCount; }
        set { user.ReverseCount = value; }
    }

    public bool IsRevived
    {
        get { return user.IsRevived; }
        set { user.IsRevived = value; }
    }

    public float ElapsedTime
    {
        get { return user.ElapsedTime; }
        set { user.ElapsedTime = value; }
    }

    public int ChallengeStage
    {
        get { return user.ChallengeStage; }
        set { user.ChallengeStage = value; }
    }

    public GDE_GameMode GameMode
    {
        get { return user.GameMode; }
        set { user.GameMode = value; }
    }

    public GDE_ChallengeType ChallengeType
    {
        get { return user.ChallengeType; }
        set { user.ChallengeType = value; }
    }

    /// <summary>
    /// Stores 1 only if the stage's key already exists; a missing key stays missing, so the stage
    /// stays uncleared. stageID indexes the type's key array directly, and an index outside it
    /// throws IndexOutOfRangeException. Types other than A, B and C do nothing.
    /// </summary>
    public void SetChallengeStageSuccess(GDE_ChallengeType challengeType, int stageID)
    {
        switch (challengeType)
        {
            case GDE_ChallengeType.A:
                {
                    if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST[stageID]))
                    {
                        PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST[stageID], Convert.ToInt32(true));
                    }
                }
                break;

            case GDE_ChallengeType.B:
                {
                    if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST[stageID]))
                    {
                        PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST[stageID], Convert.ToInt32(true));
                    }
                }
                break;

            case GDE_ChallengeType.C:
                {
                    if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST[stageID]))
                    {
                        PlayerPrefs.SetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST[stageID], Convert.ToInt32(true));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// False when the type is not A, B or C or the key is missing; otherwise any nonzero stored int
    /// counts as cleared, since Convert.ToBoolean maps nonzero to true.
    /// </summary>
    public bool IsChallengeStageSuccess(GDE_ChallengeType challengeType, int stageID)
    {
        switch (challengeType)
        {
            case GDE_ChallengeType.A:
                {
                    if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST[stageID]))
                    {
                        return Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST[stageID]));
                    }
                }
                break;

            case GDE_ChallengeType.B:
                {
                    if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST[stageID]))
                    {
                        return Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST[stageID]));
                    }
                }
                break;

            case GDE_ChallengeType.C:
                {
                    if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST[stageID]))
                    {
                        return Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST[stageID]));
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Counts nonzero flags starting at index DefineLib.ONE, so entries below it are never counted.
    /// Example: keys at ONE, ONE+1 and ONE+2 holding 1, missing and 0 give a count of 1.
    /// </summary>
    public int GetChallengeStageSuccessCount(GDE_ChallengeType challengeType)
    {
        int count = DefineLib.ZERO;

        switch (challengeType)
        {
            case GDE_ChallengeType.A:
                {
                    for (int cnt = DefineLib.ONE; cnt < Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST.Length; ++cnt)
                    {
                        if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST[cnt]) &&
                            Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_A_CLEAR_LIST[cnt])))
                        {
                            ++count;
                        }
                    }
                }
                break;

            case GDE_ChallengeType.B:
                {
                    for (int cnt = DefineLib.ONE; cnt < Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST.Length; ++cnt)
                    {
                        if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST[cnt]) &&
                            Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_B_CLEAR_LIST[cnt])))
                        {
                            ++count;
                        }
                    }
                }
                break;

            case GDE_ChallengeType.C:
                {
                    for (int cnt = DefineLib.ONE; cnt < Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST.Length; ++cnt)
                    {
                        if (PlayerPrefs.HasKey(Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST[cnt]) &&
                            Convert.ToBoolean(PlayerPrefs.GetInt(Define.PLAYER_PREFS_KEY_CHALLENGE_C_CLEAR_LIST[cnt])))
                        {
                            ++count;
                        }
                    }
                }
                break;
        }

        return count;
    }

    /// <summary>
    /// Looks up the clear rule for the current ChallengeStage and ChallengeType, falling back to
    /// STAGE_LEVEL when no row matches.
    /// </summary>
    public GDE_ClearType GetChallengeClearType()
    {
        // Reads ChallengeStage and ChallengeType through the properties, so Initialize must have
        // run and both should be set for the wanted challenge first.
        GDS_ChallengeMode finder = Framework.Manager.GameData.GameDBMgr.Data.FindChallengeMode(ChallengeStage, ChallengeType);

        if (null != finder)
        {
            return finder.ClearType;
        }

        return GDE_ClearType.STAGE_LEVEL;
    }

    /// <summary>
    /// Falls back to ZERO when no challenge row matches, the same way GetChallengeClearType falls
    /// back to STAGE_LEVEL.
    /// </summary>
    public int GetChallengeClearParam()
    {
        GDS_ChallengeMode finder = Framework.Manager.GameData.GameDBMgr.Data.FindChallengeMode(ChallengeStage, ChallengeType);

        if (null != finder)
        {
            return finder.ClearParam;
        }

        return DefineLib.ZERO;
    }

    /// <summary>
    /// Order matters: prefs are seeded first so the Star and Score reads find a value, user is
    /// created before the setters run, and each setter writes the loaded value straight back to its
    /// pref.
    /// </summary>
    public void Initialize()
    {
        InitPlayerPrefs();

        user = new User();

        Stage = DefineLib.ONE;

        Star = PlayerPrefs.GetInt("Star");
        BestScore = PlayerPrefs.GetInt("Score");
    }

    /// <summary>
    /// Resets only the per-run fields; Star, BestScore, GameMode, ChallengeStage and ChallengeType
    /// keep their values.
    /// </summary>
    public void Clear()
    {
        IsRevived = false;
        Stage = DefineLib.ONE;
        Score = DefineLib.ZERO;
        Combo = DefineLib.ZERO;
        ElapsedTime = DefineLib.ZERO;
        RespawnCount = DefineLib.ZERO;
        DestroyCount = DefineLib.ZERO;
        ReverseCount = DefineLib.ZERO;
    }

    /// <summary>
    /// Seeds each key only when it is missing, so saved progress is never overwritten; Day and the
    /// three InUse ids start at ONE, Star, Play and Score at ZERO.
    /// </summary>
    private void InitPlayerPrefs()
    {
        if (!PlayerPrefs.HasKey("Day"))
        {
            PlayerPrefs.SetInt("Day", DefineLib.ONE);
        }

        if (!PlayerPrefs.HasKey("Star"))
        {
            PlayerPrefs.SetInt("Star", DefineLib.ZERO);
        }

        if (!PlayerPrefs.HasKey("Play"))
        {
            PlayerPrefs.SetInt("Play", DefineLib.ZERO);
        }

        if (!PlayerPrefs.HasKey("Score"))
        {
            PlayerPrefs.SetInt("Score", DefineLib.ZERO);
        }

        if (!PlayerPrefs.HasKey("InUseSpaceShipID"))
        {
            PlayerPrefs.SetInt("InUseSpaceShipID", DefineLib.ONE);
        }

        if (!PlayerPrefs.HasKey("InUseLaserBeamID"))
        {
            PlayerPrefs.SetInt("InUseLaserBeamID", DefineLib.ONE);
        }

        if (!PlayerPrefs.HasKey("InUseInterceptorID"))
        {
            PlayerPrefs.SetInt("InUseInterceptorID", DefineLib.ONE);
        }
    }

    /// <summary>
    /// Adds a GameObject named [USER_INFO] with a UserInfo component only when Get returns null, so
    /// repeated calls add no duplicates. It does not call Initialize; the caller must do that
    /// before using any property.
    /// </summary>
    public static void CreateInstance()
    {
        if (null == UserInfo.Get())
        {
            GameObject obj = new GameObject("[USER_INFO]");
            obj.AddComponent<UserInfo>();
        }
    }
}
