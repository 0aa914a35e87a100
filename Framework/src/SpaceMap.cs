/*
 * Shows the background map for the current stage, in color or in grayscale, by loading a sprite
 * whose name comes from the stage number. CreateInstance builds it under a parent with a reset
 * local transform.
 */
using UnityEngine;
using Framework.Core;
using Framework.Manager.Resource;

public class SpaceMap : MonoBehaviour
{
    [SerializeField] private SpriteRenderer SpaceMapSP;

    private readonly string SPACEMAP = "SpaceMap_Img_0{0}";
    private readonly string SPACEMAP_GREYSCALE = "SpaceMap_Img_GrayScale_0{0}";

    public void SetSpaceMap()
    {
        SpaceMapSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.SPACEMAP_SPRITE, GetSpaceMap());
    }

    public void SetGrayScaleSpaceMap()
    {
        SpaceMapSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.SPACEMAP_SPRITE, GetSpaceMapGreyScale());
    }

    private string GetSpaceMap()
    {
        // Stages share a map in groups of three through integer division: stages 1 to 3 give 1,
        // stages 4 to 6 give 2, and stage 7 gives 3, so stage 5 loads "SpaceMap_Img_02".
        int stage = ((TInstance<UserInfo>.Get().Stage - 1) / 3) + 1;

        return string.Format(SPACEMAP, stage);
    }

    private string GetSpaceMapGreyScale()
    {
        // This uses the same grouping as GetSpaceMap, so each color map has a gray map with the
        // same number.
        int stage = ((TInstance<UserInfo>.Get().Stage - 1) / 3) + 1;

        return string.Format(SPACEMAP_GREYSCALE, stage);
    }

    public static SpaceMap CreateInstance(Transform parent)
    {
        GameObject prefab = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.SPACEMAP_PREFAB, "SpaceMap");

        GameObject instance = Instantiate(prefab);

        instance.transform.SetParent(parent);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;

        return instance.GetComponent<SpaceMap>();
    }
}
