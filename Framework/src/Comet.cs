using System.Collections;
using Common.GameData;
using Common.Util;
using DG.Tweening;
using Framework.Core;
using Framework.Manager.Resource;
using UnityEngine;
using static Common.Define.DefineLib;

// Comet. 운석

// Design.               아키텍쳐 설계.
// Comet                'CometState'게임 데이터를 할당받는 운석

public class Comet : MonoBehaviour
{
    /// <summary>
    /// The renderers and effect object are assigned in the prefab; the methods below use them
    /// without null checks.
    /// </summary>
    [SerializeField] private SpriteRenderer CometSP;                    // 운석 몸체
    [SerializeField] private SpriteRenderer RoShamBoSP;                 // 운석 색깔
    [SerializeField] private SpriteRenderer RoShamBoGlowSP;             // 운석 글로우
    [SerializeField] private SpriteRenderer StrongShildSP;              // 강한 운석
    [SerializeField] private SpriteRenderer ReverseMarkSP;              // 반전 운석
    [SerializeField] private GameObject FXShildBreak;                   // 강운 파괴 이팩트

    private Side cometSide;                                             // 운석이 도달한 진영 정보
    private GDE_CometType cometType;                                    // 운석 타입
    private GDE_CometColor cometColor;                                  // 운석 색상
    private GDE_RoShamBo roShamBo;                                      // 운석 가위바위보
    private CometState cometState;                                      // 운석 속성
    private Sequence rotateSequence;                                    // 운석 회전


    #region Property
    // CometSide. 운석의 진영 설정함. 
    public Side CometSide { get => cometSide; private set => cometSide = value; }

    // CometType. 운석 타입 설정함. 
    public GDE_CometType CometType { get => cometType; private set => cometType = value; }

    // CometColor. 운석 색상 설정함. 
    public GDE_CometColor CometColor { get => cometColor; private set => cometColor = value; }

    // RoShamBo. Rock Scissors Paper.
    public GDE_RoShamBo RoShamBo { get => roShamBo; private set => roShamBo = value; }

    // CometState. 운석 속성 설정함. 
    public CometState CometState { get => cometState; private set => cometState = value; }
    #endregion

    #region 외부 호출
    // SetData. 운석이 가지고 있는 데이터 할당함.
    public void SetData(GDE_RoShamBo roShamBo, GDE_CometType cometType, GDE_CometColor cometColor, Side cometSide, CometState cometState)
    {
        // Stops any rotation left from an earlier SetData on a reused comet before new state is
        // applied.
        DOTween.Kill(rotateSequence);

        RoShamBo = roShamBo;
        CometType = cometType;
        CometColor = cometColor;
        CometSide = cometSide;
        CometState = cometState;

        // Must run after the fields are set because the sprite names are derived from colour and
        // RoShamBo.
        SetupComponent();
    }

    // ReleaseStrongComet. 운석 파괴된 강화 운석을 최신화함.
    public void ReleaseStrongComet(GDE_RoShamBo roShamBo)
    {
        // Shows the shield break effect; SetupComponent hides it again on the next SetData.
        FXShildBreak.SetActive(true);

        RoShamBo = roShamBo;
        // CometState is modified on the stored copy held by this comet.
        cometState.isStrong = false;
        StrongShildSP.gameObject.SetActive(false);

        // The new RoShamBo sprite is shown even if the comet was hidden.
        RoShamBoSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetRoShamBo());
        RoShamBoGlowSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetRoShamBoGlow());
    }

    // ReleaseMultiComet. 운석 파괴된 다중 운석을 최신화함.
    public void ReleaseMultiComet()
    {
        cometState.isMulti = false;
    }

    // SetupComponent. 'CometState'에 따라 컴포넌트 활성화함.
    void SetupComponent()
    {
        FXShildBreak.SetActive(false);

        CometSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetComet());
        // Hidden comets start on the hidden sprite, then OnChangeSprite alternates it.
        RoShamBoSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, !CometState.isHidden ? GetRoShamBo() : GetHidden());
        RoShamBoGlowSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, !CometState.isHidden ? GetRoShamBoGlow() : GetHiddenGlow());
        
        SetHiddenComet();
        // Rotation is only added when the comet is not hidden.
        SetRotateComet();
        SetStrongComet();
        SetReverseComet();
    }

    // SetHiddenComet. 'CometState'의 은폐 운석 설정함.
    void SetHiddenComet()
    {
        if (CometState.isHidden)
        {
            // The flip coroutine keeps running until the object is disabled or destroyed; SetData
            // does not stop an earlier one.
            StartCoroutine(OnChangeSprite());
        }
    }

    // SetRotateComet. 'CometState'의 회전 운석 설정함.
    void SetRotateComet()
    {
        if (CometState.isRotate)
        {
            if (!CometState.isHidden)
            {
                rotateSequence = DOTween.Sequence();

                // Picks anticlockwise or clockwise with one in two chance.
                if (GameFormula.GetRandomValue(1, 3) == 1)
                {
                    for (int i = 0; i < Define.ANTICLOCKWISE_Z_ROTATE_ARRAY.Length; i++)
                    {
                        // Each step in the array takes 0.25 seconds, so a four step array gives
                        // one turn per second.
                        rotateSequence.Append(gameObject.transform.DORotate(Define.ANTICLOCKWISE_Z_ROTATE_ARRAY[i], 0.25f).SetEase(Ease.Linear));
                    }
                }
                else
                {
                    for (int i = 0; i < Define.CLOCKWISE_Z_ROTATE_ARRAY.Length; i++)
                    {
                        rotateSequence.Append(gameObject.transform.DORotate(Define.CLOCKWISE_Z_ROTATE_ARRAY[i], 0.25f).SetEase(Ease.Linear));
                    }
                }

                // A loop count of -1 repeats forever; the sequence is only stopped by the Kill in
                // SetData.
                rotateSequence.SetLoops(-1);
                rotateSequence.Play();
            }
        }
    }

    // SetStrongComet. 'CometState'의 강화 운석 설정함.
    void SetStrongComet()
    {
        StrongShildSP.gameObject.SetActive(CometState.isStrong);
        // The sprite is cleared when not strong so no old shield image remains on a reused comet.
        StrongShildSP.sprite = CometState.isStrong ? TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetStrongShield()) : null;
    }

    // SetReverseComet. 'CometState'의 반전 운석 설정함.
    void SetReverseComet()
    {
        ReverseMarkSP.gameObject.SetActive(CometState.isReverse);
    }

    // OnChangeSprite. 'RoShamBoSP.sprite'가 숨김처리 된 가비위바위보에 대해, 텍스처 변경함.
    IEnumerator OnChangeSprite()
    {
        while (true)
        {
            // The displayed symbol swaps every 0.5 seconds, a full hidden to visible cycle taking
            // one second.
            yield return new WaitForSeconds(0.5f);

            // Compares against the loaded hidden sprite, relying on Load returning the same sprite
            // object each call.
            if (RoShamBoSP.sprite == TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetHidden()))
            {
                RoShamBoSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetRoShamBo());
                RoShamBoGlowSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetRoShamBoGlow());
            }
            else
            {
                RoShamBoSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetHidden());
                RoShamBoGlowSP.sprite = TSingleton<ResourceMgr>.Instance.Load<Sprite>(GameResKey.COMET_SPRITE, GetHiddenGlow());
            }
        }
    }
    #endregion

    #region 내부 함수
    // GetComet. 운석의 색상에 따른 컴포넌트 전달함.
    string GetComet() => CometColor switch
    {
        GDE_CometColor.Green => "Comet_Img_Color_Green",
        GDE_CometColor.Purple => "Comet_Img_Color_Purple",
        GDE_CometColor.Orange => "Comet_Img_Color_Orange",
        _ => string.Empty,
    };

    // GetHidden. 운석의 은폐 설정 시, 컴포넌트 전달함.
    string GetHidden() => "Comet_Img_RoShamBo_Hidden";

    // GetHiddenGlow. 운석의 은폐 설정 시 컴포넌트 재조명 전달함. 
    string GetHiddenGlow() => "Comet_Img_RoShamBo_Hidden_Glow";

    // GetRoShamBo. 운석의 가위바위보 타입에 따른 컴포넌트 전달함.
    string GetRoShamBo() => RoShamBo switch
    {
        GDE_RoShamBo.Rock => "Comet_Img_RoShamBo_Ro",
        GDE_RoShamBo.Scissor => "Comet_Img_RoShamBo_Sham",
        GDE_RoShamBo.Paper => "Comet_Img_RoShamBo_Bo",
        _ => string.Empty,
    };

    // GetRoShamBoGlow. 운석의 재조명 설정 시 컴포넌트 전달함.
    string GetRoShamBoGlow() => RoShamBo switch
    {
        GDE_RoShamBo.Rock => "Comet_Img_RoShamBo_Ro_Glow",
        GDE_RoShamBo.Scissor => "Comet_Img_RoShamBo_Sham_Glow",
        GDE_RoShamBo.Paper => "Comet_Img_RoShamBo_Bo_Glow",
        _ => string.Empty,
    };

    // GetStrongShield. 운석의 강화 운석일 시 컴포넌트 전달함.
    string GetStrongShield() => CometColor switch
    {
        GDE_CometColor.Green => "Comet_Img_Shild_Green",
        GDE_CometColor.Purple => "Comet_Img_Shild_Purple",
        GDE_CometColor.Orange => "Comet_Img_Shild_Orange",
        _ => string.Empty,
    };
    #endregion

    #region 생성 및 제거
    // CreateInstance. 인스턴스 생성.
    public static Comet CreateInstance()
    {
        GameObject cometPrefab = TSingleton<ResourceMgr>.Instance.Load<GameObject>(GameResKey.COMET_PREFAB, assetName: "Comet");

        GameObject cometObj = Instantiate(cometPrefab);

        cometObj.transform.localScale = Vector3.one;
        cometObj.transform.localPosition = Vector3.zero;
        cometObj.transform.localRotation = Quaternion.identity;
        // Starts inactive; the caller is expected to call SetData and activate it.
        cometObj.SetActive(false);

        return cometObj.GetComponent<Comet>();
    }


    #endregion
}
