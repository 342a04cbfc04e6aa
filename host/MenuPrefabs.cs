// Menu-side prefabs, registered with Resources under the paths the scripts load:
//   Data/Cars/Car_N/Car_DesignModel (N = 0..7), Data/DesignParts/DesignColorPartItem, Data/DesignParts/DesignGraffitiPartItem.
// Tap paths (the copies the scripts make are named "<prefab>(Clone)"):
//   Canvas/CarsMenu/ChangeCar/SelectCar/Car_DesignModel(Clone)/Body | Cabin | Wheel0   choose the part to paint
//   Canvas/CarsMenu/CarDesign/PaletteParts/DesignColorPartItem(Clone)                   a colour (the first of that name)
//   Canvas/CarsMenu/CarGraffiti/PaletteParts/DesignGraffitiPartItem(Clone)              a graffiti
//   Canvas/CarsMenu/CarGraffiti/ColorsPanel/Viewport/PaletteColors/DesignColorPartItem(Clone)
using System.Linq;
using Assets.Scripts.Cars;
using Assets.Scripts.Menu.CarMenu;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using static Host.MenuScenes;

namespace Host
{
    public static class MenuPrefabs
    {
        /// <summary>Car 0 is owned from the start and its price sets its upgrade prices; the others rise.</summary>
        private static readonly int[] Prices = { 1000, 2000, 4000, 6000, 8000, 10000, 12000, 15000 };

        /// <summary>The colours with names (the missions ask for them).</summary>
        private static readonly int[] NamedColors = { 1, 7, 8, 10, 23, 25 };

        /// <summary>Body, cabin and wheel colours Configuration seeds for cars 0..7 (and car 0's bought 21).</summary>
        private static readonly int[][] StartColors =
        {
            new[] { 8, 0, 8, 21 }, new[] { 11, 11, 11 }, new[] { 7, 8, 7 }, new[] { 23, 0, 7 },
            new[] { 9, 7, 4 }, new[] { 10, 4, 4 }, new[] { 10, 7, 7 }, new[] { 7, 5, 19 },
        };

        public static void Register()
        {
            for (int id = 0; id < Prices.Length; id++)
                Resources.Register("Data/Cars/Car_" + id + "/Car_DesignModel", DesignCar(id));
            Resources.Register("Data/DesignParts/DesignColorPartItem", PartItem<DesignColorPartItem>("DesignColorPartItem"));
            Resources.Register("Data/DesignParts/DesignGraffitiPartItem", PartItem<DesignGraffitiPartItem>("DesignGraffitiPartItem"));
        }

        private static GameObject DesignCar(int id)
        {
            var go = UI("Car_DesignModel", null);
            var car = go.AddComponent<EditorDesignCar>();
            car.CarId = (short)id;
            car.Price = Prices[id];
            car.BodySupportedColors = Colors(id, 0);
            car.CabinSupportedColors = Colors(id, 1);
            car.WheelSupportedColors = Colors(id, 2);
            // None first (no graffiti: the colour palette hides), then a few of the cached graffiti.
            car.GraffitiSupported = new[] { 0, 1, 2, 3, 4, 5, 6, 7 + id }.Select(k => (DesignGraffitiPart)k).ToArray();
            car.Body = PartImage("Body", go, car, "OnSelectedBody");
            car.Cabin = PartImage("Cabin", go, car, "OnSelectedCabin");
            car.Wheels = new[] { PartImage("Wheel0", go, car, "OnSelectedWheel"), PartImage("Wheel1", go, car, "OnSelectedWheel") };
            car.Graffiti = Img("Graffiti", go);
            UI("Name", go, typeof(LocalizedText)).GetComponent<LocalizedText>().localizedKey = "CarName.Car" + id;
            return go;
        }

        private static DesignColorPart[] Colors(int car, int part)
        {
            var own = car == 0 && part == 2 ? new[] { StartColors[0][2], StartColors[0][3] } : new[] { StartColors[car][part] };
            return NamedColors.Concat(own).Where(k => k > 0).Distinct().OrderBy(k => k).Select(k => (DesignColorPart)k).ToArray();
        }

        /// <summary>A part of the car: an image that, tapped, selects that part for painting.</summary>
        private static Image PartImage(string name, GameObject parent, EditorDesignCar car, string method)
        {
            var go = UI(name, parent, typeof(Image), typeof(Button));
            Build.Bind(go.GetComponent<Button>().onClick, car, method);
            return go.GetComponent<Image>();
        }

        private static GameObject PartItem<T>(string name) where T : BaseDesignPartItem
        {
            var go = UI(name, null, typeof(Button));
            var item = go.AddComponent<T>();
            item.Panel = Img("Panel", go);
            item.ActiveTemplate = UI("Selected", go);
            item.PriceIndicator = UI("PriceIndicator", go);
            item.ActiveScale = new Vector3(1.2f, 1.2f, 1f);
            Build.Bind(go.GetComponent<Button>().onClick, item, "OnClick");
            return go;
        }
    }
}
