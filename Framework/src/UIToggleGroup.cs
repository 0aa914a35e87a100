using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggle의 경우, 인덱스 순서대로 있어야 하며 토글에 이벤트를 넣지 않고
/// UIToggleGroup에 이벤트를 넣어서 OnClickToggle에 해당 UIToggle의 인덱스를 넣어주는 방식으로 사용됨.
/// </summary>
[RequireComponent(typeof(ToggleGroup))]
public class UIToggleGroup : MonoBehaviour
{
    /// <summary>
    /// Array position is the index passed to OnClickToggle, so its order must match the OnClick
    /// wiring.
    /// </summary>
    [SerializeField] private UIToggle[] ToggleArray;

    public Action<int, Toggle> EventClickToggle;            // 토글 클릭 이벤트

    ///<summary> 토글 클릭 처리. 해당 이벤트를 OnClick으로 연결해서 사용합니다. </summary>
    ///<param name="index"> UIToggle의 인덱스 </param>
    public void OnClickToggle(int index)
    {
        if (IsToggleIndex(index))
        {
            UIToggle toggle = ToggleArray[index];
            if (null != toggle)
            {
                bool isToggleOn = toggle.IsToggleOn();                  // 토글 상태 체크
                ToggleArray[index].UpdateToggleUI(isToggleOn);          // UI 갱신
                // Refreshes visuals in both states but raises the event only for the toggle that
                // turned on, so in a group switch only the new selection is reported.
                if (isToggleOn && null != EventClickToggle)             // 토글이 선택된 상태라면 이벤트를 호출한다.
                {
                    EventClickToggle(index, ToggleArray[index].toggle);
                }
            }
        }
    }

    ///<summary> 토글의 활성화 설정 </summary>
    public void SetToggleOn(int index)
    {
        if (IsToggleIndex(index))
        {
            ToggleArray[index].SetToggleOn(true);
        }
    }

    ///<summary> 토글 클릭 이벤트 및 토글 상태 초기화 </summary>
    public void Clear()
    {
        EventClickToggle = null;
        int iSize = ToggleArray.Length;
        for (int i = 0; i < iSize; i++)
        {
            // Every element must be assigned; a null entry throws here, unlike in OnClickToggle.
            ToggleArray[i].SetToggleOn(false);
        }
    }

    ///<summary> 가리키는 토글과 일치하는지 체크 </summary>
    public bool IsSameToggle(int index, Toggle toggle)
    {
        if (IsToggleIndex(index))
        {
            return ToggleArray[index].toggle == toggle;
        }
        return false;
    }

    ///<summary> 인덱스 유효성 체크 </summary>
    private bool IsToggleIndex(int index)
    {
        // Out-of-range indexes are ignored by every caller: nothing happens, or false is returned.
        return (0 <= index && index < ToggleArray.Length);
    }
}
