/*
 * Creates windows through WindowFactory and caches one instance per WinKey.ID for keys that are
 * not HideDestroy. HideDestroy keys get a new instance on every rent, and that instance is
 * destroyed on return. A cached window is only moved back under holder when it is returned;
 * RemoveCachedWindow is what destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Core;

namespace Framework.Manager.Window
{
    public class WindowInstanceMgr
    {
		private WindowFactory windowFactory;
		private Dictionary<int, WindowBase> allCachedWindow = new Dictionary<int, WindowBase>();

		Transform holder;

		public WindowInstanceMgr(WindowFactory windowFactory, Transform holder)
		{
			this.windowFactory = windowFactory;
			this.holder = holder;
		}

		public void PrecacheWindow(WinKey winKey)
		{
			if (!winKey.HideDestroy)
			{
				WindowBase userUI = windowFactory.CreateWindow(winKey, holder);
				// Dictionary.Add throws if this ID is already cached, so each key can be precached
				// only once.
				allCachedWindow.Add(winKey.ID, userUI);
			}
		}

		public void RemoveCachedWindow(WinKey winKey)
		{
			if (true == allCachedWindow.ContainsKey(winKey.ID))
			{
				GameObject.Destroy(allCachedWindow[winKey.ID].gameObject);
				allCachedWindow.Remove(winKey.ID);
			}
		}

		public WindowBase RentWindow(WinKey winKey, Transform parent)
		{
			if (allCachedWindow.ContainsKey(winKey.ID))
			{
				WindowBase window = allCachedWindow[winKey.ID];
				window.transform.SetParent(parent);
				return window;
			}

			// A new window is created under holder and then moved to the requested parent; if the
			// factory returns null, null is passed back to the caller.
			WindowBase w = windowFactory.CreateWindow(winKey, holder);
			if (w != null)
			{
				if (!winKey.HideDestroy)
				{
					allCachedWindow.Add(winKey.ID, w);
				}
				w.transform.SetParent(parent);

				return w;
			}

			return null;
		}

		public void ReturnWindow(WindowBase window)
		{
			if (window.WinKey.HideDestroy)
			{
				GameObject.Destroy(window.gameObject);
				return;
			}
			// Cached windows are kept alive under holder so the next RentWindow can reuse them.
			window.transform.SetParent(holder);
		}

		public WindowBase GetWindow(WinKey winKey)
		{
			if (true == allCachedWindow.ContainsKey(winKey.ID))
			{
				return allCachedWindow[winKey.ID];
			}

			return null;
		}
	}
}
