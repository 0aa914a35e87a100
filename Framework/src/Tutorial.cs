/*
 * Runs a scripted tutorial as a fixed step machine: comets fly in, the player answers through
 * TutorialUI, and interceptors shoot the comets down. OnEnable hands two callbacks to TutorialUI
 * and spawns the ship and interceptors; after the UI's start delay OnTutorialStart sets step First
 * and spawns its comet. Each answer reaches OnRoShamBoResult, which fires at the waiting comet and
 * advances currentStep at once. When the shot lands, a destroyed comet may schedule
 * OnRespawnComet, which reads the already advanced step. Comets are tracked per side in FIFO
 * queues that RespawnComet fills and RoShamBoResult drains.
 */
using Common.Define;
using DG.Tweening;
using Framework.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// None holds until OnTutorialStart sets First; each handled answer moves one step forward,
    /// ending at Seventh.
    /// </summary>
    public enum Step
    {
        None,
        First,
        Second,
        Third,
        Fourth,
        Fifth,
        Sixth,
        Seventh
    }

    [SerializeField]
    private Camera MainCamera = null;

    [SerializeField]
    private TutorialUI TutorialUI;

    /// <summary>
    /// Static so TutorialUI can read it for its two-touch rule in Third; as a static field it is
    /// not reset by a scene reload, only by OnTutorialStart.
    /// </summary>
    public static Step currentStep = Step.None;

    private SpaceShip spaceShip;
    private Interceptor leftInterceptor;
    private Interceptor rightInterceptor;

    /// <summary>
    /// Each RoShamBoResult for a side dequeues one comet, so that side needs a queued comet, since
    /// Queue.Dequeue throws on an empty queue.
    /// </summary>
    private Queue<Comet> leftCometQueue = new Queue<Comet>();
    private Queue<Comet> rightCometQueue = new Queue<Comet>();

    private void OnEnable()
    {
        if (null != TutorialUI)
        {
            // Callbacks are registered before the UI's one-second start delay, and the ship and
            // interceptors are spawned right away, so they are on screen before the first comet.
            TutorialUI.TutorialStart(new Framework.Core.EventHandlerParam_Empty(OnTutorialStart), 
                new Framework.Core.EventHandlerParam_Empty(OnRoShamBoResult));

            OnRespawnInterceptor();
            OnRespawnSpaceShip();
        }
    }

    /// <summary>
    /// Marks the tutorial as seen when it starts, so a later launch goes from Logo straight to
    /// Game; the flag is written only if the key exists, which Logo creates before loading this
    /// scene.
    /// </summary>
    private void OnTutorialStart()
    {
        if (PlayerPrefs.HasKey("Tutorial"))
        {
            PlayerPrefs.SetInt("Tutorial", Convert.ToInt32(true));
        }

        currentStep = Step.First;

        OnRespawnComet();
    }

    /// <summary>
    /// Invoked by TutorialUI after the clear text; it loads Game only while the Tutorial scene is
    /// active.
    /// </summary>
    private void OnTutorialEnd()
    {
        if (SceneManager.GetActiveScene().name.Equals("Tutorial"))
        {
            SceneManager.LoadScene("Game");
        }
    }

    /// <summary>
    /// Places the ship at SPACESHIP_POSITION in viewport space and bobs it endlessly: down 0.05
    /// world units over 1 second, back over 0.75 seconds, with SetLoops(-1) repeating the pair.
    /// </summary>
    private void OnRespawnSpaceShip()
    {
        spaceShip = SpaceShip.CreateInstance(transform);

        spaceShip.SetDefaultSpaceShip();

        spaceShip.gameObject.SetActive(true);
        spaceShip.transform.position = MainCamera.ViewportToWorldPoint(Define.SPACESHIP_POSITION);

        Sequence seq = DOTween.Sequence();

        seq.Append(spaceShip.transform.DOMoveY(MainCamera.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y - 0.05f, 1f));
        seq.Append(spaceShip.transform.DOMoveY(MainCamera.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y, 0.75f));
        seq.SetLoops(-1);
        seq.Play();
    }

    private void OnRespawnInterceptor()
    {
        leftInterceptor = Interceptor.CreateInstance(transform);
        rightInterceptor = Interceptor.CreateInstance(transform);

        leftInterceptor.SetDefaultInterceptor();

        leftInterceptor.gameObject.SetActive(true);

        leftInterceptor.transform.position = MainCamera.ViewportToWorldPoint(Define.LEFT_INTERCEPTOR_POSITION);

        Sequence seq = DOTween.Sequence();

        // Both interceptors' bob targets use SPACESHIP_POSITION's y, so after the first tween they
        // bob at the ship's height rather than their own start height.
        seq.Append(leftInterceptor.transform.DOMoveY(MainCamera.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y - 0.05f, 1f));
        seq.Append(leftInterceptor.transform.DOMoveY(MainCamera.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y, 0.75f));
        seq.SetLoops(-1);
        seq.Play();

        rightInterceptor.SetDefaultInterceptor();

        rightInterceptor.gameObject.SetActive(true);

        rightInterceptor.transform.position = MainCamera.ViewportToWorldPoint(Define.RIGHT_INTERCEPTOR_POSITION);

        Sequence seq1 = DOTween.Sequence();

        seq1.Append(rightInterceptor.transform.DOMoveY(MainCamera.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y - 0.05f, 1f));
        seq1.Append(rightInterceptor.transform.DOMoveY(MainCamera.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y, 0.75f));
        seq1.SetLoops(-1);
        seq1.Play();
    }

    /// <summary>
    /// Spawns the comets for the current step. It is also called through Invoke by name, so
    /// renaming it silently stops respawns. Fifth spawns nothing: its answer targets the strong
    /// comet that Fourth's shot puts back in the left queue.
    /// </summary>
    private void OnRespawnComet()
    {
        switch (currentStep)
        {
            case Step.First:
                RespawnComet(DefineLib.Side.Left, new DefineLib.CometState(),
                    Common.GameData.GDE_RoShamBo.Scissor, Common.GameData.GDE_RoShamBo.Rock,
                    Common.GameData.GDE_CometType.Normal, Common.GameData.GDE_CometColor.Green);
                break;
            case Step.Second:
                RespawnComet(DefineLib.Side.RIGHT, new DefineLib.CometState(),
                    Common.GameData.GDE_RoShamBo.Rock, Common.GameData.GDE_RoShamBo.Paper,
                    Common.GameData.GDE_CometType.Normal, Common.GameData.GDE_CometColor.Purple);
                break;
            case Step.Third:
                {
                    // Third sends one comet down each side with the same state; the UI needs both
                    // sides held to answer it.
                    DefineLib.CometState state = new DefineLib.CometState();
                    RespawnComet(DefineLib.Side.Left, state
                        , Common.GameData.GDE_RoShamBo.Paper, Common.GameData.GDE_RoShamBo.Scissor,
                        Common.GameData.GDE_CometType.Normal, Common.GameData.GDE_CometColor.Orange);

                    RespawnComet(DefineLib.Side.RIGHT, state
                       , Common.GameData.GDE_RoShamBo.Scissor, Common.GameData.GDE_RoShamBo.Rock,
                       Common.GameData.GDE_CometType.Normal, Common.GameData.GDE_CometColor.Orange);
                }
                break;
            case Step.Fourth:
                {
                    // isStrong makes the shot in RoShamBoResult re-queue this comet instead of
                    // destroying it.
                    DefineLib.CometState state = new DefineLib.CometState();
                    state.isStrong = true;

                    RespawnComet(DefineLib.Side.Left, state
                        , Common.GameData.GDE_RoShamBo.Rock, Common.GameData.GDE_RoShamBo.Paper,
                        Common.GameData.GDE_CometType.Strong, Common.GameData.GDE_CometColor.Green);
                }
                break;
            case Step.Fifth:
                break;
            case Step.Sixth:
                {
                    DefineLib.CometState state = new DefineLib.CometState();
                    state.isReverse = true;
                    RespawnComet(DefineLib.Side.RIGHT, state
                        , Common.GameData.GDE_RoShamBo.Scissor, Common.GameData.GDE_RoShamBo.Paper,
                        Common.GameData.GDE_CometType.Strong, Common.GameData.GDE_CometColor.Purple);
                }
                break;
        }
    }

    /// <summary>
    /// Fires for the current step, then advances currentStep immediately; the shot lands 0.5
    /// seconds later, so its respawn and clear checks see the next step. Example: in First the left
    /// comet is shot with respawn on and the step becomes Second, so the respawn spawns Second's
    /// right comet.
    /// </summary>
    private void OnRoShamBoResult()
    {
        switch (currentStep)
        {
            case Step.First:
                {
                    RoShamBoResult(DefineLib.Side.Left, true);

                    currentStep = Step.Second;
                }
                break;
            case Step.Second:
                {
                    RoShamBoResult(DefineLib.Side.RIGHT, true);

                    currentStep = Step.Third;
                }
                break;
            case Step.Third:
                {
                    // Only the left shot schedules a respawn, so a single OnRespawnComet, for
                    // Fourth, follows both explosions.
                    RoShamBoResult(DefineLib.Side.Left, true);
                    RoShamBoResult(DefineLib.Side.RIGHT, false);

                    currentStep = Step.Fourth;
                }
                break;
            case Step.Fourth:
                {
                    // No respawn: the strong comet survives this shot and stays queued for Fifth.
                    RoShamBoResult(DefineLib.Side.Left, false);

                    currentStep = Step.Fifth;
                }
                break;
            case Step.Fifth:
                {
                    RoShamBoResult(DefineLib.Side.Left, true);

                    currentStep = Step.Sixth;
                }
                break;
            case Step.Sixth:
                {
                    // The step is already Seventh when this shot lands, which starts
                    // TutorialClear.
                    RoShamBoResult(DefineLib.Side.RIGHT, false);

                    currentStep = Step.Seventh;
                }
                break;
        }
    }

    /// <summary>
    /// Moves a new comet linearly from the side's respawn point to its stop point in 2 seconds,
    /// then lights that side's ring for resultRoShamBo. The comet is queued immediately, before it
    /// arrives; if CreateInstance returns null nothing is spawned or queued.
    /// </summary>
    private void RespawnComet(DefineLib.Side side, DefineLib.CometState cometState, Common.GameData.GDE_RoShamBo roShamBo, Common.GameData.GDE_RoShamBo resultRoShamBo,
        Common.GameData.GDE_CometType cometType, Common.GameData.GDE_CometColor cometColor)
    {
        Comet comet = Comet.CreateInstance();

        if (null != comet)
        {
            Vector3 respawnPos = (side == DefineLib.Side.Left)
                 ? Define.LEFT_COMET_RESPAWN_POSITION : Define.RIGHT_COMET_RESPAWN_POSITION;

            Vector3 stopPos = (side == DefineLib.Side.Left)
                ? Define.LEFT_COMET_STOP_POSITION : Define.RIGHT_COMET_STOP_POSITION;

            comet.gameObject.SetActive(true);
            comet.transform.position = MainCamera.ViewportToWorldPoint(respawnPos);

            comet.SetData(roShamBo, cometType, cometColor, side, cometState);

            float runTime = 2f;

            comet.gameObject.transform.DOMove(MainCamera.ViewportToWorldPoint(stopPos), runTime)
                                            .SetEase(Ease.Linear).OnComplete(() => TutorialUI.SetRingEffect(side, resultRoShamBo));

            if (side == DefineLib.Side.Left)
            {
                leftCometQueue.Enqueue(comet);
            }
            else if (side == DefineLib.Side.RIGHT)
            {
                rightCometQueue.Enqueue(comet);
            }
        }
    }

    /// <summary>
    /// Clears all rings, then fires a laser from the side's interceptor to 1.5 units below the
    /// oldest queued comet in 0.5 seconds. If no laser can be created, nothing is dequeued.
    /// </summary>
    private void RoShamBoResult(DefineLib.Side side, bool isRespawnComet = false)
    {
        TutorialUI.ClearRingEffect();

        LaserBeam laserBeam = LaserBeam.CreateInstance();

        if (null != laserBeam)
        {
            // Dequeued before the shot, so a re-queued strong comet goes to the back of its side's
            // queue.
            Comet target = side == DefineLib.Side.Left ? leftCometQueue.Dequeue() : rightCometQueue.Dequeue();

            if (null != target)
            {
                Vector3 startPos = (side == DefineLib.Side.Left)
                        ? leftInterceptor.transform.position : rightInterceptor.transform.position;

                laserBeam.SetDefaultLaserBeam();

                laserBeam.gameObject.SetActive(true);
                laserBeam.transform.position = startPos;

                laserBeam.transform.DOMoveY(target.transform.position.y - 1.5f, 0.5f).OnComplete(

                    delegate
                    {
                        // Strong path: lights the left Scissor ring whatever the side, calls
                        // ReleaseStrongComet with Paper and re-queues the comet, so the next shot
                        // on that side hits it again.
                        if (target.CometState.isStrong)
                        {
                            TutorialUI.SetRingEffect(DefineLib.Side.Left, Common.GameData.GDE_RoShamBo.Scissor);
                            target.ReleaseStrongComet(Common.GameData.GDE_RoShamBo.Paper);

                            laserBeam.gameObject.SetActive(false);

                            if (side == DefineLib.Side.Left)
                            {
                                leftCometQueue.Enqueue(target);
                            }
                            else if (side == DefineLib.Side.RIGHT)
                            {
                                rightCometQueue.Enqueue(target);
                            }
                        }
                        else
                        {
                            // Normal path: explodes at the comet, hides laser and comet, and hides
                            // the explosion after its RunTime.
                            CometExplosion cometExplosion = CometExplosion.CreateInstance();

                            if (null != cometExplosion)
                            {
                                cometExplosion.transform.position = target.transform.position;
                                cometExplosion.gameObject.SetActive(true);
                                cometExplosion.SetDefaultCometExplosion();

                                StartCoroutine(CometExplosionComplete(cometExplosion, cometExplosion.RunTime));

                                laserBeam.gameObject.SetActive(false);

                                target.gameObject.SetActive(false);

                                // The respawn waits for the explosion's RunTime, by which time
                                // currentStep has moved on.
                                if (isRespawnComet)
                                {
                                    Invoke("OnRespawnComet", cometExplosion.RunTime);
                                }

                                if (currentStep == Step.Seventh)
                                {
                                    TutorialUI.TutorialClear(new Framework.Core.EventHandlerParam_Empty(OnTutorialEnd));
                                }
                            }
                        }
                    });
            }
        }
    }

    private IEnumerator CometExplosionComplete(CometExplosion cometExplosion, float runtime)
    {
        yield return new WaitForSeconds(runtime);
        cometExplosion.gameObject.SetActive(false);
    }
}
