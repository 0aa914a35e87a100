/*
 * Runs a round of the game as a state machine. Awake registers each StateID with its handlers,
 * GameState or ChangeState moves between states, and Update ticks the current state. PLAY starts a
 * coroutine that spawns comets on a timer, and the play screen calls back into
 * OnSingleCometRoShamBoResult or OnMultiCometRoShamBoResult for each player choice. A won choice
 * weakens or destroys comets, adds score and checks the stage goal, moving to NEXT in normal mode
 * or CLEAR in challenge mode. FAIL, RESULT, CONTINUE and the two revive states handle losing, ads
 * and the return to HOME, all sharing progress through UserInfo.
 */
using Common.Define;
using Common.GameData;
using Common.Util;
using DG.Tweening;
using Framework.Core;
using Framework.Core.Flow;
using Framework.Manager.GameData;
using Framework.Plugin;
using System;
using System.Collections;
using UnityEngine;

public class GameFlow : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last full-page ad. Update adds to it in every state using scaled time.
    /// CONTINUE shows an ad only once it reaches AD_CHARGING_TIME, and resets it only after an ad
    /// call succeeds.
    /// </summary>
    private float advertisingTime;
    private FlowState<StateID> FlowControl = new FlowState<StateID>();

    public enum StateID
    {
        NONE = 0,
        HOME,
        PLAY,
        FAIL,
        NEXT,
        CLEAR,
        RESULT,
        CONTINUE,
        REVIVE_ADS,
        REVIVE_STAR,
    }

    private void Awake()
    {
        MakeFSM();        
    }

    void Update()
    {
        if (null != FlowControl)
        {
            FlowControl.UpdateState();
        }

        advertisingTime += Time.deltaTime;
    }

    /// <summary>
    /// Hides all four game screens. Most states call it on entry so that only the screen they show
    /// afterwards stays visible.
    /// </summary>
    private void Clear()
    {
        TInstance<GameUI>.Get().GameUI_HideGameHome();
        TInstance<GameUI>.Get().GameUI_HideGamePlay();
        TInstance<GameUI>.Get().GameUI_HideGameResult();
        TInstance<GameUI>.Get().GameUI_HideChallenge();
    }

    /// <summary>
    /// Handles one player choice against the comet on one side. It returns false only when a comet
    /// exists and the choice loses; with no comet on that side it returns true and does nothing. On
    /// a win the laser fires and the comet is resolved before Combo rises, so scoring in
    /// SetRoShamBoResult uses the combo from before this hit.
    /// </summary>
    private bool OnSingleCometRoShamBoResult(DefineLib.Side side, GDE_RoShamBo roShamBo)
    {
        Comet comet = TInstance<ObjectControl>.Get().GetComet(side, true);
        if (null != comet)
        {
            if (IsWinnerRoShamBo(comet, roShamBo))
            {
                TInstance<ObjectControl>.Get().OnLaunchLaserBeam(side, comet);
                SetRoShamBoResult(side);
                TInstance<UserInfo>.Get().Combo++;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Both comets must be present and both choices must win. If either comet is missing it returns
    /// true with no effect, and one lost side fails the whole pair. When exactly one comet is
    /// strong, only that one gets ReleaseMultiComet. Both sides are resolved before Combo rises
    /// once, so a pair counts as one combo step but can add two to DestroyCount.
    /// </summary>
    private bool OnMultiCometRoShamBoResult(GDE_RoShamBo leftRoShamBo, GDE_RoShamBo rightRoShamBo)
    {
        Comet leftComet = TInstance<ObjectControl>.Get().GetComet(DefineLib.Side.Left, true);
        Comet rightComet = TInstance<ObjectControl>.Get().GetComet(DefineLib.Side.RIGHT, true);
        if (null != leftComet &&
            null != rightComet)
        {
            if (IsWinnerRoShamBo(leftComet, leftRoShamBo) &&
                IsWinnerRoShamBo(rightComet, rightRoShamBo))
            {   
                if (leftComet.CometState.isStrong &&
                    false == rightComet.CometState.isStrong)
                {
                    leftComet.ReleaseMultiComet();
                }
                else if (rightComet.CometState.isStrong &&
                    false == leftComet.CometState.isStrong)
                {
                    rightComet.ReleaseMultiComet();
                }

                TInstance<ObjectControl>.Get().ReturnSparkEffect();
                TInstance<ObjectControl>.Get().OnLaunchLaserBeam(DefineLib.Side.Left, leftComet);
                TInstance<ObjectControl>.Get().OnLaunchLaserBeam(DefineLib.Side.RIGHT, rightComet);
                SetRoShamBoResult(DefineLib.Side.Left);
                SetRoShamBoResult(DefineLib.Side.RIGHT);
                TInstance<UserInfo>.Get().Combo++;                
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Resolves a won comet. A strong comet survives: it gets a new random shape through
    /// ReleaseStrongComet, with no score and no destroy count. Any other comet is stopped and
    /// exploded, scored in normal mode only, and counted, and then the stage goal is checked.
    /// </summary>
    private void SetRoShamBoResult(DefineLib.Side side)
    {
        Comet comet = TInstance<ObjectControl>.Get().GetComet(side, true);
        if (null != comet)
        {
            if (comet.CometState.isStrong)
            {
                GDE_RoShamBo newRoshamBo = (GDE_RoShamBo)GameFormula.GetRandomValue(0, 3);
                comet.ReleaseStrongComet(newRoshamBo);
            }
            else
            {
                // The comet is fetched again with false instead of true before it is torn down.
                // DOKill, SetActive(false) and StopAllCoroutines halt its tween and coroutines so
                // it cannot move once the explosion starts.
                comet = TInstance<ObjectControl>.Get().GetComet(side, false);
                comet.gameObject.transform.DOKill(false);
                comet.gameObject.SetActive(false);
                comet.StopAllCoroutines();
                TInstance<ObjectControl>.Get().OnCometExplosion(comet);

                if (GDE_GameMode.NORMAL == TInstance<UserInfo>.Get().GameMode)
                {
                    // The comet type's base score and the combo multiplier for the current Combo
                    // are combined by Calculator_Score.
                    int score = GameDBMgr.Data.FindCometScore(comet.CometType);
                    float comboScore = GameDBMgr.Data.FindComboScore(TInstance<UserInfo>.Get().Combo);
                    int totalScore = GameFormula.Calculator_Score(score, comboScore);
                    TInstance<UserInfo>.Get().Score += totalScore;
                }

                TInstance<UserInfo>.Get().DestroyCount += DefineLib.ONE;
                // In a multi-comet win this runs for both sides, so the goal can be met twice.
                // Because ChangeState ignores a request for the current state, NEXT or CLEAR is
                // entered only once.
                if (true == CheckStageClear())
                {
                    if (GDE_GameMode.NORMAL == TInstance<UserInfo>.Get().GameMode)
                    {
                        ChangeState(StateID.NEXT);
                    }
                    else if (GDE_GameMode.CHALLENGE == TInstance<UserInfo>.Get().GameMode)
                    {
                        ChangeState(StateID.CLEAR);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports whether the current stage's goal is met, reading the data row for the current mode.
    /// Normal mode compares DestroyCount with ClearParam; challenge mode picks the counter by
    /// ClearType. A missing row or any other mode gives false. For example, a normal ClearParam of
    /// 10 with a DestroyCount of 10 gives true.
    /// </summary>
    private bool CheckStageClear()
    {
        if (GDE_GameMode.NORMAL == TInstance<UserInfo>.Get().GameMode)
        {
            var normalData = GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);
            if (null != normalData)
            {
                return TInstance<UserInfo>.Get().DestroyCount >= normalData.ClearParam;
            }
        }
        else if (GDE_GameMode.CHALLENGE == TInstance<UserInfo>.Get().GameMode)
        {
            var challengeData = GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);
            if (null != challengeData)
            {
                switch (challengeData.ClearType)
                {
                    case GDE_ClearType.COMBO:
                        {
                            // Combo rises after this check, so the hit being checked counts here.
                            return TInstance<UserInfo>.Get().Combo + DefineLib.ONE >= challengeData.ClearParam;
                        }

                    case GDE_ClearType.COMET:
                        {
                            return TInstance<UserInfo>.Get().DestroyCount >= challengeData.ClearParam;
                        }

                    // ENDURE challenges clear on the first hit after ElapsedTime reaches the target,
                    // not when the time itself is reached.
                    case GDE_ClearType.ENDURE:
                        {
                            return TInstance<UserInfo>.Get().ElapsedTime >= challengeData.ClearParam;
                        }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Passed to the play screen, which forwards the question to ObjectControl for the given side.
    /// </summary>
    private bool IsNextMultiComet(DefineLib.Side side)
    {
        return TInstance<ObjectControl>.Get().IsNextMultiComet(side);
    }

    /// <summary>
    /// Calculator_RoShamBo compares the player's choice with the comet's shape. A normal comet is
    /// beaten when the result is negative and a reversed comet when it is positive, so reversing
    /// flips which choice wins. A zero result loses in both cases.
    /// </summary>
    private bool IsWinnerRoShamBo(Comet comet, GDE_RoShamBo roShamBo)
    {
        if (true == comet.CometState.isReverse)
        {
            return GameFormula.Calculator_RoShamBo(roShamBo, comet.RoShamBo) > 0;
        }
        else
        {
            return GameFormula.Calculator_RoShamBo(roShamBo, comet.RoShamBo) < 0;
        }
    }

    /// <summary>
    /// Spawn interval in seconds from the current mode's data row. It is 0 when no row is found,
    /// which leaves OnGameStart with no timed wait between spawns.
    /// </summary>
    private float GetCometRespawnTime()
    {
        if (GDE_GameMode.NORMAL == TInstance<UserInfo>.Get().GameMode)
        {
            var normalData = GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);
            if (null != normalData)
            {
                return normalData.RespawnTime;
            }
        }
        else if (GDE_GameMode.CHALLENGE == TInstance<UserInfo>.Get().GameMode)
        {
            var challengeData = GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);
            if (null != challengeData)
            {
                return challengeData.RespawnTime;
            }
        }

        return 0.0f;
    }

    /// <summary>
    /// Upper bound for the spawn loop in OnGameStart. In normal mode it is the stage's ClearParam,
    /// the same number CheckStageClear requires; in challenge mode it is the HUNDRED constant
    /// whatever the challenge's ClearType.
    /// </summary>
    private int GetCometRespawnCount()
    {
        if (GDE_GameMode.NORMAL == TInstance<UserInfo>.Get().GameMode)
        {
            var normalData = GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);
            if (null != normalData)
            {
                return normalData.ClearParam;
            }
        }
        else if (GDE_GameMode.CHALLENGE == TInstance<UserInfo>.Get().GameMode)
        {
            return DefineLib.HUNDRED;
        }

        return 0;
    }

    /// <summary>
    /// Chance passed to CheckMultiComet for each spawn; it is 0 when no data row is found.
    /// </summary>
    private float GetCometMultiProb()
    {
        if (GDE_GameMode.NORMAL == TInstance<UserInfo>.Get().GameMode)
        {
            var normalData = GameDBMgr.Data.FindNormalMode(TInstance<UserInfo>.Get().Stage);
            if (null != normalData)
            {
                return normalData.MultiProb;
            }
        }
        else if (GDE_GameMode.CHALLENGE == TInstance<UserInfo>.Get().GameMode)
        {
            var challengeData = GameDBMgr.Data.FindChallengeMode(TInstance<UserInfo>.Get().ChallengeStage, TInstance<UserInfo>.Get().ChallengeType);
            if (null != challengeData)
            {
                return challengeData.MultiProb;
            }
        }

        return 0.0f;
    }

    /**
     * @brief Method of creating instance
     * @return instance
     */
    public static GameFlow CreateInstance()
    {
        // Creates a new root object at the origin to hold the flow. AddComponent runs Awake at
        // once, so the state machine exists before the caller changes state.
        GameObject container = new GameObject("[GAME_FLOW]");
        container.transform.position = Vector3.zero;
        container.AddComponent<GameFlow>();

        return container.GetComponent<GameFlow>();
    }
    #region FSM Methods
    /**
     * @brief Make FSM method
     */
    private void MakeFSM()
    {
        // Each AddState call takes enter, update and exit handlers in that order. NONE has no
        // handlers, only PLAY has an update handler, and only CLEAR has an exit handler.
        FlowControl.AddState(StateID.NONE, null, null, null);
        FlowControl.AddState(StateID.HOME, HOME_OnEnter, null, null);
        FlowControl.AddState(StateID.PLAY, PLAY_OnEnter, PLAY_OnUpdate, null);
        FlowControl.AddState(StateID.FAIL, FAIL_OnEnter, null, null);
        FlowControl.AddState(StateID.NEXT, NEXT_OnEnter, null, null);
        FlowControl.AddState(StateID.CLEAR, CLEAR_OnEnter, null, CLEAR_OnExit);
        FlowControl.AddState(StateID.RESULT, RESULT_OnEnter, null, null);
        FlowControl.AddState(StateID.CONTINUE, CONTINUE_OnEnter, null, null);
        FlowControl.AddState(StateID.REVIVE_ADS, REVIVE_ADS_OnEnter, null, null);
        FlowControl.AddState(StateID.REVIVE_STAR, REVIVE_STAR_OnEnter, null, null);
    }

    /**
     * @brief Call for the status change method
     * @param stateID state enum
     */
    public void GameState(StateID stateID)
    {
        // Public entry used as a callback by the UI and by ObjectControl; it goes through the same
        // guard as ChangeState.
        ChangeState(stateID);
    }

    /**
     * @brief Method for the status change method
     * @param stateID state enum
     */
    private void ChangeState(StateID stateID)
    {
        // Skips the change when CheckState reports the requested state, so a repeated request does
        // not run OnEnter again.
        if (true == FlowControl.CheckState(stateID))
        {
            return;
        }

        FlowControl.ChangeState(stateID);
    }

    /**
     * @brief Home state : ONEnter delegate method
     */
    private void HOME_OnEnter()
    {
        // The banner is shown unless the stored SkipAds value is nonzero; with no SkipAds key, ads
        // are shown.
        bool skipAds = PlayerPrefs.HasKey("SkipAds") ? Convert.ToBoolean(PlayerPrefs.GetInt("SkipAds")) : false;
        if (false == skipAds)
        {
            GoogleAdMob.Instance.ShowBannerAd();
        }

        Clear();
        TInstance<UserInfo>.Get().Clear();
        // The home screen gets GameState as its callback and the challenge screen gets
        // ChangeState; both go through the same guard.
        TInstance<GameUI>.Get().GameUI_ShowGameHome(GameState);
        if (GDE_GameMode.CHALLENGE == TInstance<UserInfo>.Get().GameMode)
        {
            TInstance<GameUI>.Get().GameUI_ShowChallenge(ChangeState);
        }
    }

    /**
     * @brief Play state : OnEnter delegate method
     */
    private void PLAY_OnEnter()
    {
        GoogleAdMob.Instance.HideBannerAd();

        // The Play counter rises only if the key already exists and this entry is not a revive, so
        // resuming after a revive does not count as a new play.
        if (PlayerPrefs.HasKey("Play") && false == TInstance<UserInfo>.Get().IsRevived)
        {
            PlayerPrefs.SetInt("Play", PlayerPrefs.GetInt("Play") + 1);
        }

        Clear();
        TInstance<ObjectControl>.Get().Clear();
        TInstance<GameUI>.Get().GameUI_ShowGamePlay(OnSingleCometRoShamBoResult, OnMultiCometRoShamBoResult, IsNextMultiComet);
        // The ship and interceptors are enabled for every challenge start and for normal stage 1
        // when not reviving. Later normal stages and revives leave them as they already are.
        if (GDE_GameMode.CHALLENGE == TInstance<UserInfo>.Get().GameMode)
        {
            TInstance<ObjectControl>.Get().SetSpaceShip(true);
            TInstance<ObjectControl>.Get().SetInterceptor(true);
        }
        else if (GDE_GameMode.NORMAL == TInstance<UserInfo>.Get().GameMode && DefineLib.ONE == TInstance<UserInfo>.Get().Stage && false == TInstance<UserInfo>.Get().IsRevived)
        {
            TInstance<ObjectControl>.Get().SetSpaceShip(true);
            TInstance<ObjectControl>.Get().SetInterceptor(true);
        }

        TInstance<ObjectControl>.Get().SetSpaceMap();

        // The spawn coroutine belongs to this component, so StopAllCoroutines in FAIL, NEXT and
        // CLEAR ends it.
        StartCoroutine(OnGameStart());
    }

    /**
     * @brief Play state : OnUpdate delegate method
     */
    private void PLAY_OnUpdate()
    {
        // ElapsedTime counts scaled seconds only while the flow is in PLAY, and the ENDURE goal
        // compares against it.
        TInstance<UserInfo>.Get().ElapsedTime += Time.deltaTime;
    }

    /**
     * @brief Play state : Launching coroutine
     * @return return value
     */
    IEnumerator OnGameStart()
    {
        // Stage data is read once when the coroutine starts and is not read again while it runs.
        float multiProb = GetCometMultiProb();
        float respawnTime = GetCometRespawnTime();
        int respawnCount = GetCometRespawnCount();

        yield return new WaitForSeconds(DefineLib.ONE);

        // Spawning continues while UserInfo.RespawnCount is below respawnCount. This coroutine
        // never changes that counter, so the loop ends when other code raises it or the coroutine
        // is stopped. For example, a respawnCount of 10 keeps spawning while RespawnCount is 9 or
        // less.
        while (respawnCount >= TInstance<UserInfo>.Get().RespawnCount + 1)
        {
            yield return new WaitForSeconds(respawnTime);

            DefineLib.Side cometSide = DefineLib.Side.NONE;

            // A multi spawn shows the spark and sends one comet down each side; otherwise one
            // random side gets a single comet. GameState is passed along so the comets can change
            // the flow state themselves.
            if (true == GameFormula.CheckMultiComet(multiProb))
            {
                TInstance<ObjectControl>.Get().OnSparkEffect();
                TInstance<ObjectControl>.Get().RespawnComet(DefineLib.Side.Left, GameState, true);
                TInstance<ObjectControl>.Get().RespawnComet(DefineLib.Side.RIGHT, GameState, true);
            }
            else
            {
                cometSide = (DefineLib.Side)GameFormula.GetRandomValue((int)DefineLib.Side.Left, (int)DefineLib.Side.RIGHT + 1);
                TInstance<ObjectControl>.Get().RespawnComet(cometSide, GameState, false);
            }
        }
    }

    /**
     * @brief Fail state : OnEnter delegate method
     */
    private void FAIL_OnEnter()
    {
        Clear();
        // Stops the spawn loop and any pending delayed coroutine before the ship explosion plays.
        StopAllCoroutines();

        TInstance<ObjectControl>.Get().Clear();
        // The first callback hides the ship and interceptors at the destroy point in the
        // animation; the second moves to RESULT when the explosion finishes.
        TInstance<ObjectControl>.Get().OnSpaceShipExplosion(OnSpaceShipDestroy, OnSpaceShipExplosionComplete);

        TSingleton<Framework.Manager.Sound.SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "FAIL");
    }

    /**
     * @brief When you receive a event with the spaceship destroyed
     */
    private void OnSpaceShipDestroy()
    {
        TInstance<ObjectControl>.Get().SetSpaceShip(false);
        TInstance<ObjectControl>.Get().SetInterceptor(false);
    }

    /**
     * @brief When you receive a event with the spaceship explosion complete
     */
    private void OnSpaceShipExplosionComplete()
    {
        GameState(StateID.RESULT);
    }

    /**
     * @brief Next state : OnEnter delegate method
     */
    private void NEXT_OnEnter()
    {
        // The per-stage counters are reset before Stage rises, so the goal check and the spawn
        // loop start from zero on the new stage. Score and Combo carry over.
        TInstance<UserInfo>.Get().RespawnCount = DefineLib.ZERO;
        TInstance<UserInfo>.Get().DestroyCount = DefineLib.ZERO;

        StopAllCoroutines();
        TInstance<ObjectControl>.Get().Clear();
        TInstance<UserInfo>.Get().Stage += DefineLib.ONE;

        StartCoroutine(WaitNextStage());
    }

    /**
     * @brief Next state : Launching coroutine
     * @return return value
     */
    IEnumerator WaitNextStage()
    {
        // PLAY is entered one second later and reads the new stage's data.
        yield return new WaitForSeconds(DefineLib.ONE);
        ChangeState(StateID.PLAY);
    }

    /**
     * @brief Clear state : OnEnter delegate method
     */
    private void CLEAR_OnEnter()
    {
        Clear();
        StopAllCoroutines();

        // With timeScale at 0.05, the scaled 0.05-second wait in OnCometAllExplosion lasts about
        // one real second before normal speed returns.
        Time.timeScale = DefineLib.ONE * 0.05f;
        TInstance<UserInfo>.Get().SetChallengeStageSuccess(TInstance<UserInfo>.Get().ChallengeType, TInstance<UserInfo>.Get().ChallengeStage);

        StartCoroutine(OnCometAllExplosion());
    }

    private void CLEAR_OnExit()
    {
        // Objects left over from the cleared challenge are removed when the flow leaves CLEAR,
        // whichever state comes next.
        TInstance<ObjectControl>.Get().Clear();
    }

    /**
    * @brief Clear state : Launching coroutine
    * @return return value
    */
    IEnumerator OnCometAllExplosion()
    {
        yield return new WaitForSeconds(0.05f);
        Time.timeScale = DefineLib.ONE;
        // All comets explode at normal speed, and the completion screen follows one second later
        // with ChangeState as its callback.
        TInstance<ObjectControl>.Get().OnCometAllExplosion();
        StartCoroutine(ChallengeCompleted());
    }

    IEnumerator ChallengeCompleted()
    {
        yield return new WaitForSeconds(1.0f);
        TInstance<GameUI>.Get().GameUI_ShowChallengeCompleted(ChangeState);
    }

    /**
     * @brief Result state : OnEnter delegate method
     */
    private void RESULT_OnEnter()
    {
        bool skipAds = PlayerPrefs.HasKey("SkipAds") ? Convert.ToBoolean(PlayerPrefs.GetInt("SkipAds")) : false;
        if (false == skipAds)
        {
            GoogleAdMob.Instance.ShowBannerAd();
        }

        Clear();
        // Greys the map and shows the result screen one second later; the screen gets GameState to
        // choose the next state.
        TInstance<ObjectControl>.Get().SetGrayScaleSpaceMap();
        StartCoroutine(WaitShowGameResult());
    }

    /**
    * @brief Result state : Launching coroutine
    * @return return value
    */
    IEnumerator WaitShowGameResult()
    {
        yield return new WaitForSeconds(DefineLib.ONE);
        TInstance<GameUI>.Get().GameUI_ShowGameResult(GameState);
    }

    /**
     * @brief Continue state : OnEnter delegate method
     */
    private void CONTINUE_OnEnter()
    {
        Clear();
        TInstance<UserInfo>.Get().Clear();
        // HOME is entered before the ad, so its OnEnter has already reset UserInfo and shown the
        // home screen by the time the ad starts.
        GameState(StateID.HOME);

        bool skipAds = PlayerPrefs.HasKey("SkipAds") ? Convert.ToBoolean(PlayerPrefs.GetInt("SkipAds")) : false;
        // A full-page ad is tried only when ads are not skipped and enough time has passed. Unity
        // Ads is tried only if AdMob reports failure, and advertisingTime is kept when both fail,
        // so the next continue tries again.
        if (false == skipAds &&
            advertisingTime >= DefineLib.AD_CHARGING_TIME)
        {
            if (false == GoogleAdMob.Instance.ShowFullPageAd() && false == UnityAds.Instance.ShowSkipVideoAd())
            {
                Debug.LogError("Full Page Ad Fail!");
                return;
            }

            advertisingTime = 0.0f;
        }
    }

    /**
     * @brief ReviveAds state : OnEnter delegate method
     */
    private void REVIVE_ADS_OnEnter()
    {
        // FinishedRewardVideoAd is the reward callback for both ad providers. If neither provider
        // starts an ad, an error is logged and the flow stays in REVIVE_ADS.
        if (false == GoogleAdMob.Instance.ShowRewardVideoAd(FinishedRewardVideoAd) && 
            false == UnityAds.Instance.ShowRewardVideoAd(FinishedRewardVideoAd))
        {
            Debug.LogError("Reward Video Ad Fail!");
            return;
        }
    }

    /**
     * @brief Revive States
     */
    private void FinishedRewardVideoAd()
    {
        // A revive continues the current stage: the spawn and destroy counts restart, and
        // IsRevived stops PLAY_OnEnter from counting a new play.
        TInstance<UserInfo>.Get().RespawnCount = DefineLib.ZERO;
        TInstance<UserInfo>.Get().DestroyCount = DefineLib.ZERO;
        TInstance<UserInfo>.Get().IsRevived = true;
        // The ship and interceptors went with the explosion; a revive brings them back.
        TInstance<ObjectControl>.Get().SetSpaceShip(true);
        TInstance<ObjectControl>.Get().SetInterceptor(true);
        GameState(StateID.PLAY);
    }

    /**
    * @brief ReviveStar state : OnEnter delegate method
    */
    private void REVIVE_STAR_OnEnter()
    {
        // Pays the revive cost in stars, then revives the same way as a finished reward ad.
        TInstance<UserInfo>.Get().Star -= DefineLib.REVIVE_THE_GAME_NEEDED_STAR;
        TInstance<UserInfo>.Get().RespawnCount = DefineLib.ZERO;
        TInstance<UserInfo>.Get().DestroyCount = DefineLib.ZERO;
        TInstance<UserInfo>.Get().IsRevived = true;
        // The ship and interceptors went with the explosion; a revive brings them back.
        TInstance<ObjectControl>.Get().SetSpaceShip(true);
        TInstance<ObjectControl>.Get().SetInterceptor(true);
        GameState(StateID.PLAY);
    }

    #endregion
}
