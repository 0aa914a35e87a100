/*
 * Builds the framework's managers when this object wakes, then starts the scene. Resource loading
 * is set up first and published through CoreContext because localization receives
 * CoreContext.ResourceMgr and the game database loader reads through it. Localization is started
 * in English, then the database and sound. The SceneStarter on the same object starts only after
 * all of these, and is ended when this object is destroyed.
 */
using Framework.Core;
using Framework.Manager.GameData;
using Framework.Manager.Localization;
using Framework.Manager.Resource;
using Framework.Manager.Sound;
using UnityEngine;

namespace Framework
{
    public class FrameworkStarter : MonoBehaviour
    {
        private SceneStarter sceneStarter;

        void Awake()
        {
            // Published before Initialize runs; Initialize_ResourceMgr assigns the same instance
            // again after initializing it.
            CoreContext.ResourceMgr = TSingleton<ResourceMgr>.Instance;

            Initialize(Language.ENGLISH);

            sceneStarter = GetComponent<SceneStarter>();
            // Runs after every manager is ready, so scene code can use them.
            sceneStarter.StartScene();
        }

        void OnDestroy()
        {
            // Guards the case where no SceneStarter component was found in Awake.
            if (null != sceneStarter)
            {
                sceneStarter.EndScene();
            }
        }

        private void Initialize(Language lang)
        {
            Initialize_ResourceMgr();
            Initialize_LocalizationMgr(lang);
            Initialize_GameDBMgr();
            Initialize_SoundMgr();
        }

        private void Initialize_ResourceMgr()
        {
            TSingleton<ResourceMgr>.Instance.Initialize();
            CoreContext.ResourceMgr = TSingleton<ResourceMgr>.Instance;
        }

        private void Initialize_LocalizationMgr(Language lang)
        {
            TSingleton<LocalizationMgr>.Instance.Initialize(lang, CoreContext.ResourceMgr);
            CoreContext.LocalizationMgr = TSingleton<LocalizationMgr>.Instance;
        }

        private void Initialize_GameDBMgr()
        {
            TSingleton<GameDBMgr>.Instance.Initialize();
        }

        private void Initialize_SoundMgr()
        {
            TSingleton<SoundMgr>.Instance.Initialize();

            Framework.Core.CoreContext.SoundMgr = TSingleton<SoundMgr>.Instance;
        }
    }
}
