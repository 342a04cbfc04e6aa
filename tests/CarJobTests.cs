/*
 * Plays the game's car menus through a host run and checks what they show and save. Most tests
 * seed prefs with With, run a script of wait, tap, show and key commands, then read the dump
 * printed by each show through HostRun.After and the stored prefs through Saved. Expected strings
 * carry the dump's indentation, so an object's depth below the shown root is part of each check.
 * The carousel filter and the engine upgrade are checked in process instead, stepping Player
 * frames or calling EngineBehavior.Apply directly, and they reset shared static state before and
 * after.
 */
using System.Collections;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Cars;
using Assets.Scripts.Cars.CarSettings;
using Assets.Scripts.Common;
using Assets.Scripts.Menu.CarMenu;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using UnityEngine;

namespace Tests
{
    public class CarJobTests
    {
        /// <summary>
        /// Paths run from the scene root; the three ending in (Clone) name palette items, and the
        /// tests add an index in brackets to choose one.
        /// </summary>
        private const string Menu = "Canvas/CarsMenu/CarMenu";
        private const string Upgrades = "Canvas/CarsMenu/CarCharacteristic";
        private const string Colors = "Canvas/CarsMenu/CarDesign/PaletteParts/DesignColorPartItem(Clone)";
        private const string Graffiti = "Canvas/CarsMenu/CarGraffiti/PaletteParts/DesignGraffitiPartItem(Clone)";
        private const string GraffitiColors = "Canvas/CarsMenu/CarGraffiti/ColorsPanel/Viewport/PaletteColors/DesignColorPartItem(Clone)";

        /// <summary>The host run opened on the cars menu with the given coins in a fresh save.</summary>
        private static (HostRun Host, string Output) Cars(int coins, params string[] commands)
        {
            // Coins go into the fresh save as an int pref, and the fixed prefix opens the cars
            // menu, so every caller's commands start there and the host stays available for Saved.
            var host = new HostRun().With("i", "Coins", coins);
            var output = host.Run(new[] { "wait 3", "tap Canvas/Toolbar/CarMenuButton", "wait 1" }.Concat(commands).ToArray());
            return (host, output);
        }

        private static string Coins(int coins)
        {
            return "Coins text=\"" + coins.CoinsToString() + "\"";
        }

        [Fact]
        public void CarsCarouselBuysCarWithItsPartsAndTooFewCoinsOpensCoinShop()
        {
            // Six more Next taps, each with a wait, must bring the carousel to its last car, where
            // NextButton is printed inactive.
            var next = Enumerable.Range(0, 6).SelectMany(_ => new[] { "tap " + Menu + "/NextButton", "wait 1" });
            // With 2500 coins, Next reaches the van and buying it for 2000 leaves 500. The car
            // after it costs more than that, so Buy opens the coin shop message, which Escape
            // closes.
            var (host, output) = Cars(2500, new[] { "show " + Menu, "tap " + Menu + "/NextButton", "wait 1", "show Canvas/CarsMenu",
                "tap Canvas/CarsMenu/BuyButton", "wait 1", "show " + Menu + "/UpdateDesignButton", "tap " + Menu + "/NextButton", "wait 1",
                "tap Canvas/CarsMenu/BuyButton", "wait 1", "show Canvas/MessageBox", "show Canvas/Toolbar/CoinsButton",
                "key Escape", "wait 1" }.Concat(next).Append("show " + Menu + "/NextButton").ToArray());

            // Before any Next the first car has no previous one; each level below the shown root
            // adds two spaces to the dump.
            var first = HostRun.After(output, "show " + Menu);
            Assert.Contains("PreviousButton\n    Deact", first);
            Assert.Contains("UpdateDesignButton\n    Act\n    Training", first);
            // Shown from CarsMenu, one level above CarMenu, every line is two spaces deeper, hence
            // eight spaces in the speed split below against six for the first car.
            var van = HostRun.After(output, "show Canvas/CarsMenu");
            Assert.Contains("Name text=\"Van\"", van);
            Assert.Contains("BuyButton\n    Price text=\"" + 2000.CoinsToString() + "\"", van);
            Assert.Contains("UpdateDesignButton\n      Deact", van);
            // The speed bar follows the car shown.
            Assert.NotEqual(first.Split("CurrentSpeed\n      Body scale=")[1].Substring(0, 5),
                van.Split("CurrentSpeed\n        Body scale=")[1].Substring(0, 5));
            Assert.Contains("Act", HostRun.After(output, "show " + Menu + "/UpdateDesignButton"));
            Assert.Contains("BuyCoinsMenu", HostRun.After(output, "show Canvas/MessageBox"));
            Assert.Contains(Coins(500), HostRun.After(output, "show Canvas/Toolbar/CoinsButton"));
            Assert.Contains("Deact", HostRun.After(output, "show " + Menu + "/NextButton"));
            // The saved car stays the van even though the carousel moved on to cars it could not
            // buy.
            Assert.Equal("1", host.Saved("CurrentCarId"));
            // Car 1 and its body, cabin and wheel (colour 11): 3072 and 3072 + 1 + type * 256 + 11.
            Assert.EndsWith("\u0c00\u110c\u120c\u130c", host.Saved("Purchases"));
        }

        [Fact]
        public void CarsForRaceShowOnlyAllowedCarWhoseNextIsOpenOnceBought()
        {
            var host = new HostRun().With("i", "Coins", 6000);
            // The race progress pref is written between this run and the next, which then starts
            // with it in the save.
            host.Run("wait 3");
            // Five cups on each race of season 0 open race 11, which allows car 3 only.
            host.With("s", "RacesProgress_0", Convert.ToBase64String(Enumerable.Repeat((byte)28, 12).ToArray()));
            var output = host.Run("wait 3", "tap Canvas/StartMenu/GameButton", "wait 1", "tap Canvas/RacesMenu/Seasons/Season0/Race11",
                "wait 1", "tap Canvas/RaceInfoMenu/ButtonNext", "wait 1", "show Canvas/CarsMenu", "tap Canvas/CarsMenu/BuyButton", "wait 1",
                "show Canvas/CarsMenu/ButtonNext");

            // With one allowed car both arrows are inactive, and ButtonNext waits for the car to
            // be bought.
            var cars = HostRun.After(output, "show Canvas/CarsMenu");
            Assert.Contains("Name text=\"Flatbed\"", cars);
            Assert.Contains("PreviousButton\n      Deact\n    NextButton\n      Deact", cars);
            Assert.Contains("ButtonNext\n    Deact", cars);
            Assert.Contains("Act", HostRun.After(output, "show Canvas/CarsMenu/ButtonNext"));
            Assert.Equal("3", host.Saved("CurrentCarId"));

            // A filter with gaps: Next and Previous step over the cars left out, and the next slot follows.
            InProcess.OpenMenu();
            // Clicks through the controller, then runs 60 frames; at the Time stub's 1/60 s each,
            // that is one second of game time at time scale 1.
            Action<ButtonController> tap = button =>
            {
                button.ActButtonClick();
                for (int i = 0; i < 60; i++)
                    Player.Frame();
            };
            try
            {
                tap(GameObject.Find("CarMenuButton").GetComponent<ButtonController>());
                var change = GameObject.Find("ChangeCar").GetComponent<ChangeCarController>();
                // Trace with cars 0, 2 and 5 allowed: Next shows 2, Next shows 5 and Previous
                // returns to 2, so 3 and 4 are skipped both ways.
                change.FilterCars = new[] { 0, 2, 5 };
                change.ReloadCars();
                var shown = new List<int>();
                foreach (var button in new[] { change.NextButton, change.NextButton, change.PreviousButton })
                {
                    tap(button);
                    shown.Add(change.CurrentCarId);
                }
                Assert.Equal(new[] { 2, 5, 2 }, shown);
                // From car 2 the next slot holds 5, the next allowed id, not 3.
                Assert.Equal(5, change.NextCar.GetComponentInChildren<BaseDesignCar>().CarId);
            }
            finally
            {
                // Runs even when an assertion fails, so the in-process menu does not carry into
                // later tests.
                InProcess.LeaveMenu();
            }
        }

        [Fact]
        public void UpgradesChargeRisingPricesStopAtMaxAndSuspensionIsInDesign()
        {
            // Six engine taps against five levels: the sixth finds the engine at 5/5 and must
            // neither charge nor open the coin shop.
            var engine = "tap " + Upgrades + "/CarEngine";
            // With 6100 coins the five engine steps cost 6100 − 50 = 6050, the first two being 110
            // and 440. The 50 left is under the transmission's 95, so that tap opens the coin
            // shop, while Suspension shows the FunctionalInDesign message.
            var (host, output) = Cars(6100, "tap " + Menu + "/UpdateCharacteristicButton", "wait 1", "show " + Upgrades, engine,
                "show " + Upgrades + "/CarEngine", engine, engine, engine, engine, engine, "wait 1", "show Canvas",
                "show Canvas/Toolbar/CoinsButton", "tap " + Upgrades + "/Transmission", "wait 1", "show Canvas/MessageBox",
                "key Escape", "wait 1", "tap " + Upgrades + "/Suspension", "wait 1", "show Canvas/MessageBox/FunctionalInDesign",
                "tap Canvas/MessageBox/FunctionalInDesign/OkButton", "wait 1", "key Escape", "wait 1", "show " + Menu);

            var prices = HostRun.After(output, "show " + Upgrades);
            // These are level-0 prices. Each slice runs from the item's own line to the end of the
            // dump, so Contains would also pass on a later item with the same progress and price.
            foreach (var (item, price) in new[] { ("CarEngine", 110), ("Transmission", 95), ("Wheels", 65), ("FuelConsumption", 85) })
                Assert.Contains("Progress text=\"0/5\"\n    Price text=\"" + price + "\"", prices.Split("\n  " + item + "\n")[1]);
            Assert.Contains("Progress text=\"1/5\"\n  Price text=\"440\"", HostRun.After(output, "show " + Upgrades + "/CarEngine"));
            var max = HostRun.After(output, "show Canvas");
            Assert.Contains("Progress text=\"5/5\"\n        Price text=\"---\"", max);
            Assert.DoesNotContain("BuyCoinsMenu", max);
            Assert.Contains(Coins(50), HostRun.After(output, "show Canvas/Toolbar/CoinsButton"));
            Assert.Contains("BuyCoinsMenu", HostRun.After(output, "show Canvas/MessageBox"));
            Assert.Contains("OkButton", HostRun.After(output, "show Canvas/MessageBox/FunctionalInDesign"));
            Assert.Contains("UpdateCharacteristicButton\n    Act\n  UpdateDesignButton", HostRun.After(output, "show " + Menu));
            // Only byte 0, the engine, reaches 5; the other upgrade bytes stay 0 because no other
            // upgrade was bought.
            Assert.Equal(new byte[] { 5, 0, 0, 0, 0 }, Convert.FromBase64String(host.Saved("Car_0")).Take(5));
            Assert.Equal("50", host.Saved("Coins"));
        }

        [Fact]
        public void PaintAppliesOwnedColourBuysAnotherAndSwitchingPartPassesTraining()
        {
            // With 150 coins, colour [0] costs 100 and is bought, leaving 50, and [5] then costs
            // more and opens the coin shop. After Escape, Wheel0 switches the palette to wheel
            // colours and [4] is applied without buying.
            var (host, output) = Cars(150, "tap " + Menu + "/UpdateDesignButton", "wait 1", "show Canvas/CarsMenu/CarDesign",
                "tap " + Colors + "[0]", "show Canvas/CarsMenu/BuyButton", "tap Canvas/CarsMenu/BuyButton", "wait 1",
                "show " + Colors + "[0]", "tap " + Colors + "[5]", "tap Canvas/CarsMenu/BuyButton", "wait 1", "show Canvas/MessageBox",
                "key Escape", "wait 1", "tap Canvas/CarsMenu/ChangeCar/SelectCar/Car_DesignModel(Clone)/Wheel0", "wait 1",
                "tap " + Colors + "[4]", "wait 1", "show Canvas/CarsMenu/CarDesign/PaletteParts");

            // Car 0's body colours 1, 7, 8, 10, 23, 25: 8 is saved, 8 and 23 are owned.
            var body = HostRun.After(output, "show Canvas/CarsMenu/CarDesign").Split("DesignColorPartItem(Clone)\n");
            // Splitting on the item line puts Colors[k] in piece k + 1: piece 1 is colour 1, piece
            // 3 the saved 8, piece 5 the owned 23 and piece 6 colour 25.
            Assert.Contains("PriceIndicator", body[1]);
            Assert.Contains("Selected", body[3]);
            Assert.DoesNotContain("PriceIndicator", body[5]);
            Assert.Contains("Training", body[6]);
            Assert.Contains("Price text=\"100\"", HostRun.After(output, "show Canvas/CarsMenu/BuyButton"));
            Assert.DoesNotContain("PriceIndicator", HostRun.After(output, "show " + Colors + "[0]"));
            Assert.Contains("BuyCoinsMenu", HostRun.After(output, "show Canvas/MessageBox"));
            // Wheel colours 1, 7, 8, 10, 21, 23, 25: the owned 21 is applied.
            Assert.Contains("Selected", HostRun.After(output, "show Canvas/CarsMenu/CarDesign/PaletteParts").Split("DesignColorPartItem(Clone)\n")[5]);
            // Byte 5 holds 1, matching the bought colour, and byte 7 holds the wheel's 21; the
            // coin-shop attempt on [5] saved nothing.
            Assert.Equal(new byte[] { 1, 0, 21 }, Convert.FromBase64String(host.Saved("Car_0")).Skip(5).Take(3));
            Assert.Equal("50", host.Saved("Coins"));
            Assert.Equal("1", host.Saved("IsCarChangeColorTrainingSuccess"));
        }

        [Fact]
        public void GraffitiSavesColourWithOwnedGraffitiBuysAnotherAndNoneResetsColour()
        {
            var open = new[] { "tap " + Menu + "/UpdateGraffitiButton", "wait 1" };
            // With 150 coins, graffiti [1] takes colour [3] with no purchase, and graffiti [2]
            // then costs 100 and is bought, leaving 50. The screen is then left and reopened to
            // show what was restored.
            var (host, output) = Cars(150, open.Concat(new[] { "show Canvas/CarsMenu/CarGraffiti", "tap " + Graffiti + "[1]", "wait 1",
                "tap " + GraffitiColors + "[3]", "tap " + Graffiti + "[2]", "wait 1", "show Canvas/CarsMenu/BuyButton",
                "tap Canvas/CarsMenu/BuyButton", "wait 1", "key Escape", "wait 1" }).Concat(open).Concat(new[] {
                "show Canvas/CarsMenu/CarGraffiti/PaletteParts", "show Canvas/CarsMenu/CarGraffiti/ColorsPanel/Viewport/PaletteColors" }).ToArray());
            // Read now because the restart run below rewrites Car_0.
            var saved = Convert.FromBase64String(host.Saved("Car_0")).Skip(8).ToArray();
            // A new start keeps the saved colour when the screen opens; no graffiti resets it.
            var restart = host.Run(new[] { "wait 3", "tap Canvas/Toolbar/CarMenuButton", "wait 1" }.Concat(open).Concat(new[] {
                "show Canvas/CarsMenu/CarGraffiti/ColorsPanel/Viewport/PaletteColors", "tap " + Graffiti + "[0]", "wait 1", "show Canvas/CarsMenu" }).ToArray());

            // On first opening the colours panel is not printed at all, and piece 3, Graffiti[2],
            // carries the price marker.
            var first = HostRun.After(output, "show Canvas/CarsMenu/CarGraffiti");
            Assert.DoesNotContain("ColorsPanel", first);
            Assert.Contains("PriceIndicator", first.Split("DesignGraffitiPartItem(Clone)\n")[3]);
            Assert.Contains("Price text=\"100\"", HostRun.After(output, "show Canvas/CarsMenu/BuyButton"));
            // Reopened: the bought graffiti 2 and its colour 4 come from the save.
            var graffiti = HostRun.After(output, "show Canvas/CarsMenu/CarGraffiti/PaletteParts").Split("DesignGraffitiPartItem(Clone)\n");
            Assert.Contains("Selected", graffiti[3]);
            Assert.DoesNotContain("PriceIndicator", graffiti[3]);
            Assert.Contains("Selected", HostRun.After(output, "show Canvas/CarsMenu/CarGraffiti/ColorsPanel/Viewport/PaletteColors")
                .Split("DesignColorPartItem(Clone)\n")[4]);
            Assert.Equal(new byte[] { 2, 4 }, saved);
            Assert.Contains("Selected", HostRun.After(restart, "show Canvas/CarsMenu/CarGraffiti/ColorsPanel/Viewport/PaletteColors")
                .Split("DesignColorPartItem(Clone)\n")[4]);
            // Graffiti[0] hides the colours panel and clears both saved bytes, as the next
            // assertion checks.
            Assert.DoesNotContain("ColorsPanel", HostRun.After(restart, "show Canvas/CarsMenu"));
            Assert.Equal(new byte[] { 0, 0 }, Convert.FromBase64String(host.Saved("Car_0")).Skip(8));
            Assert.Equal("50", host.Saved("Coins"));
            Assert.Contains('\u0803', host.Saved("Purchases"));
        }

        [Fact]
        public void RaceCarEngineFollowsUpgradeStep()
        {
            // Runs without a host. A fresh save, an emptied private specification cache and a
            // loaded configuration come first, so specifications cached by earlier tests are not
            // reused.
            InProcess.FreshSave();
            ((IDictionary)typeof(CarSpecificationHelper).GetField("_cacheCarSpecification", BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null)).Clear();
            Configuration.Load();
            var engine = new GameObject("Car").AddComponent<EngineBehavior>();
            var car = GlobalCarCharacteristics.GetCharacteristic(0);

            // Engine values rise linearly with the step out of 5: step 2 gives Min + 0.4 × (Max −
            // Min), and step 5 gives Max. Both are checked to 3 decimals.
            foreach (var step in new[] { 0, 2, 5 })
            {
                CarSpecificationHelper.Set(0, CarSpecificationHelper.CarEngineKey, step);
                engine.Apply(car);
                Assert.Equal(car.MotorTorque.Min + (car.MotorTorque.Max - car.MotorTorque.Min) * step / 5f, engine.MotorTorque, 3);
                Assert.Equal(car.FullSpeed.Min + (car.FullSpeed.Max - car.FullSpeed.Min) * step / 5f, engine.FullSpeed, 3);
            }
            // Step 0 is written back so later tests in the process find car 0's engine at its base
            // step.
            CarSpecificationHelper.Set(0, CarSpecificationHelper.CarEngineKey, 0);
        }
    }
}
