using Common.GameData.Reader;
using System.Linq;

namespace Common.GameData
{
    /// <summary>
    /// Holds one reader per table and answers lookups on them. Every table stays empty until
    /// LoadAllData has run.
    /// </summary>
    public class GameDataMgr
    {
        #region Data Reader Variable
        GDS_UserGradeMgr userGradeDB = new GDS_UserGradeMgr();
        GDS_NormalModeMgr normalModeDB = new GDS_NormalModeMgr();
        GDS_ChallengeModeMgr challengeModeDB = new GDS_ChallengeModeMgr();
        GDS_GiftBoxMgr giftBoxDB = new GDS_GiftBoxMgr();

        // 혜성 점수 테이블
        GDS_CometScoreMgr cometScoreDB = new GDS_CometScoreMgr();

        /// <summary>
        /// 콤보 점수 테이블
        /// </summary>
        GDS_ComboScoreMgr comboScoreDB = new GDS_ComboScoreMgr();

        /// <summary>
        /// 브론 시스템 우주선 테이블
        /// </summary>
        GDS_SpaceShipMgr spaceShipDB = new GDS_SpaceShipMgr();

        /// <summary>
        /// 브론 시스템 레이져 빔 테이블
        /// </summary>
        GDS_LaserBeamMgr laserBeamDB = new GDS_LaserBeamMgr();

        /// <summary>
        /// 브론 시스템 인터셉터 테이블
        /// </summary>
        GDS_InterceptorMgr interceptorDB = new GDS_InterceptorMgr();
        #endregion


        #region Member Variable
        /// <summary>
        /// Either value may be null. Logging then does nothing, and a null loader makes every
        /// Load_* return false.
        /// </summary>
        private ILogger logger = null;
        private IGameDataLoader loader = null;

        public GameDataMgr(ILogger logger, IGameDataLoader loader)
        {
            this.logger = logger;
            this.loader = loader;
        }

        private void Log(string msg, params object[] args)
        {
            if (logger != null)
            {
                logger.Info(msg, args);
            }
        }

        private void LogError(string msg, params object[] args)
        {
            if (logger != null)
            {
                logger.Error(msg, args);
            }
        }

        /// <summary>
        /// resFile is the bare table name, such as "UserGrade", and is handed to the loader
        /// unchanged.
        /// </summary>
        bool LoadData(GDS_ManagerReader reader, string resFile)
        {
            if (loader == null)
            {
                LogError("gamedb loader is not initialized");
                return false;
            }

            return loader.LoadManager(reader, resFile);
        }
        #endregion

        #region Data Reader Method
        /// <summary>
        /// Each Load_* pairs one reader with its table name and returns the loader's result.
        /// </summary>
        bool Load_IQGrade()         { if (LoadData(userGradeDB, "UserGrade")) { return true; }                 return false; }
        bool Load_NormalMode()      { if (LoadData(normalModeDB, "NormalMode")) { return true; }               return false; }
        bool Load_ChallengeMode() { if (LoadData(challengeModeDB, "ChallengeMode")) { return true; }         return false; }

        /// <summary>
        /// 사용자 등급 테이블 조회
        /// </summary>
        /// <param name="score">점수</param>
        /// <returns>지정한 점수 범위에 해당되는 지표</returns>
        public GDS_UserGrade FindUserGrade(int score)
        {
            // MinScore is inclusive and MaxScore is exclusive. With no match, the fallback
            // DataList[Count - 1] looks up by ID key, not by position, so the table needs a row
            // whose ID equals Count - 1. Overlapping ranges make SingleOrDefault throw.
            return userGradeDB.DataList.Values.Where(e => score >= e.MinScore && score < e.MaxScore).SingleOrDefault() != null ?
                userGradeDB.DataList.Values.Where(e=>score >= e.MinScore && score < e.MaxScore).SingleOrDefault() : userGradeDB.DataList[userGradeDB.DataList.Count-1];
        }
        /// <summary>
        /// 일반모드 스테이지 조회
        /// </summary>
        /// <param name="stage"> 스테이지</param>
        /// <returns>지정한 스테이지에 해당되는 지표</returns>
        public GDS_NormalMode FindNormalMode(int stage)
        {
            // Rows are matched on Stage, not ID. An unknown stage falls back to the row keyed
            // Count - 1, as in FindUserGrade.
            return normalModeDB.DataList.Values.Where(e => stage == e.Stage).SingleOrDefault() != null ?
                normalModeDB.DataList.Values.Where(e => stage == e.Stage).SingleOrDefault() : normalModeDB.DataList[normalModeDB.DataList.Count - 1];
        }

        bool Load_CometScore() { if (LoadData(cometScoreDB, "CometScore")) return true; return false; }
        bool Load_ComboScore() { if (LoadData(comboScoreDB, "ComboScore")) return true; return false; }
        bool Load_GiftBox()             { if (LoadData(giftBoxDB, "GiftBox") ) return true; return false; }

        /// <summary>
        /// 랜덤 상자 테이블 조회
        /// </summary>
        /// <param name="id">상자 일렵번호</param>
        /// <returns>지정한 id값 에 해당되는 지표</returns>
        public GDS_GiftBox FindGiftBox(int id)
        {
            // An unknown id gives null rather than an exception.
            if (giftBoxDB.DataList.ContainsKey(id))
            {
                return giftBoxDB.DataList[id];
            }
            return null;

        }
        public int GetGiftBoxCount()
        {
            return giftBoxDB.DataList.Count;
        }
        public int FindCometScore(GDE_CometType cometType)
        {
            // Comet types missing from the table score 0.
            if (cometScoreDB.DataList.ContainsKey(cometType))
            {
                return cometScoreDB.DataList[cometType].Score;
            }
            return 0;

        }

        /// <summary>
        /// 콤보 리워드 조회
        /// </summary>
        /// <param name="comboCount"> 콤보 수</param>
        /// <returns>지정한 콤보 수에 해당되는 지표</returns>
        public float FindComboScore(int comboCount)
        {
            // This table is keyed by combo Count. A combo count with no row falls back to the row
            // whose Count equals the table size minus one, so with 10 rows that is Count 9.
            return comboScoreDB.DataList.Values.Where(e => e.Count == comboCount).SingleOrDefault() != null ?
                comboScoreDB.DataList.Values.Where(e => e.Count == comboCount).SingleOrDefault().Prob : comboScoreDB.DataList[comboScoreDB.DataList.Count - 1].Prob;
        }


        bool Load_SpaceShip()       { if (LoadData(spaceShipDB, "SpaceShip")) { return true; }                 return false; }
        bool Load_LaserBeam()       { if (LoadData(laserBeamDB, "LaserBeam")) { return true; }                 return false; }
        bool Load_Interceptor()     { if (LoadData(interceptorDB, "Interceptor")) { return true; }             return false; }


        /// <summary>
        /// 모드 클리어 조건 조회
        /// </summary>
        /// <param name="stage">게임 스테이지</param>
        /// <param name="challengeType">도전 타입</param>
        /// <returns>지정한 스테이지에 해당되는 지표</returns>
        public GDS_ChallengeMode FindChallengeMode(int stage, GDE_ChallengeType challengeType)
        {
            // Returns null when no row has both this stage and this type. Two matching rows make
            // SingleOrDefault throw.
            return challengeModeDB.DataList.Values.Where(e => e.ChallengeType == challengeType && e.Stage == stage).SingleOrDefault() != null ?
                challengeModeDB.DataList.Values.Where(e => e.ChallengeType == challengeType && e.Stage == stage).SingleOrDefault() : null;
        }

        /// <summary>
        /// 브론시스템 우주선 테이블 조회
        /// </summary>
        /// <param name="id">일렵 번호</param>
        /// <returns>지정한 id 값에 해당되는 지표</returns>
        public GDS_SpaceShip FindSpaceShip(int id)
        {
            // Returns null for an unknown id, like the other id lookups.
            if (spaceShipDB.DataList.ContainsKey(id))
            {
                return spaceShipDB.DataList[id];
            }
            return null;
        }
        /// <summary>
        /// 브론시스템 레이져 빔 테이블 조회
        /// </summary>
        /// <param name="id">일렵 번호</param>
        /// <returns>지정한 id 값에 해당되는 지표</returns>
        public GDS_LaserBeam FindLaserBeam(int id)
        {
            if (laserBeamDB.DataList.ContainsKey(id))
            {
                return laserBeamDB.DataList[id];
            }
            return null;
        }
        /// <summary>
        /// 브론시스템 인터셉터 테이블 조회
        /// </summary>
        /// <param name="id">일렵 번호</param>
        /// <returns>지정한 id 값에 해당되는 지표</returns>
        public GDS_Interceptor FindInterceptor(int id)
        {
            if (interceptorDB.DataList.ContainsKey(id))
            {
                return interceptorDB.DataList[id];
            }
            return null;
        }
        /// <summary>
        /// 브론시스템 우주선 테이블 갯수
        /// </summary>
        /// <returns>갯수</returns>
        public int GetSpaceShipListCount()
        {
            return spaceShipDB.DataList.Count;
        }
        /// <summary>
        /// 브론시스템 레이져 빔 테이블 갯수
        /// </summary>
        /// <returns>갯수</returns>
        public int GetLaserBeamListCount()
        {
            return laserBeamDB.DataList.Count;
        }
        /// <summary>
        /// 브론시스템 인터셉터 테이블 갯수
        /// </summary>
        /// <returns>갯수</returns>
        public int GetInterceptorListCount()
        {
            return interceptorDB.DataList.Count;
        }

        #endregion

        /// <summary>
        /// Loads in a fixed order and stops at the first failure. Tables before the failure stay
        /// filled and later ones stay empty.
        /// </summary>
        public bool LoadAllData()
        {
            if (!Load_IQGrade())       return false;
            if (!Load_NormalMode())    return false;
            if (!Load_ChallengeMode()) return false;
            if (!Load_SpaceShip())     return false;
            if (!Load_LaserBeam())     return false;
            if (!Load_Interceptor())   return false;

            if (!Load_CometScore())    return false;
            if (!Load_ComboScore())    return false;

            if (!Load_GiftBox())       return false;

            return true;
        }
    }
}
