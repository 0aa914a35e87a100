using Framework.Core;
using Framework.Manager.Resource;
using UnityEngine;

/// <summary>
/// Ship explosion effect that raises OnSpaceShipDestroy partway through its animation, before the
/// clip ends.
/// </summary>
public class SpaceShipExplosion : MonoBehaviour
{
    public float RunTime { get; private set; }
    public EventHandlerParam_Empty OnSpaceShipDestroy { get; set; }

    void Awake()
    {
        Animation anim = GetComponent<Animation>();
        if (null != anim)
        {
            RunTime = anim["SpaceShipExplosion"].length;
        }
    }

    /**
     * @brief Event during animation
     */
    public void OnAnimationEvent()
    {
        // Called from an animation event on the clip; the null check lets the effect play with no
        // listener attached.
        if (null != OnSpaceShipDestroy)
        {
            OnSpaceShipDestroy();
        }
    }

    /**
     * @brief Method of creating instance
     * @return instance
     */
    public static SpaceShipExplosion CreateInstance(Transform parent)
    {
        GameObject source = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.EFFECT_PREFAB, "SpaceShipExplosion");
        GameObject instance = Instantiate(source);
        // Parented before the local transform is reset, so the zero position and rotation are
        // relative to the parent.
        instance.transform.SetParent(parent);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        instance.SetActive(false);

        return instance.GetComponent<SpaceShipExplosion>();
    }
}
