/*
 * Maps a cumulative experience total to a level and the progress within it, and back again. Each
 * array entry is the experience needed to pass that level, so level n spans from the sum of the
 * first n-1 entries to the sum of the first n.
 */
namespace DalleRix
{
    public class LevelTable
    {
        private static int[] exps = new[]
        {
            5, 9, 15, 21, 28, 37, 46, 55, 66, 77, 89, 101, 115, 128, 143, 158, 173, 189, 206, 223, 241,
            259, 278, 297, 317, 337, 358, 379, 401, 423, 446, 469, 492, 516, 541, 566, 591, 617, 643, 670, 697, 724,
            752, 780, 809, 838, 868, 898, 928
        };

        /// <summary>
        /// Subtracts entries until the remainder goes negative: exp 10 gives 10-5=5, then 5-9=-4,
        /// so level 2. Exactly 5 also gives 2, and any total past all 49 entries stops at 49.
        /// </summary>
        public static int GetLevel(int exp)
        {
            var level = 0;
            foreach (var e in exps)
            {
                level++;

                exp -= e;
                if (exp < 0)
                {
                    break;
                }
            }

            return level;
        }

        /// <summary>
        /// Same walk, returning the remainder over the current entry: exp 10 gives 5/9, about 0.56.
        /// A total past the whole table returns 1.
        /// </summary>
        public static float GetExpRate(int exp)
        {
            foreach (var e in exps)
            {
                if (exp < e)
                    return (float) exp/e;

                exp -= e;
            }

            return 1.0f;
        }

        /// <summary>
        /// Inverse of the two methods above for level 1 to 49: level 2 at 0.56 gives 5 plus
        /// (int)(0.56*9)=5, so 10.
        /// </summary>
        public static int GetTotalExp(int level, float exprate)
        {
            var exp = 0;

            for (var i = 0; i < level - 1; i++)
            {
                exp += exps[i];
            }
            exp += (int)(exprate*exps[level-1]);

            return exp;
        }
    }
}
