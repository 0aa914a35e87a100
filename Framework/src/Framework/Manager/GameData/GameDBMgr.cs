/*
 * Loads all game data tables into one static GameDataMgr, exposed through Data. Initialize gives
 * the GameDataMgr a logger that forwards to LogManager and a loader that reads each table file as
 * a TextAsset under the GAME_DB resource key, then loads everything. LoadManager feeds the raw
 * bytes to the given reader and returns false when the file can't be loaded.
 */
using System;
using Framework.Core;
using Framework.Manager.Log;
using Common.GameData;
using Common.GameData.Reader;
using UnityEngine;

namespace Framework.Manager.GameData
{
    public class GameDBMgr : TSingleton<GameDBMgr>
    {
        private static GameDataMgr data;
        /// <summary>
        /// Null until Initialize runs and again after ReleaseSingletonData.
        /// </summary>
        public static GameDataMgr Data { get => data; }

        public void Initialize()
        {
            // Needs CoreContext.ResourceMgr set beforehand, since the loader reads files through
            // it.
            data = new GameDataMgr(new GameDBLogger(), new GameDBLoader());

            data.LoadAllData();
        }

        public override void ReleaseSingletonData()
        {
            data = null;

            base.ReleaseSingletonData();
        }

        private class GameDBLogger : Common.ILogger
        {
            public void Error(string msg, params object[] args)
            {
                LogManager.LogError(msg, args);
            }

            public void Info(string msg, params object[] args)
            {
                LogManager.Log(msg, args);
            }

            public void Warning(string msg, params object[] args)
            {
                LogManager.LogWarning(msg, args);
            }
            public void FatalException(Exception ex)
            {
                LogManager.LogException(ex);
            }
        }

        private class GameDBLoader : Common.IGameDataLoader
        {
            /// <summary>
            /// A missing file is logged twice: once in LoadToMemory with the file name, once here.
            /// </summary>
            public bool LoadManager(GDS_ManagerReader reader, string resFile)
            {
                byte[] rawMemory = LoadToMemory(resFile);
                if (rawMemory != null)
                {
                    reader.LoadDataFromMemory(rawMemory);
                    return true;
                }
                else
                {
                    LogManager.LogError("GameDBLoader Error ==> " + resFile);
                    return false;
                }
            }

            static byte[] LoadToMemory(string resourcefile)
            {
                // asset.bytes hands over the file's raw contents unchanged for the reader to
                // parse.
                TextAsset asset = CoreContext.ResourceMgr.Load<TextAsset>(FrameworkResKey.GAME_DB, resourcefile);
                if (asset)
                    return asset.bytes;

                LogManager.LogError("GameDBLoader.LoadToMemory() could not load a file {0}", resourcefile);
                return null;
            }
        }
    }
}
