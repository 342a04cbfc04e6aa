/*
 * Builds a fixed table of race missions, with the outer array indexed by season (0, 1, 2) and each
 * inner array by race, holding 12, 15 and 18 entries. Every entry is a MissionForRace assembled
 * from chained Add calls. Each holds one main mission, qualified through the MainMissions alias,
 * followed by two secondary missions. The static constructor fills the table before Missions is
 * first read, and CreateMissions can be called again to replace it. The three season builders
 * share no state; each returns its own new array.
 */
using Assets.Scripts.Missions;
using Assets.Scripts.Missions.MissionItems.SecondaryMissions;
using MainMissions = Assets.Scripts.Missions.MissionItems.MainMissions;

namespace Assets.Scripts.GlobalSettings
{
    public static class MissionForRaces
    {
        /// <summary>
        /// The runtime runs this before the first use of any member of the class, so readers of
        /// Missions see a filled table. An exception thrown inside any builder reaches callers as a
        /// TypeInitializationException on first use.
        /// </summary>
        static MissionForRaces()
        {
            CreateMissions();
        }
        /// <summary>
        /// Read as Missions[season][race]; the inner row lengths 12, 15 and 18 match the rows of
        /// RaceSettings.RaceCoins and RequiredAmountOpenCupsByRace. The setter is private, but the
        /// arrays themselves stay writable by any caller that reads them.
        /// </summary>
        public static MissionForRace[][] Missions { get; private set; }

        /// <summary>
        /// A repeat call builds new MissionForRace objects for every slot and swaps in a new outer
        /// array. Code that kept a reference to the previous arrays keeps seeing the old objects.
        /// </summary>
        public static void CreateMissions()
        {
           // The builders are listed in season order, so the outer index equals the number in each
           // method name, and the Global* arguments below repeat that same index.
           Missions = new[]
                {
                    CreateMissionsForSeason0(),
                    CreateMissionsForSeason1(),
                    CreateMissionsForSeason2()
                };
        }

        /// <summary>
        /// Season index 1, races 0 to 14; the comment inside counts seasons from one, so its "2"
        /// names this same season.
        /// </summary>
        private static MissionForRace[] CreateMissionsForSeason1()
        {
            // сезон 2

            var mission = new MissionForRace[15];

            // Add returns the instance, which lets the three calls chain into one assignment. The
            // MainMissions alias keeps main mission types apart from unqualified types with the
            // same names, such as LongDistanceTansportation on the last line here.
            mission[0] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new GlobalLongCargoTransportationColorStore(11, 1, Game.StoreColor.Yellow, 1, 0))
                .Add(new LongDistanceTansportation(1));

            // In every Global* mission in this file, the last two arguments equal the season index
            // and the slot index. Here they are 1, 1, and at slot 0 above they are the trailing 1,
            // 0. An entry copied or moved to another slot needs those two arguments changed to
            // match.
            mission[1] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(41f, 45f, 48))
                .Add(new CargoTransportation(4))
                .Add(new GlobalCargoTransportationColorStore(16, Game.StoreColor.Purple, 1, 1));

            mission[2] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new GlobalNumberOfSuccessfulRaces(12, 1, 2))
                .Add(new SpeedTransportation(40));

            mission[3] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new CarWithColor(Cars.DesignColorPart.Color23, CarPart.Wheel))
                .Add(new CargoTransportation(4));

            mission[4] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new CargoTransportationColorStore(2, Game.StoreColor.Red))
                .Add(new GlobalCargoTransportation(30, 1, 4));

            // In every slot of this file, the three main SpeedTransportation values rise strictly,
            // as 48, 50, 52 do here.
            mission[5] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(48f, 50f, 52f))
                .Add(new SpeedTransportation(47))
                .Add(new NeedCar(1));

            mission[6] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new CargoTransportationColorStore(3, Game.StoreColor.Green))
                .Add(new GlobalNumberOfSuccessfulRaces(10, 1, 6));

            mission[7] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(41f, 46f, 49f))
                .Add(new GlobalCargoTransportationColorStore(18, Game.StoreColor.Yellow, 1, 7))
                .Add(new CargoTransportation(5));

            mission[8] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new GlobalLongCargoTransportationColorStore(16, 0, Game.StoreColor.Red, 1, 8))
                .Add(new LongCargoTransportationColorStore(1, 2, Game.StoreColor.Green));

            mission[9] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(41f, 46f, 49f))
                .Add(new GlobalCargoTransportation(18, 1, 9))
                .Add(new CargoTransportationColorStore(2, Game.StoreColor.Yellow));
                
            mission[10] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new SpeedTransportation(44f))
                .Add(new GlobalNumberOfSuccessfulRaces(16, 1, 10));

            mission[11] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new CarWithColor(Cars.DesignColorPart.Color25, CarPart.Any))
                .Add(new GlobalCargoTransportation(24, 1, 11));

            mission[12] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new CargoTransportationColorStore(3, Game.StoreColor.Purple))
                .Add(new SpeedTransportation(38));

            mission[13] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new LongDistanceTansportation(1))
                .Add(new NeedCar(4));

            mission[14] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(42f, 46f, 50))
                .Add(new CargoTransportation(5))
                .Add(new GlobalCargoTransportation(64, 1, 14));

            // All 15 slots are assigned above; a slot left unassigned would stay null in the
            // returned row.
            return mission;
        }

        /// <summary>
        /// Season index 0 with 12 races, and its inner comment also counts from one. It is declared
        /// after the season 1 builder but listed first in CreateMissions, so only that list decides
        /// the outer index.
        /// </summary>
        private static MissionForRace[] CreateMissionsForSeason0()
        {
            // сезон 1

            var mission = new MissionForRace[12];

            mission[0] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(42f, 46f, 49))
                .Add(new CargoTransportation(3))
                .Add(new SpeedTransportation(44));

            mission[1] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new CarWithColor(Cars.DesignColorPart.Color10, CarPart.Any))
                .Add(new CargoTransportationColorStore(2, Game.StoreColor.Purple));

            mission[2] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new LongDistanceTansportation(1))
                .Add(new CarWithColor(Cars.DesignColorPart.Color10, CarPart.Wheel));

            // As the Global* rule requires, season 0 passes 0 as the season argument, here with
            // slot 3.
            mission[3] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new GlobalCargoTransportation(7, 0, 3))
                .Add(new SpeedTransportation(46));

            mission[4] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(42f, 46f, 50))
                .Add(new CarWithGraffiti(1))
                .Add(new CargoTransportationColorStore(3, Game.StoreColor.Green));

            mission[5] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new GlobalCargoTransportation(10, 0, 5))
                .Add(new CarWithColor(Cars.DesignColorPart.Color1, CarPart.Cabin));

            mission[6] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new NeedCar(1))
                .Add(new GlobalNumberOfSuccessfulRaces(6, 0, 6));

            mission[7] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new GlobalLongCargoTransportationColorStore(9, 1, Game.StoreColor.Yellow, 0, 7))
                .Add(new CargoTransportation(4));

            mission[8] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(41f, 46f, 51))
                .Add(new GlobalCargoTransportation(16, 0, 8))
                .Add(new SpeedTransportation(40));

            mission[9] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new SpeedTransportation(44))
                .Add(new GlobalNumberOfSuccessfulRaces(8, 0, 9));

            mission[10] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(47f, 52f, 56))
                .Add(new CargoTransportation(5))
                .Add(new GlobalCargoTransportationColorStore(11, Game.StoreColor.Purple, 0, 10));
                
            mission[11] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new LongDistanceTansportation(1))
                .Add(new CarWithColor(Cars.DesignColorPart.Color8, CarPart.Body));

            // Returns 12 slots, the same count as season 0's rows in RaceSettings.
            return mission;
        }

        /// <summary>
        /// Season index 2 with 18 races, the largest row. It is the only season here using
        /// NeedCarWithGraffiti and NeedCarWithColor.
        /// </summary>
        private static MissionForRace[] CreateMissionsForSeason2()
        {
            // The length fixes this season's race count. Any index assigned below must stay within
            // 0 to 17, or the assignment throws IndexOutOfRangeException.
            var mission = new MissionForRace[18];

            mission[0] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(46f, 49f, 52))
                .Add(new CargoTransportation(5))
                .Add(new GlobalCargoTransportation(32, 2, 0));

            mission[1] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new GlobalLongCargoTransportationColorStore(16, 1, Game.StoreColor.Red, 2, 1))
                .Add(new CargoTransportationColorStore(3, Game.StoreColor.Green));

            mission[2] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(42f, 46f, 50))
                .Add(new CargoTransportation(4))
                .Add(new SpeedTransportation(52));

            mission[3] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new NeedCar(2))
                .Add(new GlobalNumberOfSuccessfulRaces(15, 2, 3));

            mission[4] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(45f, 50f, 55))
                .Add(new GlobalCargoTransportation(35, 2, 4))
                .Add(new CargoTransportationColorStore(2, Game.StoreColor.Yellow));

            mission[5] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new NeedCarWithGraffiti(2, 0))
                .Add(new CarWithColor(Cars.DesignColorPart.Color23, CarPart.Any));

            mission[6] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(50f, 54f, 58))
                .Add(new GlobalNumberOfSuccessfulRaces(16, 2, 6))
                .Add(new NeedCarWithColor(2, Cars.DesignColorPart.Color10, CarPart.Wheel));

            mission[7] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new SpeedTransportation(54))
                .Add(new GlobalCargoTransportationColorStore(28, Game.StoreColor.Green, 2, 7));

            mission[8] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new NeedCarWithGraffiti(4, 0))
                .Add(new GlobalLongCargoTransportationColorStore(24, 0, Game.StoreColor.Yellow, 2, 8));

            mission[9] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new CargoTransportationColorStore(2, Game.StoreColor.Green))
                .Add(new CarWithColor(Cars.DesignColorPart.Color25, CarPart.Cabin));

            mission[10] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(44f, 48f, 52))
                .Add(new GlobalCargoTransportationColorStore(30, Game.StoreColor.Red, 2, 10))
                .Add(new NeedCarWithGraffiti(6, 0));

            mission[11] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new NeedCarWithColor(5, Cars.DesignColorPart.Color7, CarPart.Any))
                .Add(new GlobalCargoTransportationColorStore(30, Game.StoreColor.Green, 2, 11));

            mission[12] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(40f, 44f, 48))
                .Add(new CargoTransportationColorStore(3, Game.StoreColor.Purple))
                .Add(new GlobalCargoTransportation(48, 2, 12));

            mission[13] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new NeedCarWithColor(6, Cars.DesignColorPart.Color10, CarPart.Cabin))
                .Add(new CargoTransportation(6));

            mission[14] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new LongCargoTransportationColorStore(1, 3, Game.StoreColor.Blue))
                .Add(new GlobalNumberOfSuccessfulRaces(64, 2, 14));

            mission[15] = new MissionForRace()
                .Add(new MainMissions.CargoTransportation())
                .Add(new SpeedTransportation(45))
                .Add(new GlobalCargoTransportationColorStore(64, Game.StoreColor.Red, 2, 15));

            mission[16] = new MissionForRace()
                .Add(new MainMissions.SpeedTransportation(41f, 45f, 49))
                .Add(new GlobalNumberOfSuccessfulRaces(128, 2, 16))
                .Add(new NeedCar(7));

            mission[17] = new MissionForRace()
                .Add(new MainMissions.LongDistanceTansportation())
                .Add(new GlobalCargoTransportation(128, 2, 17))
                .Add(new LongDistanceTansportation(1));

            // Returns 18 slots, matching the 18-entry season 2 rows in RaceSettings.
            return mission;
        }
    }
}
