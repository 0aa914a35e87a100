/*
 * Loads the SparkEffect prefab through ResourceMgr, instantiates it without a parent, resets its
 * transform and returns its component inactive, so the caller decides when it shows.
 */
using Framework.Core;
using Framework.Manager.Resource;
using UnityEngine;

public class SparkEffect : MonoBehaviour
{
    /**
    * @brief Method of creating instance
    * @return instance
    */
    public static SparkEffect CreateInstance()
    {
        GameObject source = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.EFFECT_PREFAB, "SparkEffect");
        GameObject instance = Instantiate(source);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        instance.SetActive(false);

        return instance.GetComponent<SparkEffect>();
    }
}
