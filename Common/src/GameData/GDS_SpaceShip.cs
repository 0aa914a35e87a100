namespace Common.GameData
{
    /// <summary>
    /// 브론시스템 우주선
    /// </summary>
    public class GDS_SpaceShip     // 우주선 테이블
    {
        /// <summary>
        /// ID is the table key, and a repeated ID aborts loading.
        /// </summary>
        public int ID;          // 우주선 아이디
        public string Name;     // 우주선 이름
        public GDE_RewardType RewardType;   // 우주선 보상 타입
        public int Param;       // 우주선 소모 별갯수
        public string ImagePath;
    }
}
