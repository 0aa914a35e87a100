/*
 * Drives one interceptor sprite beside the spaceship. CreateInstance builds it hidden under a
 * parent. SetInterceptor swaps in the sprite saved in PlayerPrefs. SetActive either starts an
 * endless bob tween around the ship's height, or kills that tween, hides the object and puts it
 * back at its side's start point.
 */
using UnityEngine;
using Framework.Core;
using Framework.Manager.Resource;
using Common.GameData;
using DG.Tweening;

public class Interceptor : MonoBehaviour
{
    [SerializeField] public Transform Header;
    [SerializeField] private SpriteRenderer InterceptorSP;

    private Sequence moveSequence;

    public void SetActive(bool isActive, bool isLeft)
    {
        if (isActive)
        {
            gameObject.SetActive(true);

            // While active, the interceptor falls to 0.05 below the ship's world y over 1 s and
            // rises back over 0.75 s; SetLoops(-1) repeats that 1.75 s cycle until it is killed.
            // Only y is tweened, so x stays where the object was placed.
            moveSequence = DOTween.Sequence();
            moveSequence.Append(transform.DOMoveY(TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y - 0.05f, 1f));
            moveSequence.Append(transform.DOMoveY(TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y, 0.75f));
            moveSequence.SetLoops(-1);
            moveSequence.Play();
        }
        else
        {
            // Kill(false) stops the loop where it is instead of jumping to its end; the object is
            // then hidden and reset to the left or right viewport point chosen by isLeft.
            moveSequence.Kill(false);

            gameObject.SetActive(false);
            transform.position = isLeft ? TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.LEFT_INTERCEPTOR_POSITION) : TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.RIGHT_INTERCEPTOR_POSITION);
        }
    }

    public void SetInterceptor()
    {
        // With no saved ID, or no record for it, the sprite and its object are left as they were.
        if (PlayerPrefs.HasKey("InUseInterceptorID"))
        {
            int interceptorId = PlayerPrefs.GetInt("InUseInterceptorID");
            GDS_Interceptor interceptor_GDS = Framework.Manager.GameData.GameDBMgr.Data.FindInterceptor(interceptorId);
            if (interceptor_GDS != null)
            {
                InterceptorSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.INTERCEPTOR_SPRITE, interceptor_GDS.ImagePath);
                InterceptorSP.gameObject.SetActive(true);
            }
        }
    }

    public void SetDefaultInterceptor()
    {
        InterceptorSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.INTERCEPTOR_SPRITE, "Interceptor_Img_01");
    }

    public static Interceptor CreateInstance(Transform parent)
    {
        GameObject prefab = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.INTERCEPTOR_PREFAB, "Interceptor");

        GameObject instance = Instantiate(prefab);

        instance.transform.SetParent(parent);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;

        instance.SetActive(false);

        return instance.GetComponent<Interceptor>();
    }
}
