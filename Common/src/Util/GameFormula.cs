/*
 * Static game math: random rolls, comet speed and trait checks, conversions from score to stars
 * and rate to score, a three-way comparison, and brain power percentages. All random methods share
 * one generator, and every percentage result is rounded and capped at 100.
 */
using System;
using Common.Define;
using Common.GameData;

namespace Common.Util
{
    public class GameFormula
    {
        /// <summary>
        /// One generator, seeded once when the class loads and shared by every method here, so
        /// calls in quick succession draw from one sequence.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// The upper bound is exclusive: GetRandomValue(1, 4) returns 1, 2 or 3. When a equals b it
        /// returns a, and a above b throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetRandomValue(int a, int b)
        {
            return random.Next(a, b);
        }

        /// <summary>
        /// Divides by rate_weight and scales by 100, treating the weight as a percentage: 3 at
        /// weight 150 gives 2. Because this is float division, a weight of 0 yields infinity or NaN
        /// instead of an exception.
        /// </summary>
        public static float GetCometVelocity(float normal_velocity, float rate_weight)
        {
            return (((normal_velocity / rate_weight) * 100f));
        }


        /// <summary>
        /// Draws an integer from DefineLib.ZERO up to, but not including, DefineLib.HUNDRED, so
        /// prob is on that scale. With bounds 0 and 100, prob 30 passes for draws 0 to 29. A prob
        /// at or below the lower bound never passes.
        /// </summary>
        public static bool CheckMultiComet(float prob)
        {
            if (random.Next(DefineLib.ZERO, DefineLib.HUNDRED) < prob)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Each check makes its own draw, so testing one comet for several traits gives independent
        /// results.
        /// </summary>
        public static bool CheckHiddenComet(float prob)
        {
            if (random.Next(DefineLib.ZERO, DefineLib.HUNDRED) < prob)
                return true;
            else
                return false;
        }
        public static bool CheckRotateComet(float prob)
        {
            if (random.Next(DefineLib.ZERO, DefineLib.HUNDRED) < prob)
                return true;
            else
                return false;
        }
        public static bool CheckStrongComet(float prob)
        {
            if (random.Next(DefineLib.ZERO, DefineLib.HUNDRED) < prob)
                return true;
            else
                return false;
        }
        public static bool CheckReverseComet(float prob)
        {
            if (random.Next(DefineLib.ZERO, DefineLib.HUNDRED) < prob)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Floors score * 0.001: 2599 gives 2 and 999 gives 0. A negative score floors downward, so
        /// -1 gives -1.
        /// </summary>
        public static int Calculator_Star(int score)
        {
            return Convert.ToInt32( Math.Floor( (score * 0.001f) ) );
        }

        /// <summary>
        /// Adds rate as a percentage through PointToRate: 150 points at rate 10 give about 165.
        /// Math.Round rounds a midpoint to the even integer, and a negative rate lowers the score.
        /// </summary>
        public static int Calculator_Score(int point, float rate)
        {
            return Convert.ToInt32(Math.Round(point * (1f + PointToRate(rate))));
        }

        public static int Calculator_RoShamBo(GDE_RoShamBo L, GDE_RoShamBo R)
        {
            // Trace: equal sides give I 3, J 0 and 0. R one above L gives I 4, J 1 and -1. R one
            // below gives I 2, J 2 and 1. R two above wraps to J 2 and 1.
            int[] result = { 0, -1, 1 };

            // The Rock offsets cancel out. The +3 keeps the operand non-negative, because C# %
            // keeps a negative sign and a negative index would throw.
            int I = ((int)R-(int)GDE_RoShamBo.Rock) - ((int)L - (int)GDE_RoShamBo.Rock) + 3;
            int J = I % 3;

            return result[J];
        }

        public static float Calculator_BrainPowerTotalProb(int maxScore, int bestScore, int firstCount, int secondCount, int thirdCount)
        {
            // Only the purity term is divided by 3. The three each terms plus purityProb therefore
            // sum to EACH * (first + second + third) / TOTAL plus twice PURITY * best / max.
            float eachProb1 = (DefineLib.BRAIN_POWER_EACH_PROB * (Convert.ToSingle(firstCount) / DefineLib.TOTAL_CHALLENGE_STAGE_COUNT)) + (DefineLib.BRAIN_POWER_PURITY_PROB * (Convert.ToSingle(bestScore) / Convert.ToSingle(maxScore))) / 3;
            float eachProb2 = (DefineLib.BRAIN_POWER_EACH_PROB * (Convert.ToSingle(secondCount) / DefineLib.TOTAL_CHALLENGE_STAGE_COUNT)) + (DefineLib.BRAIN_POWER_PURITY_PROB * (Convert.ToSingle(bestScore) / Convert.ToSingle(maxScore))) / 3;
            float eachProb3 = (DefineLib.BRAIN_POWER_EACH_PROB * (Convert.ToSingle(thirdCount) / DefineLib.TOTAL_CHALLENGE_STAGE_COUNT)) + (DefineLib.BRAIN_POWER_PURITY_PROB * (Convert.ToSingle(bestScore) / Convert.ToSingle(maxScore))) / 3;
            float purityProb = (Convert.ToSingle(bestScore) / Convert.ToSingle(maxScore)) * DefineLib.BRAIN_POWER_PURITY_PROB;

            // Math.Round rounds 72.5 to 72. A maxScore of 0 makes the ratio non-finite, and a NaN
            // result fails the > 100 test and is returned as is.
            float totalProb = Convert.ToSingle(Math.Round((eachProb1 + eachProb2 + eachProb3 + purityProb)));
            return totalProb > 100f ? 100f : totalProb;
        }

        public static float Calculator_BrainPowerEachProb(int maxScore, int bestScore, int count)
        {
            float eachProb = (DefineLib.BRAIN_POWER_EACH_PROB * (Convert.ToSingle(count) / DefineLib.TOTAL_CHALLENGE_STAGE_COUNT)) + (DefineLib.BRAIN_POWER_PURITY_PROB * (Convert.ToSingle(bestScore) / Convert.ToSingle(maxScore))) / 3;
            // Divides by four thirds of BRAIN_POWER_EACH_PROB before scaling by 100, so an
            // eachProb equal to that divisor gives 100.
            float result = eachProb / (DefineLib.BRAIN_POWER_EACH_PROB + (DefineLib.BRAIN_POWER_EACH_PROB / 3));

            float val = Convert.ToSingle(Math.Round((result * 100f)));
            return val > 100f ? 100f : val;
        }

        /// <summary>
        /// A best of 45 out of a max of 60 gives 75. The cap clips only values above 100, such as a
        /// best above the max.
        /// </summary>
        public static float Calculator_BrainPowerOthersProb(int maxScore, int bestScore)
        {
            float result = (Convert.ToSingle(bestScore) / Convert.ToSingle(maxScore));
            float totalProb = Convert.ToSingle(Math.Round((result * 100f)));
            return totalProb > 100f ? 100f : totalProb;
        }

        /// <summary>
        /// Converts a percentage to a fraction: 25 gives 0.25.
        /// </summary>
        public static float PointToRate(float rate)
        {
            return rate * 0.01f;
        }

        /// <summary>
        /// Limits val to the range 0 to 1. NaN fails both tests and is returned unchanged.
        /// </summary>
        private static float Clamp(float val)
        {
            if (val <= 0f) return 0f;
            else if (val >= 1f) return 1f;
            else                                      return val;
        }
    }
}
