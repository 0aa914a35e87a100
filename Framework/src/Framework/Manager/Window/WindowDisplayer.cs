/*
 * Shows and hides windows rented from WindowInstanceMgr, keeping escapeWindows as the open-window
 * order with the last entry topmost. After every show or hide, sibling indices are rewritten to
 * match that order, and the back key acts only on the last entry. Keys marked HideDestroy go
 * through the ForHideDestroy methods, which track one specific instance instead of looking it up
 * by ID.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Core;
using Framework.Manager.Log;

namespace Framework.Manager.Window
{
    public class WindowDisplayer
    {
		Transform holder;
		Transform holder_Top;
		List<WindowBase> escapeWindows = new List<WindowBase>();

		WindowInstanceMgr windowInstMgr;
		
		public WindowDisplayer(WindowInstanceMgr windowInstMgr, Transform holder, Transform holder_Top)
		{
			this.windowInstMgr = windowInstMgr;

			this.holder = holder;
			this.holder_Top = holder_Top;
		}

		public void ShowWindow(WinKey winKey, bool playAni)
		{
			// Keys marked TopWindow are parented under holder_Top; all others go under holder.
			WindowBase window = windowInstMgr.RentWindow(winKey, (winKey.TopWindow) ? holder_Top : holder);
			window.transform.SetAsLastSibling();
			OpenWindow(window, playAni);

			// A cached window shown again moves to the top instead of being listed twice.
			escapeWindows.Remove(window);
			escapeWindows.Add(window);

			RearrangeAllShowingWindows();
		}

		public void HideWindow(WinKey winKey, bool playAni)
		{
			if (winKey.HideDestroy)
			{
				LogManager.LogError("WindowDisplayer.HideWindow() : Use HideWindowForHideDestroy(WindowBase,bool)");
				return;
			}

			// Searches from the end, so the most recently shown window with this ID is closed; a
			// key that is not showing is ignored.
			for (int i = escapeWindows.Count - 1; i >= 0; i--)
			{
				if (escapeWindows[i].WinKey.ID == winKey.ID)
				{
					CloseWindow(escapeWindows[i], playAni);
					// The window is returned right after CloseWindow, so when playAni is set,
					// deactivation happens later, from the animator's callback.
					windowInstMgr.ReturnWindow(escapeWindows[i]);
					escapeWindows.RemoveAt(i);
					break;
				}
			}

			RearrangeAllShowingWindows();
		}

		public void ShowWindowForHideDestroy(WindowBase window, bool playAni)
		{
			window.transform.SetAsLastSibling();
			OpenWindow(window, playAni);

			escapeWindows.Add(window);

			RearrangeAllShowingWindows();
		}

		public void HideWindowForHideDestroy(WindowBase window, bool playAni)
		{
			if (!window.WinKey.HideDestroy)
			{
				LogManager.LogError("WindowDisplayer.HideWindow() : Use HideWindow(WinKey,bool)");
				return;
			}

			for (int i = escapeWindows.Count - 1; i >= 0; i--)
			{
				if (escapeWindows[i] == window)
				{
					CloseWindow(escapeWindows[i], playAni);
					windowInstMgr.ReturnWindow(escapeWindows[i]);
					escapeWindows.RemoveAt(i);
					break;
				}
			}

			RearrangeAllShowingWindows();
		}

		public void OnPressedBackKey()
		{
			if ((escapeWindows.Count > 0))
			{
				int topIndex = escapeWindows.Count - 1;
				WindowBase topWindow = escapeWindows[topIndex];
				// Only the topmost window is considered; if its key does not allow back-key
				// closing, nothing happens, even if a lower window would allow it.
				if (topWindow.WinKey.BackKeyClose)
					topWindow.EscapeWindow();
			}
		}

		void RearrangeAllShowingWindows()
		{
			// Each window's sibling index is set to its list position, so list order becomes draw
			// order and later windows are drawn on top.
			for (int i = 0; i < escapeWindows.Count; i++)
			{
				escapeWindows[i].transform.SetSiblingIndex(i);
			}
		}

		void OpenWindow(WindowBase window, bool playAni)
		{
			if ((null != window.WindowAnimator) && playAni)
			{
				window.WindowAnimator.PlayAniOpen( () => {});
			}
			window.gameObject.SetActive(true);
		}

		void CloseWindow(WindowBase window, bool playAni)
		{
			if ((null != window.WindowAnimator) && playAni)
			{
				// With animation, the window is deactivated only when PlayAniClose invokes this
				// callback.
				window.WindowAnimator.PlayAniClose(() =>
				{
					window.gameObject.SetActive(false);
				});
			}
			else
			{
				window.gameObject.SetActive(false);
			}
		}
	}
}
