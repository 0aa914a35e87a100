/*
 * Lets a pooled laser beam show the beam skin saved in PlayerPrefs, or the default one, and builds
 * the hidden prototype that the pool copies.
 */
using UnityEngine;
using Framework.Core;
using Framework.Manager.Resource;
using Common.GameData;

public class LaserBeam : MonoBehaviour
{
    [SerializeField] private SpriteRenderer LaserBeamSP;

    public void SetLaserBeam()
    {
        // If the key is missing or the ID has no record, the current sprite stays.
        if (PlayerPrefs.HasKey("InUseLaserBeamID"))
        {
            int laserBeamId = PlayerPrefs.GetInt("InUseLaserBeamID");
            GDS_LaserBeam laserbeam_GDS = Framework.Manager.GameData.GameDBMgr.Data.FindLaserBeam(laserBeamId);
            if (laserbeam_GDS != null)
            {
                LaserBeamSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.LASERBEAM_SPRITE, laserbeam_GDS.ImagePath);
            }
        }
    }

    public void SetDefaultLaserBeam()
    {
        LaserBeamSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.LASERBEAM_SPRITE, "LaserBeam_Img_01");
    }

    public static LaserBeam CreateInstance()
    {
        GameObject prefab = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.LASERBEAM_PREFAB, "LaserBeam");

        // No parent is set here, so these local values are world values for the new object.
        GameObject instance = Instantiate(prefab);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;

        instance.SetActive(false);

        return instance.GetComponent<LaserBeam>();
    }
}
