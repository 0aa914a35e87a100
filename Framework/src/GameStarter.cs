/*
 * Starts the game scene. StartScene begins app-market sign-in and, without waiting for it, creates
 * the managers and game objects. The loading screen gets CreateGameFlow as its callback, so
 * GameFlow and its HOME state appear only when loading ends. EndScene saves today's date at
 * midnight as ticks for the next start to compare.
 */
using Framework;
using Framework.Core;
using Framework.Manager.IAP;
using Framework.Manager.Resource;
using Framework.Manager.Sound;
using Framework.Plugin;
using System;
using UnityEngine;

public class GameStarter : SceneStarter
{
    private GameFlow gameFlow;

    public override void StartScene()
    {
        AppMarketAuth.Instance.Initialize();
        AppMarketAuth.Instance.SignInToAppMarket(ResultAppMarketAuth);

        CreateInstance();
    }

    public override void EndScene()
    {
        DateTime lastDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        PlayerPrefs.SetString("LastConnectionDate", lastDate.Ticks.ToString());
    }

    private void ResultAppMarketAuth(bool success)
    {
        if (true == success)
        {
            GoogleAdMob.Instance.Initialize();
            UnityAds.Instance.Initialize();
            TSingleton<IAPMgr>.Instance.Initialize();
        }

        // Loading completion is reported whether sign-in succeeded or not; ads and purchases are
        // initialized only on success.
        TInstance<GameUI>.Get().GameUI_AuthCompleteGameLoading();
    }

    private void CreateInstance()
    {
        Framework.Manager.Window.WindowMgr.CreateInstance();
        GameCamera.CreateInstance();
        UserInfo.CreateInstance();
        TInstance<UserInfo>.Get().Initialize();
        ObjectControl.CreateInstance();
        TInstance<ObjectControl>.Get().Initialize();
        GameUI.CreateInstance();
        TInstance<GameUI>.Get().Initialize();
        TInstance<GameUI>.Get().GameUI_ShowGameLoading(CreateGameFlow);
        TSingleton<SoundMgr>.Instance.PlayBGM("BGM_INGAME", true);

        // Day rises by one when today's midnight is later than the saved one, however many days
        // have passed, and only if a Day key already exists. For example, a start on the same day
        // changes nothing, while a start on the next day or a week later adds one.
        if (true == PlayerPrefs.HasKey("LastConnectionDate"))
        {
            DateTime lastDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            long prevDateTicks = Convert.ToInt64(PlayerPrefs.GetString("LastConnectionDate"));
            
            if (lastDate.Ticks > prevDateTicks)
            {
                if (true == PlayerPrefs.HasKey("Day"))
                {
                    PlayerPrefs.SetInt("Day", PlayerPrefs.GetInt("Day") + 1);
                }
            }
        }
    }

    private void CreateGameFlow()
    {
        gameFlow = GameFlow.CreateInstance();
        // Enters HOME right after creation, since the GameFlow's Awake has already built the state
        // machine.
        gameFlow.GameState(GameFlow.StateID.HOME);
    }
}
