/*
 * Shows localized text on a Text component from its LocalKey and re-applies it when the language
 * changes. Instances register in a static list when enabled in play mode and leave it only on
 * destroy, so disabled texts still refresh when ChangeAllLocalizationText walks the list.
 * Localization has to be initialized before these objects wake, because Awake looks up the key
 * right away.
 */
using System.Collections.Generic;
using Framework.Core;
using Framework.Manager.Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIText : MonoBehaviour
{
	protected Text LinkedText;//text component

	public string LocalKey;

	void Awake()
	{
		LinkedText = GetComponent<Text>();

		//초반엔 serial value 가 들어있으므로 현재 언어에 맞는 데이터 변경
		SetupLocalizationText();
	}

	public void SetLocaleKey(string _new_key)
	{
		LocalKey = _new_key;
		SetupLocalizationText();
	}

	void SetupLocalizationText()
	{
		// An empty key leaves the Text as it is.
		if (LocalKey != string.Empty && LinkedText != null)
		{
			LinkedText.text = TSingleton<LocalizationMgr>.Instance.GetLocalizeStr(LocalKey);
		}
	}

	/// <summary> 다국어 동작 디버깅용 </summary>
	public void OnChangeLanguage()
	{
		SetupLocalizationText();
	}


	#region Manager tiven all ui text

	/// <summary>
	/// Shared by every UIText; it is filled in OnEnable and emptied in OnDestroy, not in OnDisable.
	/// </summary>
	protected static List<UIText> AllUILocalizationText = new List<UIText>();

	void OnEnable()
	{
		// The Contains check stops repeated enable calls from adding the same object twice.
		if (Application.isPlaying && !AllUILocalizationText.Contains(this))
		{
			AllUILocalizationText.Add(this);
		}
	}

	void OnDestroy()
	{
		if (Application.isPlaying)
		{
			AllUILocalizationText.Remove(this);
		}
	}

	/// <summary> 다국어 동작 디버깅용 </summary>
	public static void ChangeAllLocalizationText()
	{
		// The count is read once, so the loop covers only the texts registered before it starts.
		int count = AllUILocalizationText.Count;
		for (int i = 0; i < count; ++i)
		{
			AllUILocalizationText[i].OnChangeLanguage();
		}
	}

	#endregion

}
