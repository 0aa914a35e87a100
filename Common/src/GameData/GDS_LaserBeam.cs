namespace Common.GameData
{
    /// <summary>
    /// 브론시스템 레이져 빔
    /// </summary>
    public class GDS_LaserBeam   // 레이져 빔 테이블
    {
        /// <summary>
        /// ID is the table key, and a repeated ID aborts loading.
        /// </summary>
        public int ID;          // 레이저 빔 아이디
        public string Name;     // 레이저 빔 이름
        public GDE_RewardType RewardType;   // 레이저 빔 보상 타입
        public int Param;       // 레이저 빔 소모 별갯수
        public string ImagePath;
    }
}
