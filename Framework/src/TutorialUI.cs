/*
 * Tutorial screen layer: shows the start and clear texts, lights per-side ring effects, and turns
 * left and right touch events into the result callback that Tutorial registers. TutorialStart and
 * TutorialClear store their callbacks and run them after a 1 or 3 second delay, hiding the text
 * first. During step Third a press counts toward touchCount and the callback fires only once two
 * presses are held; in any other step each press fires it.
 */
using Common.Define;
using Common.GameData;
using Framework.Core;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    [SerializeField]
    private Text TutorialText;

    [SerializeField]
    private Text TutorialClearText;

    /// <summary>
    /// Indexed by Convert.ToInt32 of a GDE_RoShamBo value, so the default size Paper + 1 gives one
    /// slot per value up to Paper; an array saved in the inspector replaces this default.
    /// </summary>
    [SerializeField]
    private GameObject[] LeftRingEffects = new GameObject[Convert.ToInt32(GDE_RoShamBo.Paper) + 1];

    [SerializeField]
    private GameObject[] RightRingEffects = new GameObject[Convert.ToInt32(GDE_RoShamBo.Paper) + 1];

    private EventHandlerParam_Empty OnTutorialStart;
    private EventHandlerParam_Empty OnTutorialClear;
    private EventHandlerParam_Empty OnRoShamBoResult;

    /// <summary>
    /// Shared by both sides: each press in Third adds one and each release subtracts one, never
    /// below zero, so holding left and right together reaches 2.
    /// </summary>
    private int touchCount = 0;

    public TutorialUI()
    {
    }

    public void TutorialStart(EventHandlerParam_Empty onTutorialStart, EventHandlerParam_Empty onRoShamBoResult)
    {
        TutorialText.gameObject.SetActive(true);

        OnRoShamBoResult = onRoShamBoResult;
        OnTutorialStart = onTutorialStart;

        StartCoroutine(WaitTutorialStart());
    }

    public void TutorialClear(EventHandlerParam_Empty onTutorialClear)
    {
        TutorialClearText.gameObject.SetActive(true);
        OnTutorialClear = onTutorialClear;

        StartCoroutine(WaitTutorialClear());
    }

    /// <summary>
    /// Only turns a ring on; rings stay lit until ClearRingEffect, which Tutorial calls before each
    /// shot.
    /// </summary>
    public void SetRingEffect(DefineLib.Side side, GDE_RoShamBo roShambo)
    {
        if (side == DefineLib.Side.Left)
        {
            LeftRingEffects[Convert.ToInt32(roShambo)].SetActive(true);
        }
        else if (side == DefineLib.Side.RIGHT)
        {
            RightRingEffects[Convert.ToInt32(roShambo)].SetActive(true);
        }
    }

    public void ClearRingEffect()
    {
        for (int cnt = 0; cnt < LeftRingEffects.Length; ++cnt)
        {
            LeftRingEffects[cnt].SetActive(false);
        }

        for (int cnt = 0; cnt < RightRingEffects.Length; ++cnt)
        {
            RightRingEffects[cnt].SetActive(false);
        }
    }

    IEnumerator WaitTutorialStart()
    {
        yield return new WaitForSeconds(1f);

        TutorialText.gameObject.SetActive(false);

        if (null != OnTutorialStart)
        {
            OnTutorialStart();
        }
    }

    IEnumerator WaitTutorialClear()
    {
        yield return new WaitForSeconds(3f);

        TutorialClearText.gameObject.SetActive(false);

        if (null != OnTutorialClear)
        {
            OnTutorialClear();
        }
    }

    public void OnPointerDown_LeftRoShamBo()
    {
        if (Tutorial.currentStep == Tutorial.Step.Third)
        {
            ++touchCount;

            // Any press that brings the count to 2 or more fires, so a further press while two are
            // held fires again.
            if (touchCount >= 2)
            {
                if (null != OnRoShamBoResult)
                {
                    OnRoShamBoResult();
                }
            }
        }
        else
        {
            if (null != OnRoShamBoResult)
            {
                OnRoShamBoResult();
            }
        }
    }

    public void OnPointerUp_LeftRoShamBo()
    {
        if (touchCount > 0)
        {
            --touchCount;
        }
    }

    public void OnPointerDown_RightRoShamBo()
    {
        if (Tutorial.currentStep == Tutorial.Step.Third)
        {
            ++touchCount;

            if (touchCount >= 2)
            {
                if (null != OnRoShamBoResult)
                {
                    OnRoShamBoResult();
                }
            }
        }
        else
        {
            if (null != OnRoShamBoResult)
            {
                OnRoShamBoResult();
            }
        }
    }

    public void OnPointerUp_RightRoShamBo()
    {
        if (touchCount > 0)
        {
            --touchCount;
        }
    }
}
