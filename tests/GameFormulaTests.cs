/*
 * Unit checks on the pure formulas in GameFormula: star count from score, score with a percent
 * bonus, the hand-game result, the brain-power percentages with their cap at 100, and comet
 * velocity. Each case gives fixed inputs and compares against a literal result, so no game state
 * is involved.
 */
using Common.GameData;
using Common.Util;
using Xunit;

namespace Tests
{
    public class GameFormulaTests
    {
        [Fact]
        public void StarsAndScore()
        {
            // 2999 gives 2 and 3000 gives 3, which matches integer division of the score by 1000.
            Assert.Equal(2, GameFormula.Calculator_Star(2999));
            Assert.Equal(3, GameFormula.Calculator_Star(3000));
            // 230 is 200 raised by 15 percent, and a bonus of 0 leaves 100 unchanged.
            Assert.Equal(230, GameFormula.Calculator_Score(200, 15f));
            Assert.Equal(100, GameFormula.Calculator_Score(100, 0f));
        }

        /// <summary>
        /// Read the result as -1 when the left hand wins, 1 when the right hand wins and 0 on a
        /// tie. For example, Rock against Scissor gives -1 and Scissor against Rock gives 1.
        /// </summary>
        [Theory]
        [InlineData(GDE_RoShamBo.Rock, GDE_RoShamBo.Rock, 0)]
        [InlineData(GDE_RoShamBo.Rock, GDE_RoShamBo.Scissor, -1)]
        [InlineData(GDE_RoShamBo.Scissor, GDE_RoShamBo.Rock, 1)]
        [InlineData(GDE_RoShamBo.Paper, GDE_RoShamBo.Rock, -1)]
        [InlineData(GDE_RoShamBo.Rock, GDE_RoShamBo.Paper, 1)]
        public void RoShamBoResult(GDE_RoShamBo left, GDE_RoShamBo right, int result)
        {
            Assert.Equal(result, GameFormula.Calculator_RoShamBo(left, right));
        }

        [Fact]
        public void BrainPowerFigures()
        {
            // Half the top score and every challenge stage cleared.
            Assert.Equal(82f, GameFormula.Calculator_BrainPowerTotalProb(100000, 50000, 9, 9, 9));
            Assert.Equal(94f, GameFormula.Calculator_BrainPowerEachProb(100000, 50000, 9));
            // 50 is the second score as a percent of the first: 50000 of 100000.
            Assert.Equal(50f, GameFormula.Calculator_BrainPowerOthersProb(100000, 50000));
            // Each figure stops at 100.
            Assert.Equal(100f, GameFormula.Calculator_BrainPowerTotalProb(100000, 100000, 9, 9, 9));
            Assert.Equal(100f, GameFormula.Calculator_BrainPowerEachProb(100000, 100000, 9));
            // 200000 of 100000 would be 200 percent, so 100 shows the cap.
            Assert.Equal(100f, GameFormula.Calculator_BrainPowerOthersProb(100000, 200000));
        }

        [Fact]
        public void CometTravelTime()
        {
            // The result falls in inverse proportion to the second argument: 3 × 100 / 150 = 2.
            Assert.Equal(3f, GameFormula.GetCometVelocity(3f, 100f));
            Assert.Equal(2f, GameFormula.GetCometVelocity(3f, 150f));
        }
    }
}
