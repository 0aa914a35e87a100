using UnityEngine;
using Framework.Core;

/// <summary>
/// Blinks the target by flipping its active state each time the periodic callback fires.
/// </summary>
public class TwinkleAnimator : MonoBehaviour
{
    // 변수
    [SerializeField]
    private float AnimLoopTime;              // 깜빡임 시간
    [SerializeField]
    private GameObject TwinkleAnimatorGameObject;            // 깜빡임 연출 오브젝트       

    // 멤버 변수
    private FlowPeriodic flowPeriodic = null;        // 주기성 Flow

    // Unity Callback
    private void Awake()
    {
        flowPeriodic = new FlowPeriodic(AnimLoopTime, OnTime);
        flowPeriodic.Start();
    }

    private void Update()
    {
        if (flowPeriodic != null)
        {
            flowPeriodic.Update();
        }
    }

    private void OnTime()
    {
        // The target's own flag is flipped, whatever its parents' state.
        bool isActive = TwinkleAnimatorGameObject.activeSelf;
        TwinkleAnimatorGameObject.SetActive(!isActive);
    }
}
