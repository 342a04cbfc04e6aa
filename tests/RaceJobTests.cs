using System.Globalization;
using Assets.Scripts;
using Assets.Scripts.Cars;
using Assets.Scripts.Game;
using Assets.Scripts.GlobalSettings;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Tests
{
    public class RaceJobTests
    {
        private const string Store = "move Race(Clone)/Stores/Store_";
        private const string End = "Canvas/PanelEndGame";

        /// <summary>A fresh save with the car trainings done, so race info's Next starts the race.</summary>
        internal static HostRun Fresh()
        {
            var host = new HostRun();
            foreach (var part in new[] { "Settings", "Color", "Graffiti" })
                host.With("i", "IsCarUpdate" + part + "TrainingSuccess", 1);
            return host.With("i", "IsCarChangeColorTrainingSuccess", 1);
        }

        /// <summary>From the start menu (or the races list) into race R of season 1, then the commands.</summary>
        private static string[] Race(int race, bool fromStart, params IEnumerable<string>[] then)
        {
            var open = new[] { "tap Canvas/RacesMenu/Seasons/Season0/Race" + race, "wait 1", "tap Canvas/RaceInfoMenu/ButtonNext", "wait 8" };
            return (fromStart ? new[] { "wait 3", "tap Canvas/StartMenu/GameButton", "wait 2" } : new string[0]).Concat(open)
                .Concat(then.SelectMany(c => c)).ToArray();
        }

        private static byte SavedByte(HostRun host, string key, int index) => Convert.FromBase64String(host.Saved(key))[index];

        private static string Progress(params byte[] first) => Convert.ToBase64String(first.Concat(new byte[12 - first.Length]).ToArray());

        private static float Spin(string shown, string wheel)
        {
            var line = shown.Split('\n').Single(l => l.Contains(wheel + " "));
            return line.Contains("angularVelocity=") ? float.Parse(line.Split("angularVelocity=")[1], CultureInfo.InvariantCulture) : 0f;
        }

        [Fact]
        public void DrivePedalsSpinWheelsAndCamerasFollowWithinBounds()
        {
            var output = Fresh().With("i", "IsPipeLoadingTrainingSuccess", 1).Run(Race(0, true, new[] { "hold RightArrow 1",
                "show Car(Clone)", "wait 1", "hold Pedals/PedalGas 1", "show Car(Clone)/WheelBack", "wait 1", "hold LeftArrow 1",
                "show Car(Clone)/WheelFront", "wait 1", "hold Pedals/PedalBrake 1", "show Car(Clone)/WheelFront[0]",
                "move Car(Clone) 40 5", "wait 1", "show Race(Clone)/Cameras", "move Car(Clone) -10 -3", "wait 1", "show Race(Clone)/Cameras/Foreground",
                "move Car(Clone) 5 0 4 0", "hold Pedals/PedalBrake 0.5", "show Car(Clone)/WheelBack[0]", "show Race(Clone)/Cameras/Foreground[0]" }));
            string At(string command) => HostRun.After(output, command);
            float X(string shown) => float.Parse(shown.Split("=(")[1].Split(',')[0], CultureInfo.InvariantCulture);

            Assert.True(Spin(At("show Car(Clone)"), "WheelBack") < -0.5f && Spin(At("show Car(Clone)"), "WheelFront") < -0.5f);
            Assert.True(Spin(At("show Car(Clone)/WheelFront"), "WheelFront") > 0.5f);
            // The mouse held over a pedal works as its key.
            Assert.Equal(Spin(At("show Car(Clone)"), "WheelBack"), Spin(At("show Car(Clone)/WheelBack"), "WheelBack"));
            Assert.Equal(Spin(At("show Car(Clone)/WheelFront"), "WheelFront"), Spin(At("show Car(Clone)/WheelFront[0]"), "WheelFront"));
            // Driving right, the brake locks the wheels and the camera leads ahead of the car.
            Assert.Contains("velocity=(4.00, 0.00) constraints=FreezeRotation", At("show Car(Clone)/WheelBack[0]"));
            Assert.True(X(At("show Race(Clone)/Cameras/Foreground[0]")) > X(At("show Car(Clone)/WheelBack[0]")) + 0.8f + 1f);
            // Within CameraXMax 32 and CameraYMin..Max 0..3, each layer by its SmoothCamera factor.
            Assert.Contains("Background camera=(16.00, 1.50, -10.00)\n  Foreground camera=(32.00, 3.00, -10.00)", At("show Race(Clone)/Cameras"));
            Assert.Contains("camera=(0.00, 0.00, -10.00)", At("show Race(Clone)/Cameras/Foreground"));
        }

        [Fact]
        public void PedalTorqueBrakingAndCoastingRules()
        {
            InProcess.FreshSave();
            Configuration.Load();
            Time.timeScale = 1f;
            Player.Build(Host.CarPrefabs.Register);
            var car = (GameObject)Object.Instantiate(Resources.Load("Data/Cars/Car_0/Car_GameModel"));
            var pedal = new GameObject("Pedal").AddComponent<PedalLogic>();
            pedal.Sprite = new GameObject("Sprite");
            pedal.KeyCode = KeyCode.RightArrow;
            var movement = car.GetComponent<CarMovement2D>();
            var wheels = movement.Transmission.RigidbodyWheels;
            void Frames(int n) { for (int i = 0; i < n; i++) Player.Frame(); }
            try
            {
                // Pedal: 140 degrees a second up to 55. Full gas: at frame 31 the acceleration is -31 * 0.5 / 60 and eases the torque.
                Input.SetKey(KeyCode.RightArrow, true);
                Frames(12);
                Assert.Equal(12 * 140f / 60f / 55f, pedal.Power, 3);
                movement.PowerGas = 1f;
                Frames(30);
                var before = wheels.Select(w => w.angularVelocity).ToArray();
                Frames(1);
                for (int i = 0; i < wheels.Length; i++)
                {
                    var motor = -Mathf.SmoothStep(0, movement.Engine.MotorTorque * movement.Transmission.DistributionTorque[i] / 60f, 31 * 0.5f / 60f);
                    Assert.Equal(motor / wheels[i].mass / 60f, wheels[i].angularVelocity - before[i], 4);
                }

                // Gas while rolling back locks the wheels; letting go frees them and the spin decays by 1.25 a frame.
                movement.Body.GetComponent<Rigidbody2D>().velocity = new Vector2(-2f, 0f);
                Frames(1);
                Assert.All(wheels, w => Assert.Equal((RigidbodyConstraints2D.FreezeRotation, 0f), (w.constraints, w.angularVelocity)));
                movement.PowerGas = 0f;
                Frames(1);
                wheels[0].angularVelocity = 10f;
                Frames(1);
                Assert.Equal((RigidbodyConstraints2D.None, 8f), (wheels[0].constraints, wheels[0].angularVelocity));
            }
            finally
            {
                Input.SetKey(KeyCode.RightArrow, false);
                Object.Destroy(car);
                Object.Destroy(pedal.gameObject);
                Player.Frame();
            }
        }

        [Fact]
        public void LoadingReleasesStoresPipePushesDeadlyKillsAndLeavingEarlyKeepsRestBlocked()
        {
            // Race 1: pipe loading at x = -4, stores priced 1, 2, 3; zone 0 is a pipe, zone 1 a garage. Store 1 dies at 15 -2.
            var full = Fresh().Run(Race(0, true, new[] { "move Car(Clone) -4 0", "wait 4", "move Car(Clone) 0 0", Store + "0 11.5 2",
                Store + "1 15 -2", "wait 2", "show Race(Clone)/Stores", Store + "1 20 2", "wait 1", "show Canvas", Store + "2 20 2", "wait 3",
                "show " + End + "/CoinsText" }));

            Assert.Contains("Store_0 renderer=none position=(10.69, 2.00, 0.00) velocity=(0.00, 0.00)", HostRun.After(full, "show Race(Clone)/Stores"));
            Assert.DoesNotContain("PanelEndGame", HostRun.After(full, "show Canvas"));
            Assert.Contains("Delivered 2,", HostRun.After(full, "show " + End + "/CoinsText"));

            // In and out within the first 0.5 s releases nothing. Out after 1.1 s: only store 0 was released; the blocked
            // ones on a point neither count nor keep the race going.
            var early = Fresh().Run(Race(0, true, new[] { "move Car(Clone) -4 0", "wait 0.3", "move Car(Clone) 0 0", "wait 1.5",
                "show Race(Clone)/Stores/Store_0", "move Car(Clone) -4 0", "wait 1.1", "move Car(Clone) 0 0", "wait 1",
                Store + "1 10 2", Store + "2 20 2", "wait 1", "show Canvas", Store + "0 30 2", "wait 3", "show " + End + "/CoinsText" }));

            Assert.Contains("constraints=FreezeAll", HostRun.After(early, "show Race(Clone)/Stores/Store_0"));
            Assert.DoesNotContain("PanelEndGame", HostRun.After(early, "show Canvas"));
            Assert.Contains("Delivered 1,", HostRun.After(early, "show " + End + "/CoinsText"));
        }

        [Fact]
        public void ResultPaysAndSavesStarsAndCountersNeverLowerAndFailSavesNothing()
        {
            var host = Fresh();
            host.Run("wait 3");
            // Races 0 and 1 with all stars: 10 cups open race 3 (elevator, 3 stores, a global mission of 7 deliveries).
            host.With("s", "RacesProgress_0", Progress(28, 28));
            var won = host.Run(Race(3, true, new[] { "move Car(Clone) 4 0", "wait 4", Store + "0 30 2", Store + "1 30 2", Store + "2 30 2",
                "wait 3", "show " + End, "tap " + End + "/NextButton", "wait 8", "show Canvas/Toolbar" }));

            var panel = HostRun.After(won, "show " + End);
            Assert.Equal("active active active inactive active", string.Join(" ", panel.Split("sprite=cup_").Skip(1).Select(s => s.Split('\n')[0])));
            // 230 coins x all delivered to the last zone x (1 + missions 1 + 3/7 + 1), no day bonus.
            Assert.Contains("CoinsText text=\"Delivered 3, time 06.9 s, coins 788\"\n  NextButton", panel);
            Assert.Contains("Coins text=\"788\"\n  OpenCups text=\"14\"", HostRun.After(won, "show Canvas/Toolbar"));
            Assert.Equal((20, 3), (SavedByte(host, "RacesProgress_0", 3), SavedByte(host, "RacesTaskValue_0", 3)));

            // One store to zone 0 earns fewer stars: the saved ones stay. Then every store killed: fail, nothing saved.
            var kill = new[] { Store + "1 15 -2", Store + "2 15 -2", "wait 5" };
            var again = host.Run(Race(3, true, new[] { "move Car(Clone) 4 0", "wait 4", Store + "0 10 2" }, kill,
                new[] { "show " + End + "/CoinsText", "tap " + End + "/NextButton", "wait 8" }, Race(3, false,
                    new[] { "move Car(Clone) 4 0", "wait 4", Store + "0 15 -2" }, kill, new[] { "show " + End, "key Escape", "wait 8",
                        "show Canvas/RacesMenu/Pagination" })));

            var coins = int.Parse(HostRun.After(again, "show " + End + "/CoinsText").Split("coins ")[1].Split('"')[0]);
            Assert.Equal((788 + coins).ToString(), host.Saved("Coins"));
            Assert.Equal((20, 4), (SavedByte(host, "RacesProgress_0", 3), SavedByte(host, "RacesTaskValue_0", 3)));
            Assert.Contains("CoinsText text=\"Cargo not delivered\"\n  MenuButton", HostRun.After(again, "show " + End));
            Assert.Contains("Page0 toggle=on", HostRun.After(again, "show Canvas/RacesMenu/Pagination"));
        }

        [Fact]
        public void PauseResumeRestartTakesFuelLeaveAndDryRestartGoesToMenu()
        {
            var host = Fresh();
            var output = host.Run(Race(0, true, new[] { "move Car(Clone) -4 0", "wait 4", Store + "0 11.5 2", "tap Canvas/ButtonPause",
                "wait 2", "show Race(Clone)/Stores/Store_0", "tap Canvas/PausePanel/ResumeButton", "wait 1", "key Escape", "show Canvas/PausePanel/Title", "key Escape", "wait 2", "show Race(Clone)/Stores", "pause",
                "show Canvas/PausePanel/ResumeButton", "resume", "tap Canvas/PausePanel/RestartButton", "wait 8", "show Race(Clone)/Stores[0]",
                "key Escape", "tap Canvas/PausePanel/MenuButton", "wait 8", "show Canvas/RacesMenu/Pagination" }));
            string At(string command) => HostRun.After(output, command);

            // Stopped, the pipe does not push the store; resumed, it does.
            Assert.Contains("position=(11.50, 2.00, 0.00)", At("show Race(Clone)/Stores/Store_0"));
            Assert.Contains("Title text=\"Pause\"", At("show Canvas/PausePanel/Title"));
            Assert.Contains("Store_0 renderer=none position=(10.69, 2.00, 0.00)", At("show Race(Clone)/Stores"));
            Assert.Contains("ResumeButton", At("show Canvas/PausePanel/ResumeButton"));
            Assert.Contains("Store_0 renderer=none position=(-4.90, 2.60, 0.00)", At("show Race(Clone)/Stores[0]"));
            Assert.Contains("Page0 toggle=on", At("show Canvas/RacesMenu/Pagination"));
            // Car 0 uses 38 a race: the start and the restart. Back in the menu, the saved stamp's 32 s steps may credit
            // 32 s of refill (about 1 unit) when the clock crosses a step meanwhile.
            Assert.InRange(float.Parse(host.Saved("PetrolValue"), CultureInfo.InvariantCulture), 924f, 925.07f);

            host.With("f", "PetrolValue", 60).With("f", "OldDateSetPetrolValue", (DateTime.Now - Constans.StartDate).TotalSeconds);
            var dry = host.Run(Race(0, true, new[] { "key Escape", "tap Canvas/PausePanel/RestartButton", "wait 8", "show Canvas/Toolbar/CanisterButton" }));
            // The saved stamp and the clock keep 32 s steps, so the offline refill may be about 1 unit either way.
            var fuel = float.Parse(host.Saved("PetrolValue"), System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(fuel, 20.9f, 23.1f);
            Assert.Contains("Level size=(0.00, " + (fuel / 10).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")",
                HostRun.After(dry, "show Canvas/Toolbar/CanisterButton"));
        }

        [Fact]
        public void TrainingHintsShowUntilARaceWithADelivery()
        {
            var host = Fresh();
            var pipe = host.Run(Race(0, true, new[] { "show Canvas/Arrows", "hold RightArrow 1", "show Car(Clone)/WheelBack",
                "move Car(Clone) -4 0", "wait 1", "hold RightArrow 0.5", "show Car(Clone)/WheelFront", "wait 3", "show Canvas/Arrows/ForwardArrow",
                "move Car(Clone) 0 0", "wait 2", "show Canvas", "show Race(Clone)/PipeUnloadingTraining", Store + "0 10 2", Store + "1 10 2",
                Store + "2 10 2", "wait 3", "tap " + End + "/NextButton", "wait 8" }, Race(0, false, new[] { "show Race(Clone)", "show Canvas/Arrows[0]" })));
            string At(string command) => HostRun.After(pipe, command);

            // The back arrow and a disabled gas pedal until loading; its end shows the forward arrow until the car drives on.
            Assert.Contains("BackArrow", At("show Canvas/Arrows"));
            Assert.Equal(0f, Spin(At("show Car(Clone)/WheelBack"), "WheelBack"));
            Assert.True(Spin(At("show Car(Clone)/WheelFront"), "WheelFront") < 0f);
            Assert.Contains("ForwardArrow", At("show Canvas/Arrows/ForwardArrow"));
            Assert.DoesNotContain("Arrow ", At("show Canvas"));
            Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.986)", At("show Race(Clone)/PipeUnloadingTraining"));
            Assert.DoesNotContain("Training", At("show Race(Clone)"));
            Assert.DoesNotContain("Arrow ", At("show Canvas/Arrows[0]"));
            Assert.Equal(("1", "1"), (host.Saved("IsPipeLoadingTrainingSuccess"), host.Saved("IsPipeUnloadingTrainingSuccess")));

            // Race 1: elevator loading and intermediate unloading hints; a race with no delivery passes no lesson.
            host.With("s", "RacesProgress_0", Progress(28));
            var elevator = host.Run(Race(1, true, new[] { "show Race(Clone)/ElevatorTraining", "move Car(Clone) 4 0", "wait 6", "move Car(Clone) 10 0", "wait 1", "show Race(Clone)/PipeIntermediaryTraining", Store + "0 11.5 2",
                "wait 1", "show Canvas/Arrows/BackArrow", "move Car(Clone) 15 0", "wait 2", "show Race(Clone)" }, Enumerable.Range(0, 4).Select(i => Store + i + " 15 -2"), new[] { "wait 3" }));

            Assert.Contains("Hand", HostRun.After(elevator, "show Race(Clone)/ElevatorTraining"));
            Assert.Contains("renderer=none color=", HostRun.After(elevator, "show Race(Clone)/PipeIntermediaryTraining"));
            Assert.Contains("BackArrow", HostRun.After(elevator, "show Canvas/Arrows/BackArrow"));
            // Driving on after the first unloading hides the hint.
            Assert.DoesNotContain("Training", HostRun.After(elevator, "show Race(Clone)"));
            Assert.Equal((null, null), (host.Saved("IsElevatorLoadingTrainingSuccess"), host.Saved("IsIntermediateUnloadingTrainingSuccess")));
        }

        [Fact]
        public void RaceCarWearsTheSavedDesign()
        {
            var host = Fresh();
            host.Run("wait 3");
            // Car 0 painted body 23 and wheels 21 (cabin 0 as seeded), with graffiti 1 in colour 3.
            host.With("s", "Car_0", Convert.ToBase64String(new byte[] { 0, 0, 0, 0, 0, 23, 0, 21, 1, 3 }));
            var output = host.Run(Race(0, true, new[] { "show Car(Clone)" }));
            var car = HostRun.After(output, "show Car(Clone)");
            Assert.Contains("Body renderer=Body_23 ", car);
            Assert.Contains("Cabin renderer=Cabin_0\n    Graffiti renderer=Graffiti_1 color=" + DesignColorPart.Color3.GetColor() + "\n", car);
            Assert.Contains("WheelBack renderer=Wheel_21 ", car);
            Assert.Contains("WheelFront renderer=Wheel_21 ", car);
        }
    }
}
