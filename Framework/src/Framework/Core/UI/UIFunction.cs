/*
 * Static helpers for building UI at run time. CheckEventSystem finds or creates the scene's
 * EventSystem. MakeRootCanvas builds a screen-space-camera canvas scaled against
 * Define.SCREEN_WIDTH by SCREEN_HEIGHT and gives it its own orthographic camera from MakeUICamera.
 * HexToColor turns an RRGGBBAA hex string into a Color, and IsS8 picks the scaler's match axis
 * from the screen aspect ratio.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Globalization;
using System;

namespace Framework.Core.UI
{
    public class UIFunction
    {
        public const string CANVASNAME = "UICanvas";
        public static EventSystem CheckEventSystem()
        {
            GameObject oEventObject = GameObject.Find("EventSystem");
            if (oEventObject == null)
            {
                oEventObject = new GameObject("EventSystem");
            }

            EventSystem oES = oEventObject.GetComponent<EventSystem>();
            // Setup only runs when the object lacks an EventSystem component; an existing one is
            // returned as found, with no input module or DontDestroyOnLoad added here.
            if (oES == null)
            {
                oES = oEventObject.AddComponent<EventSystem>();
                float robot_hand_inch = 0.5f;
                // Drag threshold in pixels: at 254 dpi this gives (int)(0.5 * 254 / 2.54) = 50,
                // and a reported dpi of 0 gives 0.
                oES.pixelDragThreshold = (int)(robot_hand_inch * Screen.dpi / 2.54f); // 1 inch = 2.54cm

                oEventObject.AddComponent<StandaloneInputModule>();
                GameObject.DontDestroyOnLoad(oEventObject);
            }

            return oES;
        }

        /// <summary>
        /// Expects eight hex digits RRGGBBAA after an optional '#': "#FF800080" gives (1, 0.502, 0,
        /// 0.502). Fewer digits make Substring throw, and an empty string fails at hex[0].
        /// </summary>
        public static Color HexToColor(string hex)
        {
            hex = hex.Trim();
            if (hex[0] == '#')
            {
                // skip "#"
                hex = hex.Substring(1);
            }

            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                 g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                 b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
                 a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
        }

        public static GameObject MakeRootCanvas(Transform trParent, float cam_depth, bool IsMostTop = false)
        {
            GameObject rootCanvas = new GameObject(CANVASNAME);
            Canvas canvas = rootCanvas.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            CanvasScaler scaler = rootCanvas.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(Define.SCREEN_WIDTH, Define.SCREEN_HEIGHT);
            // S8 단말기에서만 0으로 나머지는 모두 1로
            if (IsS8() == true)
            {
                scaler.matchWidthOrHeight = 0f;
            }
            else
            {
                scaler.matchWidthOrHeight = 1f;
            }

            GraphicRaycaster raycaster = rootCanvas.AddComponent<GraphicRaycaster>();

            rootCanvas.transform.localPosition = Vector3.zero;
            rootCanvas.layer = LayerMask.NameToLayer("UI");
            // IsMostTop forces camera depth 100 whatever cam_depth is, so this canvas draws over
            // cameras with a lower depth.
            canvas.worldCamera = MakeUICamera(rootCanvas.transform, "UICamera", IsMostTop == true ? 100 : cam_depth, "UI");
            rootCanvas.GetComponent<RectTransform>().SetParent(trParent);
            return rootCanvas;
        }

        public static Camera MakeUICamera(Transform parent, string name, float cam_depth, string Layer)
        {
            Camera camera = null;

            GameObject oCamera = new GameObject(name);
            oCamera.transform.SetParent(parent, false);
            oCamera.transform.localPosition = Vector3.zero;
            oCamera.layer = LayerMask.NameToLayer(Layer);
            camera = oCamera.AddComponent<Camera>();
            oCamera.AddComponent<FlareLayer>();
            oCamera.AddComponent<GUILayer>();
            // Only depth is cleared, so the images drawn by lower-depth cameras stay behind the
            // UI.
            camera.clearFlags = CameraClearFlags.Depth;
            camera.orthographic = true;
            camera.depth = cam_depth;
            camera.nearClipPlane = -100.0f;
            camera.farClipPlane = 1000.0f;
            camera.renderingPath = RenderingPath.UsePlayerSettings;
            // Renders only the named layer; MakeRootCanvas puts the canvas on the UI layer to
            // match.
            camera.cullingMask = 1 << LayerMask.NameToLayer(Layer);
            return camera;
        }

        public static bool IsS8()
        {
            // Aspect test: 1080×2220 gives 2.06 and returns true, 1080×1920 gives 1.78 and returns
            // false, and landscape screens always return false.
            float checkRatio = (float)Screen.height / Screen.width;
            if (checkRatio >= 2f)
            {
                return true;
            }
            return false;
        }
    }
}
