/*
 * Effect object for the explosion of all comets at once. Awake reads the clip length into RunTime,
 * and CreateInstance loads the prefab, instantiates it, resets its transform and returns its
 * component inactive.
 */
using Framework.Core;
using Framework.Manager.Resource;
using UnityEngine;

public class CometAllExplosion : MonoBehaviour
{
    public float RunTime { get; private set; }

    void Awake()
    {
        Animation anim = GetComponent<Animation>();
        if (null != anim)
        {
            // RunTime stays 0 when the object has no Animation component.
            RunTime = anim["CometAllExplosion"].length;
        }
    }

    /**
     * @brief Method of creating instance
     * @return instance
     */
    public static CometAllExplosion CreateInstance()
    {
        GameObject source = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.EFFECT_PREFAB, "CometAllExplosion");
        GameObject instance = Instantiate(source);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        instance.SetActive(false);

        return instance.GetComponent<CometAllExplosion>();
    }
}
