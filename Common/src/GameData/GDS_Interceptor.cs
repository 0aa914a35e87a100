namespace Common.GameData
{
    /// <summary>
    /// 브론시스템 인터셉터
    /// </summary>
    public class GDS_Interceptor  // 인터셉터 테이블
    {
        /// <summary>
        /// ID is the table key, and a repeated ID aborts loading.
        /// </summary>
        public int ID;          // 인터셉터 아이디
        public string Name;     // 인터셉터 이름
        public GDE_RewardType RewardType;   // 인터셉터 보상 타입
        public int Param;       // 인터셉터 소모 별갯수
        public string ImagePath;
    }
}
