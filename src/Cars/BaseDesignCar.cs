/*
 * Loads a car's five saved design keys through CarSpecificationHelper, turns them into sprites and
 * can write them back. Init reads the body, cabin, wheel, graffiti and graffiti-colour keys for
 * CarId, then calls CreateCar, which passes each key to the matching abstract setter that
 * subclasses implement. SaveDesign stores the current properties under the same keys. CarId must
 * be set before Init, because it selects both the stored values and the resource folder.
 */
using Assets.Scripts.Helper;
using UnityEngine;

namespace Assets.Scripts.Cars
{
    /// <summary>
    /// Базовый класс управления визуальной частью машиной
    /// </summary>
    public abstract class BaseDesignCar : MonoBehaviour
    {
        /// <summary>
        /// Идентификатор дизайна машины
        /// </summary>
        public short CarId;

        public int BodyKey { get; set; }

        public int CabinKey { get; set; }

        public int WheelKey { get; set; }

        public int GraffitiKey { get; set; }

        public int GraffitiColorKey { get; set; }

        public virtual void Init()
        {
            // Until Init runs, every key property holds 0, not a stored value.
            BodyKey = CarSpecificationHelper.Get(CarId, CarSpecificationHelper.DesignBodyKey);
            CabinKey = CarSpecificationHelper.Get(CarId, CarSpecificationHelper.DesignCabinKey);
            WheelKey = CarSpecificationHelper.Get(CarId, CarSpecificationHelper.DesignWheelKey);
            GraffitiKey = CarSpecificationHelper.Get(CarId, CarSpecificationHelper.DesignGraffitiKey);
            GraffitiColorKey = CarSpecificationHelper.Get(CarId, CarSpecificationHelper.DesignGraffitiColorKey);

            CreateCar();
        }

        /// <summary>
        /// Writes back whatever the properties hold now, under the same keys Init reads, so a later
        /// Init on the same CarId restores this design.
        /// </summary>
        public virtual void SaveDesign()
        {
            CarSpecificationHelper.Set(CarId, CarSpecificationHelper.DesignBodyKey, BodyKey);
            CarSpecificationHelper.Set(CarId, CarSpecificationHelper.DesignCabinKey, CabinKey);
            CarSpecificationHelper.Set(CarId, CarSpecificationHelper.DesignWheelKey, WheelKey);
            CarSpecificationHelper.Set(CarId, CarSpecificationHelper.DesignGraffitiKey, GraffitiKey);
            CarSpecificationHelper.Set(CarId, CarSpecificationHelper.DesignGraffitiColorKey, GraffitiColorKey);
        }

        protected virtual void CreateCar()
        {
            SetBody(BodyKey);
            SetCabin(CabinKey);
            SetWheel(WheelKey);
            SetGraffiti(GraffitiKey);
            SetGraffitiColor(GraffitiColorKey);
        }

        /// <summary>
        /// A negative key returns null without loading anything. Otherwise the path is built from
        /// CarId, the part type and the key: CarId 3, type "Body" and key 2 give
        /// "Cars/Car_3/Body_2". Resources.Load returns null when no sprite exists at that path.
        /// </summary>
        protected Sprite GetSprite(int key, string type)
        {
            return key >= 0
                           ? Resources.Load<Sprite>("Cars/" + "Car_" + CarId + "/" + type + "_" + key)
                           : null;
        }

        public abstract void SetBody(int key);

        public abstract void SetCabin(int key);

        public abstract void SetWheel(int key);

        public abstract void SetGraffiti(int key);

        public abstract void SetGraffitiColor(int key);
    }
}
