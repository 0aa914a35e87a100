/*
 * Runs the in-play HUD and turns taps on two rows of three rock-paper-scissors buttons into round
 * results. SetWindowData stores three callbacks from the game logic, resets touch state and,
 * through SetupComponent, shows the stage or challenge header for one second. Each press first
 * asks OnCheckNextMultiComet whether the next comet needs both sides. If not, the press is judged
 * alone; if so, it waits for a press on the other side, held as a screen position, or for a
 * timeout that counts as a loss. A loss resets the combo and locks the buttons for a recovery
 * period, and Update keeps the score and challenge progress text current every frame.
 */
using Common.Define;
using Common.GameData;
using DG.Tweening;
using Framework.Core;
using Framework.Manager.Localization;
using Framework.Manager.Resource;
using Framework.Manager.Sound;
using Framework.Manager.Vibration;
using Framework.Manager.Window;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIWindow_GamePlay : WindowBase
{
    #region SerializeField
    [SerializeField]
    private Text StageText;
    [SerializeField]
    private Text ScoreText;
    [SerializeField]
    private Text ComboText;
    [SerializeField]
    private Text ChallengeText;
    [SerializeField]
    private RectTransform[] LeftRPS_RT = new RectTransform[3];
    [SerializeField]
    private RectTransform[] RightRPS_RT = new RectTransform[3];
    #endregion

    #region Event Handler
    /// <summary>
    /// Called without a null check on every press, so SetWindowData must run before the first
    /// press.
    /// </summary>
    private EventHandlerCheckMultiComet OnCheckNextMultiComet;
    private EventHandlerSingleRoShamBo OnSingleCometRoShamBoResult;
    private EventHandlerMultiRoShamBo OnMultiCometRoShamBoResult;
    #endregion

    /// <summary>
    /// True while one half of a two-sided press waits for its partner; MultipleTouchWaitTime reads
    /// it to decide whether to punish.
    /// </summary>
    private bool isOneTouching = false;
    /// <summary>
    /// False during the penalty after a loss; presses are ignored until OnJoypadRecoveryPeriod sets
    /// it back.
    /// </summary>
    private bool isJoypadEnable = true;
    /// <summary>
    /// Target count for COMBO and COMET challenges, seconds left for ENDURE, and 0 in normal mode.
    /// </summary>
    private float clearParam = 0.0f;
    /// <summary>
    /// Screen position of a left press still held, read by the right-side handler to pair the two;
    /// reset to Vector3.zero on release.
    /// </summary>
    private Vector3 beforeLeftTouchPos = Vector3.zero;
    private Vector3 beforeRightTouchPos = Vector3.zero;
    private GDE_ClearType clearType = GDE_ClearType.STAGE_LEVEL;

    void Update()
    {
        // Parses the shown label and compares it with the stored score, so the text is rebuilt
        // only when the score has changed.
        if (!TInstance<UserInfo>.Get().Score.Equals(Convert.ToInt32(this.ScoreText.text)))
        {
            this.ScoreText.text = TInstance<UserInfo>.Get().Score.ToString();
        }

        if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE)
        {
            switch (clearType)
            {
                case GDE_ClearType.COMBO:
                    // Shows progress against the target, for example a combo of 7 toward 20
                    // through the LOCALIZATION_SLASH format.
                    ChallengeText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH", TInstance<UserInfo>.Get().Combo.ToString(), clearParam.ToString());
                    break;
                case GDE_ClearType.COMET:
                    ChallengeText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_SLASH", TInstance<UserInfo>.Get().DestroyCount.ToString(), clearParam.ToString());
                    break;
                case GDE_ClearType.ENDURE:
                    // In ENDURE mode clearParam is the seconds left, counted down here. Nothing
                    // clamps it, so it can go below zero.
                    clearParam -= Time.deltaTime;
                    // Math.Round uses round-half-to-even by default, so 12.6 shows 13 and 2.5
                    // shows 2.
                    ChallengeText.text = Math.Round(clearParam).ToString();
                    break;
            }
        }
    }

    public override void InitWindow(WinKey winKey, WindowMgr windowMgr)
    {
        base.InitWindow(winKey, windowMgr);
    }

    public void SetWindowData(EventHandlerSingleRoShamBo onSingleCometRoShamBoResult, EventHandlerMultiRoShamBo onMultiCometRoShamBoResult, EventHandlerCheckMultiComet onCheckNextMultiComet)
    {
        // Resets input state from any earlier round so a stale lock or half-pair does not block
        // the first press.
        isOneTouching = false;
        isJoypadEnable = true;
        ComboText.gameObject.SetActive(false);

        OnCheckNextMultiComet = onCheckNextMultiComet;
        OnSingleCometRoShamBoResult = onSingleCometRoShamBoResult;
        OnMultiCometRoShamBoResult = onMultiCometRoShamBoResult;

        SetupComponent();
    }

    public void ClearWindowData()
    {
        StageText.text = DefineLib.ZERO.ToString();
        ScoreText.text = DefineLib.ZERO.ToString();
        ComboText.text = DefineLib.ZERO.ToString();
    }

    private void SetupComponent()
    {
        // Normal mode shows the stage number and live score; challenge mode hides the score and
        // sets the clear type and target that Update reads to draw progress.
        if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.NORMAL)
        {
            StageText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_STAGE", TInstance<UserInfo>.Get().Stage.ToString());
            ChallengeText.gameObject.SetActive(false);
            ScoreText.gameObject.SetActive(true);

            clearType = GDE_ClearType.STAGE_LEVEL;
            clearParam = 0.0f;
        }
        else if (TInstance<UserInfo>.Get().GameMode == GDE_GameMode.CHALLENGE)
        {
            StageText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_CHALLENGE");
            ScoreText.gameObject.SetActive(false);
            ChallengeText.gameObject.SetActive(true);

            clearType = TInstance<UserInfo>.Get().GetChallengeClearType();
            clearParam = TInstance<UserInfo>.Get().GetChallengeClearParam();
        }
        StageText.gameObject.SetActive(true);
        // The header is hidden again by ActiveStageText after one second.
        StartCoroutine(ActiveStageText());
    }

    private IEnumerator ActiveStageText()
    {
        yield return new WaitForSeconds(1f);        
        StageText.gameObject.SetActive(false);
    }

    #region Check RPS
    /// <summary>
    /// The game's judge returns true for a win; with no handler set the press has no effect.
    /// </summary>
    private void CheckSingleCometRoShamBoResult(DefineLib.Side side, GDE_RoShamBo roShamBo)
    {
        if (OnSingleCometRoShamBoResult != null)
        {
            if (OnSingleCometRoShamBoResult(side, roShamBo) == true)
            {
                WinRoShamBo();
            }
            else
            {
                LoseRoShamBo();
            }
        }
    }

    private void CheckMultiCometRoShamBo(GDE_RoShamBo leftRSB, GDE_RoShamBo rightRSB)
    {
        if (OnMultiCometRoShamBoResult != null)
        {
            if (OnMultiCometRoShamBoResult(leftRSB, rightRSB) == true)
            {
                WinRoShamBo();
            }
            else
            {
                LoseRoShamBo();
            }
        }
    }
    #endregion

    #region RPS Result
    private void WinRoShamBo()
    {
        if (PlayerPrefs.HasKey("InUseLaserBeamID"))
        {
            // Maps the equipped laser ID to a sound in groups of three by integer division: IDs
            // 1-3 give 1, 4-6 give 2, e.g. ID 5 gives (4)/3+1 = 2, playing "SHOOTING_02".
            int nLaserColor = (PlayerPrefs.GetInt("InUseLaserBeamID") - 1) / 3 + 1;
            TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, string.Format("SHOOTING_0{0}", nLaserColor));
        }
        
        ComboText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr("LOCALIZATION_COMBO", TInstance<UserInfo>.Get().Combo.ToString());
        ComboText.gameObject.SetActive(true);
        StartCoroutine(ComboTextDisappearTime());
    }

    private void LoseRoShamBo()
    {
        // Scales the period by DefineLib.MILLISECOND, truncating to int before widening to long
        // for the vibration call.
        long nPeriodVibrate = (int)(DefineLib.WRONG_CLICK_VIBRATION_PERIOD * DefineLib.MILLISECOND);

        TSingleton<SoundMgr>.Instance.PlaySE(FrameworkResKey.SOUND_SE, "WRONG");
        TSingleton<VibrationMgr>.Instance.OnVibrate(nPeriodVibrate);

        // Any wrong answer, including a pair timeout, breaks the combo.
        TInstance<UserInfo>.Get().Combo = DefineLib.ZERO;

        // Locks input and shakes the camera for the same WRONG_CLICK_RECOVERY_PERIOD.
        SetJoypadDisable();
    }

    private IEnumerator ComboTextDisappearTime()
    {
        yield return new WaitForSeconds(DefineLib.COMBO_TEXT_DISAPPEAR_TIME);
        ComboText.gameObject.SetActive(false);
    }

    private void SetJoypadDisable()
    {
        isJoypadEnable = false;

        StartCoroutine(OnJoypadRecoveryPeriod());
        StartCoroutine(TInstance<GameCamera>.Get().Shake(DefineLib.WRONG_CLICK_SHAKE_AMOUNT, DefineLib.WRONG_CLICK_RECOVERY_PERIOD));
    }

    private IEnumerator OnJoypadRecoveryPeriod()
    {        
        yield return new WaitForSeconds(DefineLib.WRONG_CLICK_RECOVERY_PERIOD);        
        isJoypadEnable = true;
    }

    /// <summary>
    /// Runs through Invoke by name after MULTI_TOUCH_WAIT_TIME; if the partner press still has not
    /// come, the lone press counts as a loss. Renaming the method breaks that Invoke call.
    /// </summary>
    private void MultipleTouchWaitTime()
    {
        if (isOneTouching == true)        
            LoseRoShamBo();
    }
    #endregion

    #region Button Event - EventTrigger
    public void OnPointerDown_LeftRoShamBo(int leftRoShamBo)
    {
        if (isJoypadEnable == false)
        {
            return;
        }
        
        // When the next comet needs both hands, the press is paired with a right-button touch that
        // is still held. beforeRightTouchPos holds that touch and is zeroed on pointer-up.
        if (OnCheckNextMultiComet(DefineLib.Side.Left) == true)
        {
            // Looks for a held right press inside one of the right buttons; that button's index
            // becomes the right-hand choice.
            for (int i = 0; i < RightRPS_RT.Length; ++i)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(RightRPS_RT[i], beforeRightTouchPos, TInstance<WindowMgr>.Get().UICamera) == true)
                {
                    CheckMultiCometRoShamBo((GDE_RoShamBo)leftRoShamBo, (GDE_RoShamBo)i);
                    // A matched pair cancels the pending MultipleTouchWaitTime, so it cannot
                    // punish the next pair's first touch.
                    CancelInvoke();
                    isOneTouching = false;
                    return;
                }
            }

            // No partner yet: start the timeout and record this press so a later right press can
            // pair with it.
            Invoke("MultipleTouchWaitTime", DefineLib.MULTI_TOUCH_WAIT_TIME);

            this.beforeLeftTouchPos = Input.mousePosition;
            this.isOneTouching = true;
        }
        else
        {
            CheckSingleCometRoShamBoResult(DefineLib.Side.Left, (GDE_RoShamBo)leftRoShamBo);
        }
    }

    public void OnPointerUp_LeftRoShamBo()
    {        
        // Clearing the position ends the chance for a later right press to pair with this one.
        beforeLeftTouchPos = Vector3.zero;        
    }

    public void OnPointerDown_RightRoShamBo(int rightRoShamBo)
    {
        if(isJoypadEnable == false)
        {
            return;
        }

        // Mirrors the left handler with the sides swapped.
        if(OnCheckNextMultiComet(DefineLib.Side.RIGHT) == true)
        {
            for(int i=0; i<LeftRPS_RT.Length; ++i)
            {
                if(RectTransformUtility.RectangleContainsScreenPoint(LeftRPS_RT[i], beforeLeftTouchPos, TInstance<WindowMgr>.Get().UICamera) == true)
                {
                    CheckMultiCometRoShamBo((GDE_RoShamBo)i, (GDE_RoShamBo)rightRoShamBo);
                    CancelInvoke();
                    isOneTouching = false;
                    return;
                }
            }

            Invoke("MultipleTouchWaitTime", DefineLib.MULTI_TOUCH_WAIT_TIME);

            this.beforeRightTouchPos = Input.mousePosition;
            this.isOneTouching = true;
        }
        else
        {
            CheckSingleCometRoShamBoResult(DefineLib.Side.RIGHT, (GDE_RoShamBo)rightRoShamBo);
        }
    }

    public void OnPointerUp_RightRoShamBo()
    {
        beforeRightTouchPos = Vector3.zero;
    }
    #endregion
}
