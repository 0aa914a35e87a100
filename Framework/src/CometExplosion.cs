/*
 * Explosion effect for a single comet. Its three sprite renderers are filled either from the laser
 * beam id stored in PlayerPrefs or from a fixed default set. Awake reads the clip length into
 * RunTime, and CreateInstance returns a new inactive instance with its transform reset.
 */
using Common.Define;
using Framework.Core;
using Framework.Manager.Resource;
using UnityEngine;

public class CometExplosion : MonoBehaviour
{
    /// <summary>
    /// Three renderers, filled in array order with frames numbered from 1.
    /// </summary>
    [SerializeField] private SpriteRenderer[] FXExplosions = new SpriteRenderer[3];

    public float RunTime { get; private set; }

    void Awake()
    {
        Animation anim = GetComponent<Animation>();
        if (null != anim)
        {
            RunTime = anim["CometExplosion"].length;
        }
    }

    public void SetCometExplosion()
    {
        for (int i = 0; i < FXExplosions.Length; i++)
        {
            // Frame numbers start at 1, so renderer 0 gets frame 1 and renderer 2 gets frame 3.
            int index = i + 1;
            FXExplosions[i].sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.EFFECT_SPRITE, GetExplosionImage(index));
        }
    }

    public void SetDefaultCometExplosion()
    {
        for (int i = 0; i < FXExplosions.Length; i++)
        {
            int index = i + 1;
            // The default set uses the 01 series for every frame, whatever beam is in use.
            string fileName = string.Format("Effect_Img_Comet_Explosion01_0{0}", index);
            FXExplosions[i].sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.EFFECT_SPRITE, fileName);
        }
    }

    /**
     * @brief Get explosion's image file name
     * @param index ui index
     * @return file name
     */
    string GetExplosionImage(int index)
    {
        // When the InUseLaserBeamID key is set, the stored id and the frame fill the name. For
        // example, id 2 and frame 3 give Effect_Img_Comet_Explosion02_03. Without the key the
        // method returns string.Empty.
        if (PlayerPrefs.HasKey("InUseLaserBeamID"))
        {
            int id = PlayerPrefs.GetInt("InUseLaserBeamID");
            return string.Format("Effect_Img_Comet_Explosion0{0}_0{1}", id, index);
        }

        return string.Empty;
    }

    /**
    * @brief Method of creating instance
    * @return instance
    */
    public static CometExplosion CreateInstance()
    {
        GameObject source = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.EFFECT_PREFAB, "CometExplosion");
        GameObject instance = Instantiate(source);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        instance.SetActive(false);

        return instance.GetComponent<CometExplosion>();
    }
}
