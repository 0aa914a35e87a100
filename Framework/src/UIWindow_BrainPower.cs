/*
 * Shows the star count and animates one fill gauge and one number counter per brain-power
 * category. Each gauge counts up from zero to a value computed from the best endless score and the
 * challenge clear counts. SetWindowData plays the opening sound, resets the completion counter and
 * starts every gauge. Each fill animation reports back to OnCompletedCount, and once as many
 * reports as categories have arrived, the sound effects are stopped. Escape and the back button
 * both hide the window through GameUI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Common.Define;
using Common.Util;

using Framework.Core;
using Framework.Manager.Window;
using Framework.Manager.Sound;
using Framework.Manager.GameData;
using Framework.Manager.Resource;
using Framework.Manager.Localization;

/// <summary>
/// <see cref="UIWindow_BrainPower"/>
/// </summary>
public class UIWindow_BrainPower : WindowBase
{
    #region Define
    #endregion


    #region Member

    [SerializeField] private Text StarText = null;
    /// <summary>
    /// Both arrays are sized by BrainPower.MAX and indexed from zero, while SetupComponent reads
    /// the category as enum value i+1, so slot i holds category i+1.
    /// </summary>
    [SerializeField] private FillCountAnimator[] BrainPowerFillCounts = new FillCountAnimator[Convert.ToInt32(DefineLib.BrainPower.MAX)];
    [SerializeField] private NumericCountAnimator[] BrainPowerNumericCounts = new NumericCountAnimator[Convert.ToInt32(DefineLib.BrainPower.MAX)];

    /// <summary>
    /// Counts fill animations that have finished. It is reset in SetWindowData and again once every
    /// gauge has reported.
    /// </summary>
    private int completedCount = 0;

    #endregion


    #region Constructor
    #endregion


    #region Interface
    #endregion


    #region Framework
    #endregion


    #region Function

    public override void InitWindow(WinKey winKey, WindowMgr windowMgr)
    {
        base.InitWindow(winKey, windowMgr);
    }

    public override void EscapeWindow()
    {
        TInstance<GameUI>.Get().GameUI_HideBrainPower();
    }

    public void SetWindowData()
    {
        TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "BRAIN_POWER");

        // Reset before the gauges start, so a reopened window counts its completions from zero
        // again.
        completedCount = DefineLib.ZERO;

        // Setup
        SetupComponent();
    }

    #endregion


    /// <summary> User 컴포넌트 설정 </summary>
    private void SetupComponent()
    {
        StarText.text = TInstance<UserInfo>.Get().Star.ToString();

        // Runs BrainPower.MAX times, one per gauge pair, and maps index i to enum value i+1; for
        // example, i = 0 gives (BrainPower)1.
        for(int i = 0; i < Convert.ToInt32(DefineLib.BrainPower.MAX); ++i)
        {
            DefineLib.BrainPower brainPower = (DefineLib.BrainPower)(i+1);

            // The total gauge combines the best score with the clear counts of all three challenge
            // types. The others gauge uses only the best score. Every remaining category uses the
            // best score plus its own challenge clears.
            if(brainPower == DefineLib.BrainPower.TOTAL /* 총합 */)
            {
                // Get Prob
                float prob = GameFormula.Calculator_BrainPowerTotalProb(
                    DefineLib.MAX_SCORE,
                    TInstance<UserInfo>.Get().BestScore,                                                                // 무한모드
                    TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(ConvertBrainPowerToChallengeType(DefineLib.BrainPower.BLOCK)),    // 도전 1
                    TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(ConvertBrainPowerToChallengeType(DefineLib.BrainPower.ANALYSIS)),  // 도전 2
                    TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(ConvertBrainPowerToChallengeType(DefineLib.BrainPower.LOGIC))       // 도전 3
                    );

                // Set
                BrainPowerFillCounts[i].SetFillCount(0, GameFormula.PointToRate(prob), OnCompletedCount);
                // The fill animates to the rate form of prob, while the counter shows prob rounded
                // by Convert.ToInt32, which rounds halves to even (72.5 shows 72, 73.5 shows 74).
                // Only the fill receives OnCompletedCount, so only fills are counted.
                BrainPowerNumericCounts[i].SetNumericCount(0, Convert.ToInt32(prob));

            }
            else if(brainPower == DefineLib.BrainPower.OTHERS)
            {
                // Get Prob
                float prob = GameFormula.Calculator_BrainPowerOthersProb(
                    DefineLib.MAX_SCORE,
                    TInstance<UserInfo>.Get().BestScore
                    );

                // Set
                BrainPowerFillCounts[i].SetFillCount(0, GameFormula.PointToRate(prob), OnCompletedCount);
                BrainPowerNumericCounts[i].SetNumericCount(0, Convert.ToInt32(prob));
            }
            else
            {
                // Get Prob
                float prob = GameFormula.Calculator_BrainPowerEachProb(
                    DefineLib.MAX_SCORE,
                    TInstance<UserInfo>.Get().BestScore,                                                    // 무한모드
                    TInstance<UserInfo>.Get().GetChallengeStageSuccessCount(ConvertBrainPowerToChallengeType(brainPower))    // 도전n
                    );

                // Set
                BrainPowerFillCounts[i].SetFillCount(0, GameFormula.PointToRate(prob), OnCompletedCount);
                BrainPowerNumericCounts[i].SetNumericCount(0, Convert.ToInt32(prob));
            }
        }
    }

    /// <summary> 모드 카운트 횟수 </summary>
    private void OnCompletedCount()
    {
        completedCount += 1;

        // Every gauge passes this callback, so reaching BrainPower.MAX means all fills are done.
        // All playing sound effects are then stopped, including the one started in SetWindowData,
        // and the counter is reset for the next showing.
        if(completedCount >= Convert.ToInt32(DefineLib.BrainPower.MAX))
        {
            completedCount = DefineLib.ZERO;

            TSingleton<SoundMgr>.Instance.StopAllSE();
        }
    }

    #region  ETC

    /// <summary> BrainPower을 ChallengeType으로 변환한다. </summary>
    private Common.GameData.GDE_ChallengeType ConvertBrainPowerToChallengeType(DefineLib.BrainPower brainPower)
    {
        // Only BLOCK, ANALYSIS and LOGIC map to challenge types A, B and C; any other category
        // yields NONE.
        switch(brainPower)
        {
            case DefineLib.BrainPower.BLOCK:    return Common.GameData.GDE_ChallengeType.A;
            case DefineLib.BrainPower.ANALYSIS: return Common.GameData.GDE_ChallengeType.B;
            case DefineLib.BrainPower.LOGIC:    return Common.GameData.GDE_ChallengeType.C;
        }

        return Common.GameData.GDE_ChallengeType.NONE;
    }

    #endregion ETC

    #region UI Callback Function

    /// <summary> UI 버튼 클릭. </summary>
    public void OnBtnClick_Back()
    {
        TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "SUB_ICON");
        TInstance<GameUI>.Get().GameUI_HideBrainPower();
    }

    #endregion UI Callback Function
}
