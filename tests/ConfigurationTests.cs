/*
 * Checks the defaults that Configuration.Load writes into an empty save: 1000 fuel, only car 0
 * owned, a base64 progress blob for each of seasons 0 to 2, and a specifications blob plus
 * characteristic for cars 0 through 7. The constructor gives each test a new temporary save, and
 * tests run one at a time because that save path is a process-wide environment variable.
 */
using System;
using System.IO;
using Assets.Scripts;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ConfigurationTests
    {
        public ConfigurationTests()
        {
            InProcess.FreshSave();
        }

        [Fact]
        public void LoadOnEmptySaveSeedsFuelCarProgressAndSpecifications()
        {
            Configuration.Load();

            Assert.Equal(1000f, Configuration.PetrolValue);
            Assert.True(PurchasesHelper.CheckCar(0));
            Assert.False(PurchasesHelper.CheckCar(1));
            // Decoded lengths differ per season (12, 15, 18 bytes); season 0's 12 bytes agree with
            // the 60-cup total the menu tests expect at five cups per race.
            Assert.Equal(12, Convert.FromBase64String(Configuration.GetRacesProgress(0)).Length);
            Assert.Equal(15, Convert.FromBase64String(Configuration.GetRacesProgress(1)).Length);
            Assert.Equal(18, Convert.FromBase64String(Configuration.GetRacesProgress(2)).Length);
            for (int carId = 0; carId <= 7; carId++)
            {
                // Each car's specification blob decodes to exactly CountKeys bytes, whatever the
                // car id.
                Assert.Equal(CarSpecificationHelper.CountKeys, Convert.FromBase64String(Configuration.GetCarSpecifications(carId)).Length);
                Assert.Equal(carId, GlobalCarCharacteristics.GetCharacteristic(carId).CarId);
            }
        }
    }
}
