namespace Common.GameData
{
    /// <summary>
    /// One challenge row. It is keyed by ID in its table but found by Stage plus ChallengeType, and
    /// that pair must be unique or FindChallengeMode throws. Both enums are stored as Int16 and
    /// ReversAppear as one byte.
    /// </summary>
    public class GDS_ChallengeMode       // 도전모드 수치 테이블
    {
        /// <summary>
        /// 기본 아이디
        /// </summary>
        public int ID;
        /// <summary>
        /// 스테이지
        /// </summary>
        public int Stage;
        // (0:시간, 1:차리기점수, 2:이어맟기횟수, 3:최대횟수, 4:별모으기, 5:콤보, 6:목숨, 7:회수, 8:중량, 9:목표점수, 10:Not_Get_Star,........)
        public GDE_ChallengeType ChallengeType;
        // (0:DownCount, 1:Value, 2:ScreenTapTimer, 3:CometScore, 4:CometStar, 5:ComboCount, 6:CometMiss, 7:CometRejected, 8:RateWeight, 9:IQScore, 10:Not_Get_Star,........)
        public GDE_ClearType ClearType;
        /// <summary>
        /// 스테이지에 해당되는 목표점수
        /// </summary>
        public int ClearParam;
        /// <summary>
        /// 반전 모드 적용
        /// </summary>
        public bool ReversAppear;
        /// <summary>
        /// 반전모드 적용 카운트
        /// </summary>
        public int ReversCount;
        /// <summary>
        /// 혜성단 생성주기
        /// </summary>
        public float RespawnTime;
        /// <summary>
        /// 혜성단 속도
        /// </summary>
        public float CometSpeed;
        /// <summary>
        /// 다중 혜성 확률
        /// </summary>
        public float MultiProb;
        /// <summary>
        /// 은신 혜성 확률
        /// </summary>
        public float HiddenProb;
        /// <summary>
        /// 회전 혜성 확률
        /// </summary>
        public float RotateProb;
        /// <summary>
        /// 강한혜성 확률
        /// </summary>
        public float StrongProb;
        /// <summary>
        /// 반전 혜성 확률
        /// </summary>
        public float ReverseProb;
    }
}
