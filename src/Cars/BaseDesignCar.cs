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

        /// <summary>
        /// Sprite index for the body, stored under specification group 5; a negative value means no
        /// sprite.
        /// </summary>
        public int BodyKey { get; set; }

        public int CabinKey { get; set; }

        public int WheelKey { get; set; }

        public int GraffitiKey { get; set; }

        public int GraffitiColorKey { get; set; }

        public virtual void Init()
        {
            // Groups 5 to 9 hold the look of the car; groups 0 to 4 hold upgrade levels read by
            // the car setting behaviours.
            BodyKey = CarSpecificationHelper.Get(CarId, 5);
            CabinKey = CarSpecificationHelper.Get(CarId, 6);
            WheelKey = CarSpecificationHelper.Get(CarId, 7);
            GraffitiKey = CarSpecificationHelper.Get(CarId, 8);
            GraffitiColorKey = CarSpecificationHelper.Get(CarId, 9);

            // Keys must be loaded before CreateCar, which applies them to the renderers.
            CreateCar();
        }

        /// <summary>
        /// Writes the current keys back under the same group numbers Init reads, so a later Init
        /// restores this look.
        /// </summary>
        public virtual void SaveDesign()
        {
            CarSpecificationHelper.Set(CarId, 5, BodyKey);
            CarSpecificationHelper.Set(CarId, 6, CabinKey);
            CarSpecificationHelper.Set(CarId, 7, WheelKey);
            CarSpecificationHelper.Set(CarId, 8, GraffitiKey);
            CarSpecificationHelper.Set(CarId, 9, GraffitiColorKey);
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
        /// A negative key returns null without touching Resources. For example, CarId 3, type
        /// "Body", key 2 loads "Cars/Car_3/Body_2". A missing asset also gives null.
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
