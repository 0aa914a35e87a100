/*
 * Awake ensures that a WindowAnimatorBase is attached, adding the default one if none is, and
 * InitWindow records the key and owning WindowMgr. WindowDisplayer calls EscapeWindow on the top
 * window when the back key is pressed.
 */
using UnityEngine;
using Framework.Core;

namespace Framework.Manager.Window
{
    public class WindowBase : MonoBehaviour
    {
		public WinKey WinKey { get; protected set; }
		public WindowAnimatorBase WindowAnimator { get; private set; }
		protected WindowMgr windowMgr;

		void Awake()
		{
			CheckAndMakeDefaultWindowAnimator();
		}

		public virtual void InitWindow(WinKey winKey, WindowMgr windowMgr)
		{
			this.WinKey = winKey;
			this.windowMgr = windowMgr;
		}

		public virtual void EscapeWindow()
		{
		}

		void CheckAndMakeDefaultWindowAnimator()
		{
			WindowAnimator = GetComponent<WindowAnimatorBase>();
			if (null == WindowAnimator)
			{
				WindowAnimator = gameObject.AddComponent<WindowAnimatorBase>();
			}
		}
	}
}
