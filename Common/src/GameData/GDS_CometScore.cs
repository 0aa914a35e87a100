namespace Common.GameData
{
    /// <summary>
    /// 혜성점수 테이블
    /// </summary>
    public class GDS_CometScore   // 혜성점수 테이블
    {
        /// <summary>
        /// Type is the table key and is stored as Int16.
        /// </summary>
        public GDE_CometType Type;
        public int Score;
    }
}
