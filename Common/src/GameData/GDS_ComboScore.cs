namespace Common.GameData
{
    /// <summary>
    /// 콤보 점수 테이블
    /// </summary>
    public class GDS_ComboScore   // 콤보 점수 테이블
    {
        // 콤보 카운트
        public int Count;
        // 콤보 시 추가 확률값
        public float Prob;
    }
}
