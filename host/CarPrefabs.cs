// Race cars: Data/Cars/Car_N/Car_GameModel for cars 0-7, instantiated by GameController as Car(Clone).
// Car(Clone) (tag Car): GameDesignCar, CarMovement2D and the five setting behaviours.
//   Body (rigidbody, collider 2.4 x 0.8 at local 0, 0.75) with Cabin and Graffiti; WheelBack, WheelFront (local -+0.8, 0).
// move Car(Clone) X Y places the whole car: its body is then at (X, Y + 0.75) and the wheels on the ground at Y = 0.
using Assets.Scripts.Cars;
using Assets.Scripts.Cars.CarSettings;
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class CarPrefabs
    {
        public static void Register()
        {
            // Ids 0 to 7 give the eight prefab paths Car_0 to Car_7, and each id also sets the
            // car's body mass.
            for (short id = 0; id < 8; id++)
                Resources.Register("Data/Cars/Car_" + id + "/Car_GameModel", Car(id));
        }

        private static GameObject Car(short id)
        {
            var car = Make("Car", (Transform)null, typeof(GameDesignCar), typeof(CarMovement2D), typeof(EngineBehavior),
                typeof(TransmissionBehavior), typeof(WheelsBehavior), typeof(SuspensionBehavior), typeof(FuelConsumptionBehavior));
            car.tag = "Car";
            var body = Make("Body", car, typeof(Rigidbody2D), typeof(SpriteRenderer)).At(0f, 0.75f);
            GameScenes.Box(body, 2.4f, 0.8f, false);
            // Heavier with each id: car 0 weighs 2, car 4 weighs 4 and car 7 weighs 5.5, against
            // 0.5 for each wheel.
            body.GetComponent<Rigidbody2D>().mass = 2f + id * 0.5f;
            var cabin = Make("Cabin", body, typeof(SpriteRenderer)).At(0.7f, 0.6f);
            var graffiti = Make("Graffiti", body, typeof(SpriteRenderer));

            var wheels = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                // Index 0 is always the back wheel at -0.8 and index 1 the front wheel at +0.8.
                // The design, collider and rigidbody arrays below all keep this order.
                wheels[i] = Make(i == 0 ? "WheelBack" : "WheelFront", car, typeof(Rigidbody2D), typeof(SpriteRenderer)).At(i == 0 ? -0.8f : 0.8f, 0f);
                GameScenes.Box(wheels[i], 0.6f, 0.6f, false);
                wheels[i].GetComponent<Rigidbody2D>().mass = 0.5f;
                // The body gets one WheelJoint2D per wheel, each connected to that wheel's
                // rigidbody.
                body.AddComponent<WheelJoint2D>().connectedBody = wheels[i].GetComponent<Rigidbody2D>();
            }

            var design = car.GetComponent<GameDesignCar>();
            design.CarId = id;
            design.Body = body.GetComponent<SpriteRenderer>();
            design.Cabin = cabin.GetComponent<SpriteRenderer>();
            design.Graffiti = graffiti.GetComponent<SpriteRenderer>();
            design.Wheels = new[] { wheels[0].GetComponent<SpriteRenderer>(), wheels[1].GetComponent<SpriteRenderer>() };

            var movement = car.GetComponent<CarMovement2D>();
            movement.CarId = id;
            // The width matches the body's 2.4 collider.
            movement.Size = new Vector2(2.4f, 1.4f);
            movement.Wheels = car.GetComponent<WheelsBehavior>();
            movement.Suspension = car.GetComponent<SuspensionBehavior>();
            movement.Transmission = car.GetComponent<TransmissionBehavior>();
            movement.Engine = car.GetComponent<EngineBehavior>();
            movement.FuelConsumption = car.GetComponent<FuelConsumptionBehavior>();
            movement.Wheels.ColliderWheels = new Collider2D[] { wheels[0].GetComponent<BoxCollider2D>(), wheels[1].GetComponent<BoxCollider2D>() };
            movement.Transmission.RigidbodyWheels = new[] { wheels[0].GetComponent<Rigidbody2D>(), wheels[1].GetComponent<Rigidbody2D>() };
            movement.Suspension.Body = body;
            return car;
        }
    }
}
