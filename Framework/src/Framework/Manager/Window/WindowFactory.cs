using UnityEngine;
using Framework.Core;
using Framework.Manager.Resource;

namespace Framework.Manager.Window
{
    /// <summary>
    /// Makes a window from the view at its key's resource folder and prefab name.
    /// </summary>
    public class WindowFactory
    {
        private WindowMgr windowMgr;

        public WindowFactory(WindowMgr windowMgr)
        {
            this.windowMgr = windowMgr;
        }

        /// <summary>
        /// Null when the view is missing or carries no WindowBase.
        /// </summary>
        public WindowBase CreateWindow(WinKey winKey, Transform holder)
        {
            GameObject prefab = TSingleton<ResourceMgr>.Instance.Load<GameObject>(winKey.ResourceKey, winKey.PrefabName);
            if (null == prefab)
            {
                return null;
            }

            GameObject go = Object.Instantiate(prefab, holder);
            WindowBase window = go.GetComponent<WindowBase>();
            if (null != window)
            {
                window.InitWindow(winKey, windowMgr);
            }
            return window;
        }
    }
}
