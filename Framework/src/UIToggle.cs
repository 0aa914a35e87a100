using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggle의 경우, 인덱스 순서대로 있어야 하며 토글에 이벤트를 넣지 않고
/// UIToggleGroup에 이벤트를 넣어서 OnClickToggle에 해당 UIToggle의 인덱스를 넣어주는 방식으로 사용됨.
/// </summary>
[RequireComponent(typeof(Toggle))]
public class UIToggle : MonoBehaviour
{
    /// <summary>
    /// Each visual below is optional, and UpdateToggleUI skips any that is unassigned.
    /// </summary>
    [SerializeField] private Text ChangeText;               // 색상을 바꾸고 싶은 Text
    [SerializeField] private Image ChangeImage;             // 색상을 바꾸고 싶은 Image
    [SerializeField] private Color OnColor;                 // 토글 상태가 On일 경우의 색상
    [SerializeField] private Color OffColor;                // 토글 상태가 Off일 경우의 색상
    [SerializeField] private GameObject OnObject;           // 토글 상태가 On일 경우 활성화 시킬 오브젝트
    [SerializeField] private GameObject OffObject;          // 토글 상태가 Off일 경우 활성화 시킬 오브젝트

    /// <summary>
    /// Cached in Awake. Before that, SetToggleOn does nothing and IsToggleOn returns false.
    /// </summary>
    public Toggle toggle { get; private set; }              // Toggle 컴포넌트

    private void Awake()
    {
        if (null == toggle)
        {
            toggle = GetComponent<Toggle>();
        }
    }

    ///<summary> 토글 활성화 여부 설정 </summary>
    public void SetToggleOn(bool isOn)
    {
        if (null != toggle)
        {
            // Only the Toggle value changes here. Colours and objects change only through
            // UpdateToggleUI.
            toggle.isOn = isOn;
        }
    }

    ///<summary> 토글 상태에 따라 UI 요소 갱신 </summary>
    public void UpdateToggleUI(bool isOn)
    {
        if(null != ChangeText)
        {
            ChangeText.color = isOn ? OnColor : OffColor;
        }

        if(null != ChangeImage)
        {
            ChangeImage.color = isOn ? OnColor : OffColor;
        }

        if(null != OnObject)
        {
            OnObject.SetActive(isOn);
        }

        if(null != OffObject)
        {
            // OnObject and OffObject are always set to opposite states.
            OffObject.SetActive(!isOn);
        }
    }

    ///<summary> 토글 상태 체크 </summary>
    public bool IsToggleOn()
    {
        if (null != toggle)
        {
            return toggle.isOn;
        }
        return false;
    }
}
