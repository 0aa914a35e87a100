namespace Common.GameData
{
    /// <summary>
    /// 보너스 상자 테이블
    /// </summary>
    public class GDS_GiftBox   // 보너스 상자 테이블
    {
        public int ID;          // 아이템 ID
        /// <summary>
        /// Stored as Int32 in the file, so loaded values are whole.
        /// </summary>
        public float Timer;     // 보너스 상자 생성 주기
        public int Value;       // 점수
    }
}
