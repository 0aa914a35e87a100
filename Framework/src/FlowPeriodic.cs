/*
 * Runs a callback once every PeriodicTime seconds, counting down by Unity's frame delta in Update,
 * which the owner must call each frame. Start arms a full period and Pause freezes the countdown.
 * Restart unpauses with nothing remaining, so the next Update fires at once.
 */
using Framework.Core;
using UnityEngine;

public class FlowPeriodic
{
    public float PeriodicTime { get; protected set; }

    protected EventHandlerParam_Empty OnTimeEvent;

    private float remainTime = 0;

    private bool isStarted = false;

    private bool isPaused = false;



    public FlowPeriodic(float periodicTime, EventHandlerParam_Empty onTimeEvent)
    {
        PeriodicTime = periodicTime;
        OnTimeEvent = onTimeEvent;
    }

    public void Start()
    {
        isStarted = true;
        remainTime = PeriodicTime;
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void Restart()
    {
        remainTime = 0;
        isPaused = false;
    }

    public void Update()
    {
        if (isStarted == false || isPaused)
        {
            return;
        }

        remainTime -= Time.deltaTime;
        if (remainTime <= 0)
        {
            remainTime = PeriodicTime;
            OnTimeEvent();
        }
    }
}
