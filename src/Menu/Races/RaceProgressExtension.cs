/*
 * Counts cups from RaceProgress flags. Stars 1 to 3 are tiers checked from the first, so only the
 * first one set counts, and stars 4 and 5 add one each. Example: OpenStar3 with OpenStar5 gives 3
 * + 1 = 4.
 */
using Assets.Scripts.Helper;

namespace Assets.Scripts.Menu.Races
{
    public static class RaceProgressExtension
    {
        public static int GetOpenCups(this RaceProgress progress)
        {
            var openCups = 0;
            if (progress.HasFlag(RaceProgress.OpenStar1))
            {
                openCups = 1;
            }
            else if (progress.HasFlag(RaceProgress.OpenStar2))
            {
                openCups = 2;
            }
            else if (progress.HasFlag(RaceProgress.OpenStar3))
            {
                openCups = 3;
            }
            if (progress.HasFlag(RaceProgress.OpenStar4))
            {
                openCups++;
            }
            if (progress.HasFlag(RaceProgress.OpenStar5))
            {
                openCups++;
            }
            return openCups;
        }
    }
}
