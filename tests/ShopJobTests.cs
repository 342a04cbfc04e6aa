/*
 * Tests the coin shop, season purchases and fuel end to end in two ways: scripted HostRun
 * sessions, whose transcripts are cut at a command with HostRun.After and searched for the printed
 * UI tree, or in-process tests that build objects and step Player.Frame. Helpers turn a pack key
 * into its shown coin text, an offset into a petrol time stamp, and a canister readout into a
 * number. The in-process tests restore shared state in finally blocks (the store's paid flag, the
 * open menu, the save), so later tests start from defaults.
 */
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu;
using Assets.Scripts.Menu.Races;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Tests
{
    public class ShopJobTests
    {
        private const string Shop = "Canvas/MessageBox/BuyCoinsMenu";
        private const string Gas = "Canvas/MessageBox/BuyGasolineMenu";

        /// <summary>
        /// Expected pack text comes from the settings rather than fixed numbers; the TryGetCoins
        /// result is ignored, so an unknown key formats the out value's default.
        /// </summary>
        private static string Coins(string key)
        {
            BuyCoinsSettings.TryGetCoins(key, out var coins);
            return coins.CoinsToString();
        }

        /// <summary>Seconds since Constans.StartDate, the unit of OldDateSetPetrolValue.</summary>
        private static double Stamp(double secondsAgo)
        {
            // For example, Stamp(1500) makes the save look last refilled 1500 s before now.
            return (DateTime.Now - Constans.StartDate).TotalSeconds - secondsAgo;
        }

        /// <summary>
        /// Takes the first "Level size=(0.00, y)" in the text and returns y, which is fuel divided
        /// by 10: a full tank of 1000 reads 100. It throws if the text has no such entry.
        /// </summary>
        private static float Level(string shown)
        {
            var size = shown.Split("Level size=(0.00, ")[1];
            return float.Parse(size.Substring(0, size.IndexOf(')')), System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void CoinShopShowsPacksWithTodaysBonusDeclinesPurchaseAndVideoGivesCoins()
        {
            // Item5 is the 59.99 $ pack, which the store declines, so the coins stay at 0. The
            // video then credits 1000 coins.
            var output = new HostRun().Run("wait 3", "tap Canvas/Toolbar/CoinsButton", "wait 1", "show " + Shop,
                "tap " + Shop + "/Item5", "show Canvas/Toolbar/CoinsButton", "tap " + Shop + "/VideoButton", "show Canvas/Toolbar");

            var shop = HostRun.After(output, "show " + Shop);
            // The percent is derived from the current discount, so the assertion holds on any day.
            var percent = (BuyCoinsSettings.GetCurrentDiscount() * 100).ToString("0");
            Assert.Contains("Discount text=\"Today's discount " + percent + "%\"", shop);
            Assert.Contains("Coins text=\"" + Coins("coins.2700") + "\"\n      Money text=\"0.99 $\"", shop);
            Assert.Contains("Coins text=\"" + Coins("coins.220000") + "\"\n      Money text=\"59.99 $\"", shop);
            Assert.Contains("Store purchase: coins.220000 declined\nAnalytics event: Statistics / PurchaseFailed Failed / PaymentDeclined",
                HostRun.After(output, "tap " + Shop + "/Item5"));
            Assert.Contains("Coins text=\"0\"", HostRun.After(output, "show Canvas/Toolbar/CoinsButton"));
            Assert.Contains("Coins text=\"" + 1000.CoinsToString() + "\"", HostRun.After(output, "show Canvas/Toolbar"));
        }

        [Fact]
        public void SeasonBuyGoesToStoreWhichDeclinesAndSeasonStaysLocked()
        {
            const string buy = "tap Canvas/RacesMenu/Seasons/Season2/LockPanel/BuyButton";
            var output = new HostRun().Run("wait 3", "tap Canvas/StartMenu/GameButton", "wait 1", buy,
                "show Canvas/RacesMenu/Seasons/Season2/LockPanel");

            Assert.Contains("Store purchase: seasons.season2 declined", HostRun.After(output, buy));
            var panel = HostRun.After(output, "show Canvas/RacesMenu/Seasons/Season2/LockPanel");
            Assert.Contains("NeedCups text=\"Cups needed: 90\"", panel);
            Assert.Contains("Price text=\"5.49 $\"", panel);
        }

        [Fact]
        public void FuelCreditsOfflineTimeAndDialogBuysWithCoinsOrVideo()
        {
            var host = new HostRun();
            host.Run("wait 3");
            // 1500 s offline at 500 units: +50. Too few coins opens the shop; a video fills; a full tank ignores Buy.
            host.With("f", "PetrolValue", 500).With("f", "OldDateSetPetrolValue", Stamp(1500)).With("i", "Coins", 400);
            // The 1500 s offline credit takes 500 to about 550, a level of about 55. The 400 coins
            // are too few, so Buy opens the coin shop. After closing it, the video fills the tank,
            // and Buy on a full tank changes nothing.
            var first = host.Run("wait 3", "show Canvas/Toolbar/CanisterButton", "tap Canvas/Toolbar/CanisterButton", "wait 1",
                "show " + Gas, "tap " + Gas + "/BuyButton", "wait 1", "show Canvas/MessageBox", "tap " + Shop + "/CloseButton",
                "wait 1", "tap Canvas/Toolbar/CanisterButton", "tap " + Gas + "/VideoButton", "show Canvas/Toolbar/CanisterButton",
                "tap " + Gas + "/BuyButton", "wait 1", "show Canvas/MessageBox", "show Canvas/Toolbar/CoinsButton");

            Assert.InRange(Level(HostRun.After(first, "show Canvas/Toolbar/CanisterButton")), 54f, 56.2f);
            var dialog = HostRun.After(first, "show " + Gas);
            Assert.Contains("Increase text=\"+10 fuel in 4 min ", dialog);
            Assert.Contains("Max text=\"Full tank in 3 h 4", dialog);
            // Index 1 after the split is the output of the first MessageBox show, and index 2 in
            // the next lines is the output of the second show.
            Assert.Contains("BuyCoinsMenu", first.Split("> show Canvas/MessageBox\n")[1]);
            Assert.Equal(100f, Level(first.Split("> show Canvas/Toolbar/CanisterButton\n")[2]));
            Assert.StartsWith("MessageBox\n  BuyGasolineMenu", first.Split("> show Canvas/MessageBox\n")[2]);
            Assert.Contains("Coins text=\"400\"", HostRun.After(first, "show Canvas/Toolbar/CoinsButton"));

            // A stamp of now gives no offline credit, and Buy takes 1000 of the 1400 coins,
            // leaving 400 with a full tank.
            host.With("f", "PetrolValue", 500).With("f", "OldDateSetPetrolValue", Stamp(0)).With("i", "Coins", 1400);
            // After the daily bonus dialog has had its chance to open: the canister button swaps it for the fuel dialog.
            var second = host.Run("wait 5", "tap Canvas/Toolbar/CanisterButton", "wait 1", "tap " + Gas + "/BuyButton", "show Canvas/Toolbar");
            var toolbar = HostRun.After(second, "show Canvas/Toolbar");
            Assert.Contains("Coins text=\"400\"", toolbar);
            Assert.Equal(100f, Level(toolbar));
        }

        [Fact]
        public void PaidStoreAnswerAddsPackCoinsAndOpensBoughtSeasons()
        {
            InProcess.OpenMenu();
            Player.Frame();
            var store = IAPButtonStoreManager.Instance;
            // Read by reflection so that the finally block can write false back after AnswerPaid,
            // keeping later tests' purchases declined.
            var paid = typeof(IAPButtonStoreManager).GetField("_paid", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                store.AnswerPaid();
                BuyCoinsSettings.TryGetCoins("coins.8200", out var coins);
                store.InitiatePurchase("coins.8200");
                // Equality shows that the pack adds exactly its configured coins to the balance.
                Assert.Equal(coins, Configuration.Coins);

                var seasons = Player.RootObjects.First(o => o.name == "Canvas").GetComponentInChildren<SeasonsViewController>(true).Seasons;
                store.InitiatePurchase("seasons.season1");
                // Buying season 1 unlocks only it: season 0 is already open and season 2 stays
                // locked.
                Assert.Equal(new[] { false, false, true }, seasons.Select(s => s.IsLock));
                Assert.False(seasons[1].LockPanel.activeSelf);
                store.InitiatePurchase("seasons.season2");
                Assert.False(seasons[2].IsLock || seasons[2].LockPanel.activeSelf);
                // Season purchases add no coins.
                Assert.Equal(coins, Configuration.Coins);

                // Each purchase refreshed the races; leaving the menu leaves none of them listening for a language change.
                Player.LoadScene("Empty");
                // The private event field is null when nobody subscribes, hence the empty
                // fallback.
                var handlers = (Delegate)typeof(LanguageManager).GetField("OnChangeLanguage", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(LanguageManager.Instance);
                Assert.DoesNotContain(handlers?.GetInvocationList() ?? new Delegate[0], h => h.Target is RaceController);
            }
            finally
            {
                paid.SetValue(store, false);
                InProcess.LeaveMenu();
            }
        }

        [Fact]
        public void PetrolRisesTenEveryFiveMinutesAndOfflineCreditStopsAtFull()
        {
            InProcess.FreshSave();
            Time.timeScale = 1f;
            Configuration.PetrolValue = 500;
            Configuration.OldDateSetPetrolValue = (float)Stamp(0);
            var go = new GameObject("Petrol");
            try
            {
                go.AddComponent<PetrolController>();
                Player.Frame();
                var started = Configuration.PetrolValue;
                // 299 s at 60 frames a second stays short of the 300 s step, so the fuel is
                // unchanged. The next 61 frames cross it and add 10.
                for (int i = 0; i < 299 * 60; i++)
                    Player.Frame();
                Assert.Equal(started, Configuration.PetrolValue);
                for (int i = 0; i < 61; i++)
                    Player.Frame();
                Assert.Equal(started + 10, Configuration.PetrolValue);

                Configuration.PetrolValue = 990;
                // 3000 s offline would credit 100, but starting from 990 the value stops at the
                // 1000 cap.
                Configuration.OldDateSetPetrolValue = (float)Stamp(3000);
                new GameObject("Petrol2").AddComponent<PetrolController>();
                Player.Frame();
                Assert.Equal(1000f, Configuration.PetrolValue);
            }
            finally
            {
                // Removes both controllers by their name prefix; the extra frame lets the
                // destruction take effect before the save is cleared.
                foreach (var root in Player.RootObjects.Where(o => o.name.StartsWith("Petrol")))
                    UnityEngine.Object.Destroy(root);
                Player.Frame();
                Configuration.ClearAll();
            }
        }
    }
}
