/*
 * Declares a WinKey for each UI window. Each key has a unique code counting up from 100000, the
 * UI_WINDOW resource folder, and a prefab name equal to its field name.
 */
using Framework.Core;

public class GameWinKey
{
    /// <summary>
    /// Across all keys, the first flag is false only for loading, play and challenge-completed, the
    /// second flag is always false, and the third is always true.
    /// </summary>
    public static WinKey UIWindow_GameLoading = new(code: 100000, GameResKey.UI_WINDOW, "UIWindow_GameLoading", string.Empty, string.Empty, false, false, true);
    public static WinKey UIWindow_GameHome = new(code: 100001, GameResKey.UI_WINDOW, "UIWindow_GameHome", string.Empty, string.Empty, true, false, true);
    public static WinKey UIWindow_GamePlay = new(code: 100002, GameResKey.UI_WINDOW, "UIWindow_GamePlay", string.Empty, string.Empty, false, false, true);
    public static WinKey UIWindow_GameResult = new(code: 100003, GameResKey.UI_WINDOW, "UIWindow_GameResult", string.Empty, string.Empty, true, false, true);
    public static WinKey UIWindow_Challenge = new(code: 100004, GameResKey.UI_WINDOW, "UIWindow_Challenge", string.Empty, string.Empty, true, false, true);
    public static WinKey UIWindow_BrainPower = new(code: 100005, GameResKey.UI_WINDOW, "UIWindow_BrainPower", string.Empty, string.Empty, true, false, true);
    public static WinKey UIWindow_SkinCollect = new(code: 100006, GameResKey.UI_WINDOW, "UIWindow_SkinCollect", string.Empty, string.Empty, true, false, true);
    public static WinKey UIWindow_ChallengeCompleted = new(code: 100007, GameResKey.UI_WINDOW, "UIWindow_ChallengeCompleted", string.Empty, string.Empty, false, false, true);
}
