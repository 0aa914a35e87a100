using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Framework.Core;

/// <summary>
/// Animates an Image fill from a start value to an end value in steps of 0.01, then calls the
/// completion handler.
/// </summary>
public class FillCountAnimator : MonoBehaviour
{
    // 변수
    [SerializeField]
    private float Duration;               // 지속시간
    [SerializeField]
    private Image FillCountImage;         // Target Image  

    // 멤버 변수
    private float currentValue = 0f;                    // 현재 값
    private float elapsedTime = 0f;                     // 스타트 타이밍과 경과 시간
    private float tickTime = 0f;                        // 틱 시간

    // 델리게이터
    private EventHandlerParam_Empty OnCompletedCount;

    // Unity Callback (1)
    private void Awake()
    {
        // The Inspector value is scaled once here, e.g. 50 becomes 0.5. Going from 0 to 1 then
        // waits 0.5 s per 0.01 step.
        Duration *= 0.01f;
    }

    /// <summary>
    /// 시작 값, 목표 값, 숙자 카운팅 종료 시 호출 함수
    /// </summary>
    public void SetFillCount(float startValue, float endValue, EventHandlerParam_Empty onCompletedCount)
    {
        if (startValue != endValue)
        {
            // 시작 값과 끝 값의 차를 구하고 초단위로 나눈다.
            float smallSec = Mathf.Abs(Mathf.Abs(startValue) - Mathf.Abs(endValue));

            this.tickTime = this.Duration / smallSec;
            // The fill shows 0, not startValue, until the first step.
            this.FillCountImage.fillAmount = 0f;
            this.currentValue = startValue;
            this.elapsedTime = 0f;
            this.OnCompletedCount = onCompletedCount;

            StartCoroutine(OnFillCount(startValue, endValue));
        }
        else
        {
            this.FillCountImage.fillAmount = endValue;
            onCompletedCount();
        }
    }

    // Method
    private IEnumerator OnFillCount(float startValue, float endValue)
    {
        // The last step takes currentValue just past endValue, so the final fill can exceed
        // endValue by up to 0.01.
        while (endValue > startValue ? endValue >= currentValue : endValue <= currentValue)
        {
            // At most one step per fixed update, however small tickTime is.
            yield return new WaitForFixedUpdate();
            this.elapsedTime += Time.deltaTime;

            // 경과 시간이 계산 시간 보다 크거나 같아질 경우
            if (this.elapsedTime >= this.tickTime)
            {
                this.elapsedTime = 0f;
                this.currentValue = (endValue > startValue) ? this.currentValue + 0.01f : this.currentValue - 0.01f;
                this.FillCountImage.fillAmount = this.currentValue;
            }
        }

        // 마지막까지 Count하였으면 함수 호출
        if (OnCompletedCount != null)
        {
            OnCompletedCount();
        }
    }
}
