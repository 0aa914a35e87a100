/// <summary>
/// Holds leaderboard identifier constants; const strings are inlined wherever they are used.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_bestscore = "LEADERBOARD_ID_PLACEHOLDER";
}
