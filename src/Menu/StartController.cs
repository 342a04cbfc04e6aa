/*
 * Prepares global state when the start scene loads and then offers one startup prompt. Awake loads
 * the saved configuration and the sprite cache. Start then shows either the rate-us dialog, which
 * resets the session race counter, or, a second later, the daily bonus check, never both.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Controls;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using UnityEngine;


namespace Assets.Scripts.Menu
{
    public class StartController : MonoBehaviour
    {
        void Awake()
        {
            Configuration.Load();
            SpriteCache.Init();
        }

        void Start()
        {
            // The dialog shows only when the game has not been rated yet and enough races have
            // been played this session.
            if (!Configuration.IsRateUs && Configuration.CountRaceForSession >= Constans.DelayShowRateUpByCountRace)
            {
                Configuration.CountRaceForSession = 0;
                MessageBoxMenu.Instance.ShowRateUsMenu();

            }
            else
                Invoke("CheckEveryDayBonus", 1);

        }

        void CheckEveryDayBonus()
        {
            DayBonusSettings.CheckEveryDayBonus();
        }
    }
}
