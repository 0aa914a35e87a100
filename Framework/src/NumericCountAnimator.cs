using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts a Text from a start to an end number by 1, appending AddText after the number.
/// </summary>
public class NumericCountAnimator : MonoBehaviour
{
    // 변수
    [SerializeField]
    private float Duration;                   // 지속 시간
    [SerializeField]
    private string AddText;                   // Target Text 더할 Text
    [SerializeField]
    private Text NumericCountText;            // Target Text

    // 멤버 변수
    private readonly StringBuilder builder = new StringBuilder();
    private int currentNumeric = 0;                      // 현재 숫자
    private float elapsedTime = 0f;                      // 스타트 타이밍과 경과 시간
    private float tickTime = 0f;                         // 틱 시간

    // Method
    public void SetNumericCount(int startValue, int endValue)
    {
        // A count still running would step the same number, so it stops first.
        StopAllCoroutines();
        if (startValue != endValue)
        {
            // For 10 to 40 there are 30 steps. Duration 3 gives a tickTime of 0.1 s. Unlike
            // FillCountAnimator, Duration is not scaled.
            int valueSpace = Mathf.Abs(endValue - startValue);

            builder.Clear();
            // The text stays empty until the first step.
            NumericCountText.text = string.Empty;

            this.tickTime = this.Duration / valueSpace;
            this.currentNumeric = startValue;
            this.elapsedTime = 0f;

            StartCoroutine(OnNumericCount(startValue, endValue));
        }
        else
        {
            builder.Remove(0, builder.Length);
            builder.Append(endValue.ToString());
            builder.Append(AddText);
            NumericCountText.text = builder.ToString();
        }
    }

    // Method
    private IEnumerator OnNumericCount(int startValue, int endValue)
    {
        // At most one step per fixed update, so the total time is never shorter than steps × fixed
        // step.
        while (currentNumeric != endValue)
        {
            yield return new WaitForFixedUpdate();
            this.elapsedTime += Time.deltaTime;

            // 경과 시간이 계산 시간 보다 크거나 같아질 경우
            if (this.elapsedTime >= this.tickTime)
            {
                this.elapsedTime = 0f;
                this.currentNumeric = (endValue > startValue) ? this.currentNumeric + 1 : this.currentNumeric - 1;

                builder.Remove(0, builder.Length);
                builder.Append(currentNumeric.ToString());
                builder.Append(AddText);
                NumericCountText.text = builder.ToString();
            }
        }
    }
}
