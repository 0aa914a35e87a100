/*
 * Plays the Logo animation once when the object is enabled, then picks the next scene from the
 * saved Tutorial flag once it has finished: Game if the flag is set, Tutorial otherwise. On first
 * launch the flag is created as 0, so the tutorial runs.
 */
using Framework.Core.Util;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
    private Animation logoAnim = null;

    private readonly string ANI_NAME_LOGO = "Logo";

    public Logo()
    {
    }

    private void Awake()
    {
        logoAnim = GetComponent<Animation>();
    }

    private void OnEnable()
    {
        if (null != logoAnim)
        {
            AnimationUtil.PlayAnimation(logoAnim, ANI_NAME_LOGO, WrapMode.Once, 1f);
        }
    }

    private void Update()
    {
        // Checked every frame; without an Animation component the condition is never true and the
        // scene never advances.
        if (null != logoAnim && !AnimationUtil.IsPlayingAnimation(logoAnim, ANI_NAME_LOGO))
        {
            OnEscapeProcess();
        }
    }

    private void OnEscapeProcess()
    {
        if (SceneManager.GetActiveScene().name.Equals("Logo"))
        {
            if (!PlayerPrefs.HasKey("Tutorial"))
            {
                PlayerPrefs.SetInt("Tutorial",Convert.ToInt32(false));
            }

            if (Convert.ToBoolean(PlayerPrefs.GetInt("Tutorial")))
            {
                SceneManager.LoadScene("Game");
            }
            else
            {
                SceneManager.LoadScene("Tutorial");
            }
        }
    }
}
