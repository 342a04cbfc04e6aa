/*
 * Holds per-season, per-race lookup tables and decides whether a season is open. IsOpenSeason
 * compares Configuration.OpenCups with the season's cup threshold and falls back to the purchase
 * flags.
 */
namespace Assets.Scripts.GlobalSettings {
    public static class RaceSettings{
        static RaceSettings()
        {
            InitRaceCoins();
            InitOpenCups();
            // The Init calls don't read this readonly field, so its assignment can follow them.
            _requiredAmountOpenCupsBySeason = new[] { 0, 40, 90 };
        }

        public static int[][] RequiredAmountOpenCupsByRace { get; private set; }
        public static float[][] RaceCoins { get; private set; }
        private static readonly int[] _requiredAmountOpenCupsBySeason;
        public static int NeedCups(int seasonId)
        {
            return _requiredAmountOpenCupsBySeason[seasonId];
        }

        /// <summary>
        /// For example, with 45 open cups season 1 (needs 40) is open, while season 2 (needs 90) is
        /// open only if bought. A seasonId outside 0 to 2 throws IndexOutOfRangeException on the
        /// array read, before the switch is reached.
        /// </summary>
        public static bool IsOpenSeason(int seasonId)
        {
            var needCups = _requiredAmountOpenCupsBySeason[seasonId];
            if (Configuration.OpenCups >= needCups)
            {
                return true;
            }

            switch (seasonId)
            {
                case 1:
                    return Configuration.IsBoughtSeason1;
                case 2:
                    return Configuration.IsBoughtSeason2;
                default:
                    return false;
            }
        }

        private static void InitOpenCups()
        {
            // Read as [season][race]; within each row the values never decrease.
            RequiredAmountOpenCupsByRace = new[]
                {
                    new[]
                    {
                        0, 1, 3, 6, 9, 12, 16, 21, 26, 31, 37, 43
                    },
                    new[]
                    {
                        0, 0, 0, 40, 44, 48, 52, 56, 60, 65, 70, 75, 81, 87, 93
                    },
                    new[]
                    {
                        0, 0, 0, 0, 89, 93, 98, 103, 108, 113, 118, 123, 129, 135, 141, 148, 155, 162
                    }
                };
        }

        private static void InitRaceCoins()
        {
            // The rows start at 200, 300 and 400 and rise by 10 per race.
            RaceCoins = new[]
                {
                    new[]
                    { 
                        200f, 210f, 220f, 230f, 240f, 250f, 260f, 270f, 280f, 290f, 300f, 310f
                    },
                    new[]
                    {
                        300f, 310f, 320f, 330f, 340f, 350f, 360f, 370f, 380f, 390f, 400f, 410f, 420f, 430f, 440f
                    },
                    new[]
                    {
                        400f, 410f, 420f, 430f, 440f, 450f, 460f, 470f, 480f, 490f, 500f, 510f, 520f, 530f, 540f, 550f, 560f, 570f
                    }
                };
        }
    }
}
