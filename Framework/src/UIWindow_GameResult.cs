/*
 * Shows the end-of-round result and sends the player's choice back to the game flow through one
 * EventHandlerGameState callback. SetWindowData runs SetupComponent, which awards stars from the
 * score, reports the score, updates the best score, picks the panels for normal or challenge mode,
 * loads the grade silhouette and starts a revive countdown. Revive by ad works only while that
 * countdown runs. Revive by star needs enough stars, otherwise a popup opens that Escape or the
 * confirm button closes with a short scale tween.
 */
using Common.Define;
using Common.GameData;
using Common.Util;
using DG.Tweening;
using Framework.Core;
using Framework.Manager.GameData;
using Framework.Manager.Localization;
using Framework.Manager.Resource;
using Framework.Manager.Sound;
using Framework.Manager.Window;
using Framework.Plugin;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIWindow_GameResult : WindowBase
{
    #region SerializeField
    [SerializeField]
    private Text StarText;
    [SerializeField]
    private Text AddStarText;
    [SerializeField]
    private Text PriceStarText;
    [SerializeField]
    private Text StageText;
    [SerializeField]
    private Text ScoreText;
    [SerializeField]
    private Text BestScoreText;
    [SerializeField]
    private Image GradeImage;
    [SerializeField]
    private Image AdsReviveFill;
    [SerializeField]
    private GameObject FailText;
    [SerializeField]
    private GameObject ScoreContainer;
    [SerializeField]
    private GameObject ReviveContainer;
    [SerializeField]
    private GameObject AddStarContainer;
    [SerializeField]
    private GameObject PopupPanel;
    #endregion

    #region Event
    /// <summary>
    /// Stays null until SetWindowData; EscapeWindow calls it without a check.
    /// </summary>
    EventHandlerGameState OnGameState = null;
    #endregion

    /// <summary>
    /// Seconds since the revive countdown started; drives the fill and resets to 0 when time is up.
    /// </summary>
    private float elapsedTime = 0f;
    /// <summary>
    /// True while the ad revive is still allowed; cleared when the countdown ends.
    /// </summary>
    private bool isRevive = false;

    public override void InitWindow(WinKey winKey, WindowMgr windowMgr)
    {
        base.InitWindow(winKey, windowMgr);
    }

    public override void EscapeWindow()
    {
        if (PopupPanel.activeInHierarchy == true)
        {
            Sequence seqPopup = DOTween.Sequence();
            seqPopup.Append(PopupPanel.transform.DOScale(1.1f, 0.1f));
            seqPopup.Append(PopupPanel.transform.DOScale(0.9f, 0.1f))
                .AppendCallback(() =>
                {
                    PopupPanel.SetActive(false);
                });
        }
        else
        {
            // With no popup open, Escape continues like the continue button but plays no sound.
            OnGameState(GameFlow.StateID.CONTINUE);
        }
    }

    public void SetWindowData(EventHandlerGameState handler)
    {
        OnGameState = handler;

        SetupComponent();
    }

    public void ClearWindowData()
    {
        ScoreText.text = DefineLib.ZERO.ToString();
        BestScoreText.text = DefineLib.ZERO.ToString();
    }

    private void SetupComponent()
    {
        // SetStar adds stars to UserInfo on every call, so SetWindowData should run once per
        // result or stars are awarded twice.
        SetStar();
        SetScore();

        PriceStarText.text = DefineLib.REVIVE_THE_GAME_NEEDED_STAR.ToString();
        StageText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_STAGE", TInstance<UserInfo>.Get().Stage.ToString());

        // Revive is offered once per run, because IsRevived hides it, and never in challenge mode.
        ReviveContainer.SetActive(!TInstance<UserInfo>.Get().IsRevived && TInstance<UserInfo>.Get().GameMode != GDE_GameMode.CHALLENGE);
        ScoreContainer.SetActive(TInstance<UserInfo>.Get().GameMode != GDE_GameMode.CHALLENGE);
        AddStarContainer.SetActive(TInstance<UserInfo>.Get().GameMode != GDE_GameMode.CHALLENGE);
        FailText.SetActive(TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE);
        PopupPanel.SetActive(false);

        // A null grade leaves the image showing whatever sprite it had before.
        var userGrade = GameDBMgr.Data.FindUserGrade(TInstance<UserInfo>.Get().Score);
        if (userGrade != null)
        {
            GradeImage.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.UI_SPRITE, GetSilhouette(userGrade.Grade));
        }

        isRevive = true;
        elapsedTime = 0f;
        StartCoroutine(TimeGivenToRevive());
    }

    private void SetStar()
    {
        int nCalcResult = GameFormula.Calculator_Star(TInstance<UserInfo>.Get().Score);

        TInstance<UserInfo>.Get().Star = (TInstance<UserInfo>.Get().Star + nCalcResult);        
        StarText.text = TInstance<UserInfo>.Get().Star.ToString();

        AddStarText.text = "+" + nCalcResult.ToString();
    }

    private void SetScore()
    {
        AppMarketAuth.Instance.ReportScore(TInstance<UserInfo>.Get().Score);

        ScoreText.text = TInstance<UserInfo>.Get().Score.ToString();

        // Strictly greater, so tying the best score keeps the stored value.
        if (TInstance<UserInfo>.Get().Score > TInstance<UserInfo>.Get().BestScore)
        {
            BestScoreText.text = TInstance<UserInfo>.Get().Score.ToString();
            TInstance<UserInfo>.Get().BestScore = TInstance<UserInfo>.Get().Score;
        }
        else
        {
            BestScoreText.text = TInstance<UserInfo>.Get().BestScore.ToString();
        }        
    }

    private IEnumerator TimeGivenToRevive()
    {
        // Fill rises from 0 to 1 over TIME_GIVEN_TO_REVIVE seconds; with 5 seconds, 2.5 s in, the
        // fill is 0.5. StopAllCoroutines ends this loop along with any other coroutine on this
        // component.
        while (true)
        {
            if (isRevive)
            {
                this.elapsedTime += Time.deltaTime;
                AdsReviveFill.fillAmount = elapsedTime / DefineLib.TIME_GIVEN_TO_REVIVE;
                if (this.elapsedTime >= DefineLib.TIME_GIVEN_TO_REVIVE)
                {
                    this.elapsedTime = 0f;
                    isRevive = false;
                    StopAllCoroutines();
                }
            }
            yield return null;
        }
    }

    private string GetSilhouette(int grade)
    {
        // Prefixes a single 0, so grade 3 gives "UI_Img_Silhouette_Grade03" and grade 10 gives
        // "Grade010".
        return string.Format("UI_Img_Silhouette_Grade0{0}", grade);
    }

    #region ButtonEvent
    public void OnBtnClick_Cotinue()
    {
        if (OnGameState != null)
        {
            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "CONTINUE");
            OnGameState(GameFlow.StateID.CONTINUE);
        }
    }

    public void OnBtnClick_ReviveAd()
    {
        // Ignored once the countdown has run out.
        if (isRevive == false)
        {
            return;
        }

        if (OnGameState != null)
        {
            OnGameState(GameFlow.StateID.REVIVE_ADS);
        }
    }

    public void OnBtnClick_ReviveStar()
    {
        // Star revive depends only on the balance, not on the countdown.
        if (TInstance<UserInfo>.Get().Star >= DefineLib.REVIVE_THE_GAME_NEEDED_STAR)
        {
            if (OnGameState != null)
            {
                OnGameState(GameFlow.StateID.REVIVE_STAR);
            }
        }
        else
        {
            PopupPanel.SetActive(true);

            Sequence seqPopup = DOTween.Sequence();
            seqPopup.Append(PopupPanel.transform.DOScale(1.1f, 0.1f));
            // Pops the popup in: grows to 1.1, then settles at full size.
            seqPopup.Append(PopupPanel.transform.DOScale(1f, 0.1f));
        }
    }

    public void OnBtnClick_NotStarConfirm()
    {
        Sequence seqPopup = DOTween.Sequence();
        seqPopup.Append(PopupPanel.transform.DOScale(1.1f, 0.1f));
        // Shrinks to 0.9 before hiding; the next open tweens the scale back to 1.
        seqPopup.Append(PopupPanel.transform.DOScale(0.9f, 0.1f))
            .AppendCallback(() =>
            {
                PopupPanel.SetActive(false);
            });
    }
    #endregion
}
