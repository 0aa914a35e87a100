/*
 * Drives a ship sprite object. A factory clones the ship prefab under a parent in an inactive
 * state, and its sprite comes either from the player's saved choice or from a fixed default.
 * SetActive turns the object on or off together with an endless bobbing tween. Both the bob and
 * the resting position come from the camera's ViewportToWorldPoint of Define.SPACESHIP_POSITION,
 * so the ship follows that viewport point rather than its own start position.
 */
using UnityEngine;
using DG.Tweening;
using Framework.Core;
using Framework.Manager.Resource;
using Framework.Manager.GameData;


public class SpaceShip : MonoBehaviour
{
    #region [MEMBER | PROPERTIES]

    [SerializeField]
    private SpriteRenderer SpaceShipSP;

    private Sequence moveSequence;

    #endregion


    #region [PUBLIC | METHOD]

    public void SetActive(bool isActive)
    {
        if(isActive == true)
        {
            // 활성화 설정...
            gameObject.SetActive(true);

            moveSequence = DOTween.Sequence();
            // The sequence loops forever (-1) and moves only Y: it goes down 0.05 world units
            // below the base point over 1.0 s, then back up over 0.75 s, a 1.75 s cycle. The
            // target Ys are read when the tween is built.
            moveSequence.Append(transform.DOMoveY((TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y - 0.05f), 1.0f));
            moveSequence.Append(transform.DOMoveY((TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.SPACESHIP_POSITION).y), 0.75f));
            moveSequence.SetLoops(-1);
            moveSequence.Play();
        }
        else
        {
            // 비활성화 설정...
            moveSequence.Kill();

            // Once the tween is killed, the ship may be stopped mid-bob, so its position is reset
            // to the base point for the next activation.
            gameObject.SetActive(false);

            transform.position = TInstance<GameCamera>.Get().Cam.ViewportToWorldPoint(Define.SPACESHIP_POSITION);
        }
    }

    public void SetSpaceShip()
    {
        // The current sprite is left unchanged when the key is missing or FindSpaceShip returns
        // null.
        if(PlayerPrefs.HasKey("InUseSpaceShipID") == true)
        {
            // 현재 사용중인 우주선 데이터 가져오기...
            int inUseSpaceShipID = PlayerPrefs.GetInt("InUseSpaceShipID");
            Common.GameData.GDS_SpaceShip gds_spaceShip = GameDBMgr.Data.FindSpaceShip(inUseSpaceShipID);

            if(gds_spaceShip != null)
            {
                // 사용중인 우주선 설정...
                SpaceShipSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.SPACESHIP_SPRITE, gds_spaceShip.ImagePath);
            }
        }
    }

    public void SetDefaultSpaceShip()
    {
        SpaceShipSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.SPACESHIP_SPRITE, "SpaceShip_Img_01");
    }

    #endregion


    #region [STATIC | METHOD]

    public static SpaceShip CreateInstance(Transform parent)
    {
        // 프리팹 불러오기...
        GameObject prefab = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.SPACESHIP_PREFAB, "SpaceShip");

        // 인스턴스 생성...
        var clone = GameObject.Instantiate(prefab);
        clone.transform.SetParent(parent);
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localRotation = Quaternion.identity;
        // The clone starts inactive with its local transform reset; the returned component is
        // whatever SpaceShip the prefab carries.
        clone.SetActive(false);

        // 스크립트 반환...
        return clone.GetComponent<SpaceShip>();
    }

    #endregion
}
