/*
 * Tests the menu end to end. Most tests start the real host through HostRun, and each Run is a new
 * process on the same temporary save. A test sends wait, show, tap, key and swipe commands, then
 * reads the printed hierarchy through After, log lines such as ">>>ChangeState", and the save
 * file. Between runs, With rewrites saved values to fake a later start or another day. The other
 * tests call the scripts in this process on a fresh save and step frames by hand. Their finally
 * blocks restore shared state (console, counters, root objects) so later tests do not inherit it.
 */
using System.Text.RegularExpressions;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Cars.CarCharacteristics;
using UnityEngine;

namespace Tests
{
    public class MenuJobTests
    {
        /// <summary>
        /// Path prefixes for the seasons pager and the settings dialog, joined to child names
        /// inside the command strings.
        /// </summary>
        private const string R = "Canvas/RacesMenu/Seasons/";
        private const string S = "Canvas/MessageBox/SettingMenu/";

        /// <summary>
        /// Whole days since Constans.StartDate, the unit the save uses for OldShowEveryDayBonus;
        /// 100.7 elapsed days truncate to 100.
        /// </summary>
        private static int Today => (int)(DateTime.Now - Constans.StartDate).TotalDays;

        [Fact]
        public void FirstStartShowsStartMenuWithEmptyToolbarAndSecondStartKeepsSave()
        {
            var host = new HostRun();
            // The first start on an empty save; wait 3 lets the menu finish loading before show
            // prints the hierarchy.
            var first = host.Run("wait 3", "show Canvas/Toolbar", "show Canvas/StartMenu");

            var toolbar = HostRun.After(first, "show Canvas/Toolbar");
            Assert.Contains("Coins text=\"0\"", toolbar);
            Assert.Contains("OpenCups text=\"0\"", toolbar);
            Assert.Contains("Level size=(0.00, 100.00)", toolbar);
            Assert.Contains("GameButton", HostRun.After(first, "show Canvas/StartMenu"));
            // Loading the defaults also wrote them to disk, as a float line with tab separators.
            Assert.Contains("f\tPetrolValue\t1000", File.ReadAllText(host.SavePath));

            // The second start must read the edited 250 coins rather than reseed the defaults.
            host.With("i", "Coins", 250);
            var second = host.Run("wait 3", "show Canvas/Toolbar");
            Assert.Contains("Coins text=\"250\"", HostRun.After(second, "show Canvas/Toolbar"));
        }

        [Fact]
        public void DailyBonusStartsOnNextDayGrowsDailyAndRestartsAfterMissedDay()
        {
            var host = new HostRun();
            // The first start shows no bonus dialog but records yesterday as the last shown day,
            // so the next start counts as a following day.
            Assert.DoesNotContain("EveryDayBonus", HostRun.After(host.Run("wait 5", "show Canvas"), "show Canvas"));
            Assert.Contains("i\tOldShowEveryDayBonus\t" + (Today - 1), File.ReadAllText(host.SavePath));

            // The recorded day is yesterday: day 1, today's card (gold, with the border) +10%.
            var gold = Regex.Escape(" color=" + Style.GoldColor);
            var day1 = HostRun.After(host.Run("wait 5", "show Canvas/MessageBox"), "show Canvas/MessageBox");
            // The regex fixes the order of Day0's children: label, the gold info and percent
            // texts, then Border; the gold color text is escaped so its characters match
            // literally.
            Assert.Matches("Day0\n *Day text=\"1 day\"\n *Info text=\"You received\"" + gold + "\n *Percent text=\"\\+10%\"" + gold + "\n *Border", day1);

            // Setting the day back to yesterday makes the third start consecutive, so the streak
            // reaches day 2 and +20%.
            host.With("i", "OldShowEveryDayBonus", Today - 1);
            var day2 = HostRun.After(host.Run("wait 5", "show Canvas/MessageBox"), "show Canvas/MessageBox");
            Assert.Matches("Percent text=\"\\+20%\"" + gold + "\n *Border", day2);

            // A day three back breaks the streak, so a count of 5 restarts at +10% and is saved as
            // 1; With returns the same HostRun, so the calls chain.
            host.With("i", "OldShowEveryDayBonus", Today - 3).With("i", "CountDayBonus", 5);
            var restart = host.Run("wait 5", "show Canvas/MessageBox", "key Escape", "wait 1", "show Canvas");
            Assert.Matches("Percent text=\"\\+10%\"" + gold + "\n *Border", HostRun.After(restart, "show Canvas/MessageBox"));
            // Escape closes the dialog; the menu's Back ignores it while the dialog is open.
            Assert.DoesNotContain("MessageBox", HostRun.After(restart, "show Canvas"));
            Assert.Contains("i\tCountDayBonus\t1", File.ReadAllText(host.SavePath));
        }

        [Fact]
        public void DayBonusPercentFollowsStreakCappedAtLastDay()
        {
            InProcess.FreshSave();
            // The race result multiplies coins by (100 + bonus) / 100.
            Assert.Equal(0f, DayBonusSettings.GetBonusByDay());
            // Setting the counter directly skips the dialog; a streak of 9 gives 100, which by the
            // formula above doubles race coins: (100 + 100) / 100 = 2.
            Configuration.CountDayBonus = 9;
            Assert.Equal(100f, DayBonusSettings.GetBonusByDay());
        }

        [Fact]
        public void RateUsAfterSixRacesGivesCoinsOnceAndLaterOnlyCloses()
        {
            InProcess.FreshSave();
            // Console output is captured so the OpenURL and analytics lines the scripts print can
            // be counted; the finally block puts the old writer back.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            // Thirty frames give the menu's animations and deferred calls time to run before the
            // next step.
            Action frames = () => { for (int i = 0; i < 30; i++) Player.Frame(); };
            // Each round raises the session race count to the threshold, reloads Menu and taps the
            // button if it exists (?. skips a missing dialog), then returns the dialog if it is
            // still open.
            Func<string, GameObject> tapAfterSixRaces = button =>
            {
                Configuration.CountRaceForSession = Constans.DelayShowRateUpByCountRace;
                Player.LoadScene("Menu");
                frames();
                GameObject.Find(button)?.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                frames();
                return GameObject.Find("RateUsMenu");
            };
            try
            {
                Host.MenuScenes.Register();
                // Later closes the dialog without paying and resets the session counter to 0.
                Assert.Null(tapAfterSixRaces("LaterButton"));
                Assert.Equal(0, Configuration.Coins);
                Assert.Equal(0, Configuration.CountRaceForSession);
                Assert.Null(tapAfterSixRaces("RateButton"));
                Assert.Contains("OpenURL: market://details?id=com.dravelin.TruckingMania", output.ToString());
                // Rated: six more races no longer ask (no third dialog, no more coins).
                tapAfterSixRaces("RateButton");
                // Across both Rate rounds, coins rose by a single payment of
                // CoinsByVideoAdvFinished.
                Assert.Equal(BuyCoinsSettings.CoinsByVideoAdvFinished, Configuration.Coins);
                // The dialog was shown twice, in the Later round and the first Rate round.
                Assert.Equal(2, Regex.Matches(output.ToString(), "Analytics screen: RateUsMenu").Count);
            }
            finally
            {
                Console.SetOut(console);
                // The counter and scene roots outlive this test in the process, so they are reset;
                // the final frame lets the deferred Destroy calls take effect.
                Configuration.CountRaceForSession = 0;
                foreach (var root in Player.RootObjects)
                    UnityEngine.Object.Destroy(root);
                Player.Frame();
            }
        }

        [Fact]
        public void NavigationStepsBackIgnoresBackUnderDialogAndExitEndsHostWithPromoAndFps()
        {
            // Back taps while BuyCoinsMenu is open change no state, Escape acts as Back, and Back
            // on the start menu opens ConfirmExitMenu rather than changing state.
            var output = new HostRun().Run("wait 5",
                "tap Canvas/Toolbar/CarMenuButton", "wait 2", "tap Canvas/Toolbar/BackButton", "wait 2",
                "tap Canvas/StartMenu/GameButton", "wait 2", $"tap {R}Season0/Race0", "wait 2",
                "tap Canvas/Toolbar/CoinsButton", "wait 1", "tap Canvas/Toolbar/BackButton", "wait 1",
                "tap Canvas/MessageBox/BuyCoinsMenu/CloseButton", "wait 1", "tap Canvas/Toolbar/BackButton", "wait 2",
                "key Escape", "wait 2", "tap Canvas/Toolbar/BackButton", "wait 1", "show Canvas/MessageBox",
                "tap Canvas/MessageBox/ConfirmExitMenu/CancelButton", "wait 1",
                "tap Canvas/StartMenu/PromoButton", "show FPSDisplay", "key Escape", "wait 1",
                "tap Canvas/MessageBox/ConfirmExitMenu/ExitButton", "show Canvas/StartMenu");

            // Captures each "From >>> To" pair in log order, so the expected list also proves that
            // no extra transitions happened.
            var steps = Regex.Matches(output, ">>>ChangeState (\\w+ >>> \\w+)").Select(m => m.Groups[1].Value);
            Assert.Equal(new[]
            {
                "None >>> StartMenu", "StartMenu >>> CarsMenu", "CarsMenu >>> StartMenu", "StartMenu >>> RacesMenu",
                "RacesMenu >>> RaceInfoNext", "RaceInfoNext >>> RacesMenu", "RacesMenu >>> StartMenu"
            }, steps);
            Assert.Contains("ConfirmExitMenu", HostRun.After(output, "show Canvas/MessageBox"));
            Assert.Contains("OpenURL: market://details?id=com.dravelin.iqtools&referrer=utm_source%3DTM2", output);
            // At 60 frames per second a frame lasts 1000 / 60 = 16.7 ms.
            Assert.Contains("label=\"16.7 ms (60 fps)\"", HostRun.After(output, "show FPSDisplay"));
            // ExitButton ends the host before it reads the last command, so that command's echo
            // never appears.
            Assert.DoesNotContain("> show Canvas/StartMenu", output);

            // A screen whose end clip is longer than its begin clip: each end-and-complete call waits for the end clip.
            var menu = Host.Build.UI("StartMenu", null, typeof(Assets.Scripts.Menu.StartMenu)).GetComponent<Assets.Scripts.Menu.StartMenu>();
            Host.Build.Clip(menu.gameObject, menu.BeginAnimationName, 0.2f);
            Host.Build.Clip(menu.gameObject, menu.EndAnimationName, 1f);
            float started = 0f, completed = -1f, y = 0f;
            // Completed records the seconds since the end call started and the screen's y position
            // at that moment.
            menu.Completed += () => (completed, y) = (Time.time - started, menu.GetComponent<RectTransform>().anchoredPosition.y);
            // Resets the timer, runs the given end call and steps up to 200 frames until Completed
            // fires; it returns -1 if it never fires, which fails the range check.
            Func<Action, float> after = end =>
            {
                (started, completed) = (Time.time, -1f);
                end();
                for (int i = 0; i < 200 && completed < 0; i++)
                    Player.Frame();
                return completed;
            };
            try
            {
                // Time.timeScale is shared state; fixing it at 1 makes Time.time advance in clip
                // seconds.
                Time.timeScale = 1f;
                // Both immediate end calls finish just over the 1 s end clip, not the 0.2 s begin
                // clip.
                Assert.InRange(after(menu.EndCompleted), 1.05f, 1.15f);
                Assert.InRange(after(menu.DeferredFastEndCompleted), 1.05f, 1.15f);
                // The fast end leaves the screen anchored at y 768 when it completes.
                Assert.Equal(768f, y);
                // The deferred end takes about twice the end clip, 2.05 to 2.15 s.
                Assert.InRange(after(menu.DeferredEndCompleted), 2.05f, 2.15f);
            }
            finally
            {
                UnityEngine.Object.Destroy(menu.gameObject);
                Player.Frame();
            }
        }

        [Fact]
        public void SeasonsOpenOnSavedSeasonCountCupsLockByCupsAndRaceInfoShowsMissions()
        {
            var host = new HostRun();
            // A first run lets the host seed the save before two values are overridden.
            host.Run("wait 3");
            // Races 0..7 of season 0 with all five cups: 40 cups.
            host.With("s", "RacesProgress_0", Convert.ToBase64String(new byte[] { 28, 28, 28, 28, 28, 28, 28, 28, 0, 0, 0, 0 }))
                .With("i", "CurrentSeasonId", 1);
            // Swipe moves to season 2, which is locked; two Prev taps return to season 0; Race11
            // is locked; Race7 opens.
            var output = host.Run("wait 3", "tap Canvas/StartMenu/GameButton", "wait 2",
                "show Canvas/RacesMenu/Pagination", $"show {R}Season0/Cups",
                $"show {R}Season2/LockPanel",
                "swipe left", "wait 1", "show Canvas/RacesMenu/Pagination/Page2", $"tap {R}Season2/Race0", "wait 1",
                "tap Canvas/RacesMenu/PrevButton", "wait 1", "tap Canvas/RacesMenu/PrevButton", "wait 1",
                $"tap {R}Season0/Race11", "wait 1",
                $"tap {R}Season0/Race7", "wait 2", "show Canvas/RaceInfoMenu");

            Assert.Contains("Page1 toggle=on", HostRun.After(output, "show Canvas/RacesMenu/Pagination"));
            // 8 races with five cups each give 40, out of 12 races times 5 = 60.
            Assert.Contains("Cups text=\"40/60\"", HostRun.After(output, $"show {R}Season0/Cups"));
            var lockPanel = HostRun.After(output, $"show {R}Season2/LockPanel");
            Assert.Contains("NeedCups text=\"Cups needed: 90\"", lockPanel);
            Assert.Contains("Price text=\"5.49 $\"", lockPanel);
            Assert.Contains("toggle=on", HostRun.After(output, "show Canvas/RacesMenu/Pagination/Page2"));
            // The locked season and the locked race (43 cups) open nothing; only race 7 does.
            Assert.Single(Regex.Matches(output, ">>>OnNavigateRace"));
            Assert.Contains(">>>OnNavigateRace raceId=7 seasonId=0", output);
            // Paging back to season 0 saved it as the current season.
            Assert.Contains("i\tCurrentSeasonId\t0", File.ReadAllText(host.SavePath));

            // A loaded in-process configuration lets the test build the mission descriptions the
            // host printed for race 7 of season 0.
            InProcess.FreshSave();
            Configuration.Load();
            var info = HostRun.After(output, "show Canvas/RaceInfoMenu");
            Assert.Contains("ScrollBackground sprite=ScrollBackground_1", info);
            Assert.Contains("Mode sprite=BigMode_3", info);
            // All five cups of race 7 show the cup_1 sprite.
            Assert.Equal(5, Regex.Matches(info, "Cup\\d sprite=cup_1").Count);
            for (int i = 0; i < 3; i++)
            {
                var mission = MissionForRaces.Missions[0][7].Items[i];
                mission.CreateDescription();
                Assert.Contains("Mission" + i + " text=\"" + mission.Description + "\"", info);
            }
        }

        [Fact]
        public void StartRaceTakesCarFuelAndLoadsGameElseCarsMenuNextOrFuelDialog()
        {
            var host = RaceJobTests.Fresh();
            var race = host.Run("wait 5", "tap Canvas/StartMenu/GameButton", "wait 2",
                $"tap {R}Season0/Race0", "wait 2", "tap Canvas/RaceInfoMenu/ButtonNext", "wait 9", "show");

            InProcess.FreshSave();
            Configuration.Load();
            // The expected use is car 0's fuel consumption at GetNormalValue(0, 5), truncated to
            // int; the saved fuel must be exactly 1000 minus it.
            var use = (int)GlobalCarCharacteristics.GetCharacteristic(0).FuelConsumption.GetNormalValue(0, 5);
            Assert.Contains("f\tPetrolValue\t" + (1000 - use) + "\n", File.ReadAllText(host.SavePath));
            Assert.Contains("ChangeAudioState: Menu >>> Game", race);
            Assert.Contains("Race(Clone)", HostRun.After(race, "show"));
            Assert.Contains("StartGame / SeasonId=0 RaceId=0", race);

            // Trainings not done: the cars menu in Next mode; its Next with too little fuel opens the fuel dialog.
            host.With("i", "IsCarUpdateSettingsTrainingSuccess", 0).With("f", "PetrolValue", use / 2);
            var menu = host.Run("wait 5", "tap Canvas/StartMenu/GameButton", "wait 2",
                $"tap {R}Season0/Race0", "wait 2", "tap Canvas/RaceInfoMenu/ButtonNext", "wait 2",
                "show Canvas/Toolbar/CanisterButton", "tap Canvas/CarsMenu/ButtonNext", "wait 1", "show Canvas");
            Assert.Contains(">>>ChangeState RaceInfoNext >>> CarsMenuNext", menu);
            var shown = HostRun.After(menu, "show Canvas");
            Assert.Contains("BuyGasolineMenu", shown);
            // The toolbar's canister Level line must appear unchanged inside the fuel dialog.
            var level = Regex.Match(HostRun.After(menu, "show Canvas/Toolbar/CanisterButton"), "Level size=.*").Value;
            Assert.StartsWith("Level size=(0.00, ", level);
            Assert.Contains(level, shown);
        }

        [Fact]
        public void SettingsMuteAndRussianAreKeptAndUnsupportedLanguageChangesNothing()
        {
            var host = new HostRun();
            // Mute is switched, German is tapped and must change nothing, then Russian is chosen;
            // season 1 is shown afterward in the new language.
            var output = host.Run("wait 5", "tap Canvas/StartMenu/GameButton", "wait 2", "tap Canvas/Toolbar/BackButton", "wait 2",
                "tap Canvas/StartMenu/SettingsButton", "wait 1", $"tap {S}ChangeMuteMenu/MuteButtonOff",
                $"tap {S}CultureButton", $"tap {S}ChangeCultureMenu/Culture_de",
                "show Canvas/MessageBox/SettingMenu", $"tap {S}ChangeCultureMenu/Culture_ru",
                $"tap {S}CloseButton", "wait 1", "tap Canvas/StartMenu/GameButton", "wait 2",
                $"show {R}Season1");

            var settings = HostRun.After(output, "show Canvas/MessageBox/SettingMenu");
            Assert.Contains("MuteButtonOn", settings);
            Assert.DoesNotContain("MuteButtonOff", settings);
            // After the Culture_de tap, English is still marked current.
            Assert.Contains("Culture_en sprite=LanguageCurrent", settings);
            var season = HostRun.After(output, $"show {R}Season1");
            Assert.Contains("Name text=\"Сезон 2\"", season);
            Assert.Contains("NeedCups text=\"Нужно кубков: 40\"", season);
            // The lock panel had shown its price in dollars before the change.
            Assert.Contains("Price text=\"199 РУБ.\"", season);

            // A new process must read back both the mute setting and Russian from the save.
            var second = host.Run("wait 5", "tap Canvas/StartMenu/SettingsButton", "wait 1", $"show {S}ChangeMuteMenu",
                $"tap {S}CultureButton", $"show {S}ChangeCultureMenu/Culture_ru");
            Assert.Contains("MuteButtonOn", HostRun.After(second, $"show {S}ChangeMuteMenu"));
            Assert.Contains("sprite=LanguageCurrent", HostRun.After(second, $"show {S}ChangeCultureMenu/Culture_ru"));
        }

        [Fact]
        public void MusicPlaysMenuThenGameNotRestartedBySameStateAndStopsWhenMuted()
        {
            var host = RaceJobTests.Fresh();
            // AudioController is shown three times: menu music playing, then stopped while muted,
            // then game music after the race loads.
            var output = host.Run("wait 3", "show AudioController", "tap Canvas/StartMenu/SettingsButton", "wait 1",
                $"tap {S}ChangeMuteMenu/MuteButtonOff", "wait 1", "show AudioController", $"tap {S}ChangeMuteMenu/MuteButtonOn", $"tap {S}CloseButton",
                "wait 1", "tap Canvas/StartMenu/GameButton", "wait 2", $"tap {R}Season0/Race0", "wait 2", "tap Canvas/RaceInfoMenu/ButtonNext",
                "wait 8", "show AudioController");
            // Splits on each show echo and keeps the text up to the next command, one entry per
            // show.
            var shown = output.Split("> show AudioController\n").Skip(1).Select(p => p.Split("\n> ")[0]).ToArray();
            Assert.Equal(new[] { "AudioController clip=MenuMusic volume=1.00 playing", "AudioController clip=MenuMusic volume=1.00 not playing",
                "AudioController clip=GameMusic volume=1.00 playing" }, shown);

            InProcess.FreshSave();
            // One-sample clips, told apart by reference when the source's clip is compared.
            AudioClip menu = AudioClip.Create("Menu", 1, 1, 1, false), game = AudioClip.Create("Game", 1, 1, 1, false);
            GameObject kept = null;
            // Each call builds a scene with its own AudioController; kept holds only the first
            // one, and the checks read kept's source.
            Action<AudioState> scene = state => Player.Build(() =>
            {
                var audio = new GameObject("AudioController", typeof(AudioSource), typeof(AudioController)).GetComponent<AudioController>();
                audio.MenuClip = menu;
                audio.GameClip = game;
                audio.AudioState = state;
                kept = kept ?? audio.gameObject;
            });
            // Each second of waiting is counted as 60 frames.
            Action<float> wait = seconds => { for (int i = 0; i < seconds * 60; i++) Player.Frame(); };
            try
            {
                scene(AudioState.Menu);
                var source = kept.GetComponent<AudioSource>();
                wait(2);
                Assert.True(source.isPlaying && source.clip == menu && source.volume == 1f);
                Configuration.IsMute = true;
                wait(0.1f);
                Assert.False(source.isPlaying);
                Configuration.IsMute = false;
                wait(0.1f);
                Assert.True(source.isPlaying);

                // Loading a scene in the same Menu state must leave the clip and volume as they
                // were.
                scene(AudioState.Menu);
                wait(1);
                Assert.True(source.clip == menu && source.volume == 1f);
                // Switching to Game must make the same source play the game clip.
                scene(AudioState.Game);
                wait(4);
                Assert.True(source.isPlaying && source.clip == game);
                // After three scene builds, exactly one AudioController root remains.
                Assert.Single(Player.RootObjects, o => o.name == "AudioController");
            }
            finally
            {
                UnityEngine.Object.Destroy(kept);
                Player.Frame();
            }
        }
    }
}
