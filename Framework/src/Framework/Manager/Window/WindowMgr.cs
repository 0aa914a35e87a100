/*
 * Builds and fronts the window system: CreateInstance adds the manager to a new object only while
 * TInstance<WindowMgr>.Get() is null, and Awake, which Unity runs at once on that active object,
 * builds the canvas, holders and helpers. Precaching and lookup pass straight to
 * WindowInstanceMgr, and showing and hiding pass to WindowDisplayer.
 */
using UnityEngine;
using Framework.Core;
using Framework.Core.UI;

namespace Framework.Manager.Window
{
    /// <summary>
    /// Owns the UI root and the windows: shown windows go under the holder (TopWindow keys under
    /// the top holder), cached ones wait under an inactive holder so that a hidden window does not
    /// run. The device's back key goes to the top window.
    /// </summary>
    public class WindowMgr : TInstance<WindowMgr>
    {
        private WindowInstanceMgr windowInstanceMgr;
        private WindowDisplayer windowDisplayer;

        public Camera UICamera { get; private set; }

        public static void CreateInstance()
        {
            if (null == TInstance<WindowMgr>.Get())
            {
                GameObject gObject = new GameObject("[WINDOW_MGR]");
                gObject.AddComponent<WindowMgr>();
            }
        }

        void Awake()
        {
            GameObject rootCanvas = UIFunction.MakeRootCanvas(transform, 0f);
            UICamera = rootCanvas.GetComponent<Canvas>().worldCamera;

            Transform holder = MakeHolder("Holder", rootCanvas.transform);
            // Made after Holder, so as its later sibling it draws over it.
            Transform holder_Top = MakeHolder("Holder_Top", rootCanvas.transform);
            // Kept outside the canvas, under the manager itself.
            Transform holder_Cache = MakeHolder("Holder_Cache", transform);
            holder_Cache.gameObject.SetActive(false);

            windowInstanceMgr = new WindowInstanceMgr(new WindowFactory(this), holder_Cache);
            // Takes the instance manager, so it must be made second.
            windowDisplayer = new WindowDisplayer(windowInstanceMgr, holder, holder_Top);
        }

        void Update()
        {
            // Unity reports Android's back button as KeyCode.Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                windowDisplayer.OnPressedBackKey();
            }
        }

        public void PrecacheWindow(WinKey winKey)
        {
            windowInstanceMgr.PrecacheWindow(winKey);
        }

        public WindowBase GetWindow(WinKey winKey)
        {
            return windowInstanceMgr.GetWindow(winKey);
        }

        public void ShowWindow(WinKey winKey, bool isImmediate)
        {
            // Negated, since WindowDisplayer's flag means the reverse of isImmediate.
            windowDisplayer.ShowWindow(winKey, !isImmediate);
        }

        public void HideWindow(WinKey winKey, bool isImmediate)
        {
            windowDisplayer.HideWindow(winKey, !isImmediate);
        }

        private Transform MakeHolder(string name, Transform parent)
        {
            GameObject holder = new GameObject(name);
            holder.layer = LayerMask.NameToLayer(Define.LAYER_NAME_UI);
            // false keeps the holder's local defaults under its parent rather than its world
            // position.
            holder.transform.SetParent(parent, false);
            return holder.transform;
        }
    }
}
