namespace Common.GameData
{
    /// <summary>
    /// One normal-mode stage row. It is stored as ID, Stage and ClearParam as Int32, then seven
    /// Single values. FindNormalMode looks rows up by Stage, not by ID.
    /// </summary>
    public class GDS_NormalMode     // 일반모드 테이블
    {
        /// <summary>
        /// 기본 아이디
        /// </summary>
        public int ID;
        /// <summary>
        /// 스테이지
        /// </summary>
        public int Stage;
        /// <summary>
        /// 스테이지에 해당되는 목표점수
        /// </summary>
        public int ClearParam;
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
