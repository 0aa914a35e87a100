/*
 * Filters pointer clicks through one static timestamp shared by every UIButton, so a click within
 * 100 ms of the last accepted click on any button is dropped; it also tints the Image from the
 * color block.
 */
namespace Framework.Core.UI.Widget
{
	using System;

	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	/// <summary>
	/// 버튼 클릭 이벤트 delay 체크
	/// </summary>
	public class UIButton : Button
	{
		private static DateTime NowTime;

		public override void OnPointerClick(PointerEventData eventData)
		{
			if (this.interactable == false)
				return;

			double difMilliseconds = new TimeSpan(DateTime.Now.Ticks - NowTime.Ticks).TotalMilliseconds;

			// E.g. accepted at 0 ms, dropped at 60 ms, accepted at 120 ms; the default NowTime has
			// zero ticks, so the first click passes.
			if( difMilliseconds >= 100 )
			{ 			
				NowTime = DateTime.Now;
				base.OnPointerClick(eventData);
			}
		}

		public void SetButtonColor( bool is_enabled )
		{
			Image btn_img = GetComponent<Image>();
			if( btn_img != null )
				btn_img.color = is_enabled ? colors.normalColor : colors.disabledColor;
		}
	}
}
