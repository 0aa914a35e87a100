/*
 * Sets up and drives the orthographic game camera. CreateInstance builds a camera object tagged
 * MainCamera and adds GameCamera to it, but only when Camera.main is null. Awake caches the Camera
 * and its starting local position. Shake then jitters the object around that cached position and
 * puts it back. GameOrthoSize keeps the zoom inside a defined range.
 */
using System.Collections;
using Framework.Core;
using UnityEngine;

public class GameCamera : TInstance<GameCamera>
{
    public Camera Cam { get; private set; }

    public float GameOrthoSize
    {
        get => Cam.orthographicSize;
        // Out-of-range values are stored as the nearest bound, and only this class or subclasses
        // can set it.
        protected set => Cam.orthographicSize = Mathf.Clamp(value, Define.GAME_CAMERA_MIN_ORTHOGRAPHIC_SIZE, Define.GAME_CAMERA_MAX_ORTHOGRAPHIC_SIZE); // 최대 및 최소 orthographicSize 설정
    }

    Vector3 originPos = new Vector3();

    void Awake()
    {
        Cam = GetComponent<Camera>();
        // This is the rest position Shake returns to, so moving the camera after Awake leaves
        // Shake snapping back to the old spot.
        originPos = Cam.transform.localPosition;
    }

    public IEnumerator Shake(float amount, float duration)
    {
        float timer = 0;

        // Because of <=, even a zero duration shakes for one frame; with amount 0.2 each frame
        // lands up to 0.2 units away in any direction, including z.
        while (timer <= duration)
        {
            transform.localPosition = Random.onUnitSphere * amount + originPos;
            timer += Time.deltaTime;
            yield return null;
        }
        transform.localPosition = originPos;
    }

    public static void CreateInstance()
    {
        // If a MainCamera-tagged camera already exists, nothing is created and no GameCamera gets
        // attached.
        if (Camera.main == null)
        {
            GameObject cameraObject = new("[GAME_CAMERA]");

            cameraObject.transform.position = new Vector3(0, 0, Define.GAME_CAMERA_POS_Z);
            cameraObject.tag = "MainCamera";

            var cam = cameraObject.AddComponent<Camera>();
            
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = Color.black;
            cam.orthographic = true;
            cam.orthographicSize = Define.GAME_CAMERA_DEFAULT_ORTHOGRAPHIC_SIZE;
            cam.depth = Define.GAME_CAMERA_DEPTH;
            // Only objects on the Default and Comet layers are drawn.
            cam.cullingMask = LayerMask.GetMask("Default", "Comet"); 

            cameraObject.AddComponent<GameCamera>();
        }
    }

    public Vector2 WorldToScreenPoint(Vector3 vPos)
    {
        return RectTransformUtility.WorldToScreenPoint(Cam, vPos);
    }
}
