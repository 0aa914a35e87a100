/*
 * Holds one player's game state as plain settable properties with no logic, so callers read and
 * write the values directly.
 */
using Common.GameData;

public class User
{
    /// <summary>
    /// Every property starts at its type's default (zero, false, or the enum's zero value) until
    /// assigned.
    /// </summary>
    public int Star { get; set; }
    public int BestScore { get; set; }
    public int Stage { get; set; }
    public int Score { get; set; }
    public int Combo { get; set; }
    public int RespawnCount { get; set; }
    public int DestroyCount { get; set; }
    public int ReverseCount { get; set; }
    public bool IsRevived { get; set; }
    public float ElapsedTime { get; set; }
    public int ChallengeStage { get; set; }
    public GDE_GameMode GameMode { get; set; }
    public GDE_ChallengeType ChallengeType { get; set; }
}
