namespace Common.GameData
{
    /// <summary>
    /// Score bands are half-open, with MinScore included and MaxScore excluded. A row's MaxScore
    /// can equal the next row's MinScore without overlap.
    /// </summary>
    public class GDS_UserGrade   // 사용자 아이큐 계산 점수 테이블
    {
        /// <summary>
        /// 기본 아이디
        /// </summary>
        public int ID;
        /// <summary>
        /// IQ
        /// </summary>
        public int IQ;
        /// <summary>
        /// 등급
        /// </summary>
        public int Grade;
        /// <summary>
        /// 최소 범위.
        /// </summary>
        public int MinScore;
        /// <summary>
        /// 최대 범위.
        /// </summary>
        public int MaxScore;
        /// <summary>
        /// 진단동물
        /// </summary>
        public string Animal;
    }
}
