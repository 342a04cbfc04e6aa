// Races: Data/Races/Season_S/Race_R (12, 15 and 18 races), instantiated by GameController as Race(Clone) (tag Race).
// Even races load from a pipe behind the start, odd ones from an elevator ahead; the car starts at x = 0.
// Race(Clone): BaseRaceController, RaceInfo · Cameras/Background, Cameras/Foreground (layer cameras) · Ground ·
//   LoadingZone (trigger 3 x 2 at x = -4 pipe / 4 elevator, y = 1) · Stores/Store_0..Store_n (3-5 stores, 0.5 x 0.5,
//   at x = zone - 0.9 + 0.6 i, y = 2.6) · UnloadingZone_0..2 (triggers 4 x 3 at x = 10, 20, 30, y = 2; pipe or garage)
//   each with UnloadingPoint (trigger 1 x 1 at the zone's centre) · DeadlyObjects/Deadly_0.. (solid 2 x 1 at y = -2,
//   x = 15, 25, and 7 from season 1 on) · the training hints (tag Training): PipeLoadingTraining or ElevatorTraining,
//   PipeUnloadingTraining (even races) or PipeIntermediaryTraining (odd races).
// move targets: load: move Car(Clone) -4 0 (pipe) / 4 0 (elevator), wait ~4 s; drive: move Car(Clone) 10 0;
//   deliver: move Race(Clone)/Stores/Store_0 10 2 (zone 0 point; 20 2, 30 2 for zones 1, 2); pipe push: a store
//   inside a pipe zone off its point (e.g. 11.5 2) is pushed onto it; kill: move Race(Clone)/Stores/Store_0 15 -2,
//   then after 1.5 s move it below y = -7 to drop it.
using System.Linq;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Trainings;
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class RacePrefabs
    {
        private static readonly int[] RaceCounts = { 12, 15, 18 };

        public static void Register()
        {
            for (int season = 0; season < RaceCounts.Length; season++)
                for (int race = 0; race < RaceCounts[season]; race++)
                    Resources.Register("Data/Races/Season_" + season + "/Race_" + race, Race(season, race));
        }

        private static GameObject Race(int season, int race)
        {
            var root = Make("Race", (Transform)null, typeof(RaceInfo), typeof(BaseRaceController));
            root.tag = "Race";
            var controller = root.GetComponent<BaseRaceController>();
            controller.CameraXMax = 32f;
            controller.CameraYMin = 0f;
            controller.CameraYMax = 3f;

            var cameras = Make("Cameras", root);
            controller.LayerRaceControllers = new[] { Layer("Background", cameras, 0.5f), Layer("Foreground", cameras, 1f) };
            var gameCamera = controller.LayerRaceControllers[1].Camera;
            GameScenes.Box(Make("Ground", root).At(25f, -0.5f), 80f, 0.6f, false);

            // Pipe loading: the car backs into the pipe behind it; elevator loading: it drives forward into it.
            var pipe = race % 2 == 0;
            var zoneX = pipe ? -4f : 4f;
            var loading = Make("LoadingZone", root, typeof(LoadingZone)).At(zoneX, 1f);
            GameScenes.Box(loading, 3f, 2f, true);
            Make(pipe ? "Pipe" : "Elevator", loading, typeof(SpriteRenderer));
            loading.GetComponent<LoadingZone>().BaseMapController = controller;
            controller.LoadingZone = loading.GetComponent<LoadingZone>();

            var storesGo = Make("Stores", root, typeof(StoresController));
            var stores = storesGo.GetComponent<StoresController>();
            controller.StoresController = stores;
            stores.Stores = Enumerable.Range(0, 3 + race % 3).Select(i =>
            {
                var go = Make("Store_" + i, storesGo, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Store)).At(zoneX - 0.9f + 0.6f * i, 2.6f);
                GameScenes.Box(go, 0.5f, 0.5f, true);
                go.GetComponent<Rigidbody2D>().mass = 1f + i % 3;
                var store = go.GetComponent<Store>();
                store.Color = (StoreColor)(1 + (race + season + i) % 5);
                store.StoresController = stores;
                return store;
            }).ToArray();

            var unload = new UnloadType[3];
            controller.UnloadingZones = Enumerable.Range(0, 3).Select(i =>
            {
                var isPipe = (race + season + i) % 2 == 0;
                unload[i] = isPipe ? UnloadType.Unload_0 : UnloadType.Unload_1;
                var go = Make("UnloadingZone_" + i, root, isPipe ? typeof(PipeUnloadingZone) : typeof(GarageUnloadingZone)).At(10f + 10f * i, 2f);
                GameScenes.Box(go, 4f, 3f, true);
                var point = Make("UnloadingPoint", go, typeof(UnloadingPoint));
                GameScenes.Box(point, 1f, 1f, true);
                point.GetComponent<UnloadingPoint>().StoresController = stores;
                var zone = go.GetComponent<BaseUnloadingZone>();
                zone.StoresController = stores;
                zone.GameCamera = gameCamera;
                zone.UnloadingPoint = point.GetComponent<UnloadingPoint>();
                return zone;
            }).ToArray();

            var deadlyRoot = Make("DeadlyObjects", root);
            var deadlyX = season == 0 ? new[] { 15f, 25f } : new[] { 15f, 25f, 7f };
            stores.DeadlyObjects = deadlyX.Select((x, i) =>
            {
                var go = Make("Deadly_" + i, deadlyRoot, typeof(SpriteRenderer)).At(x, -2f);
                GameScenes.Box(go, 2f, 1f, false);
                return go;
            }).ToArray();

            var info = root.GetComponent<RaceInfo>();
            info.Map = (MapType)((season + race) % 7);
            info.Load = pipe ? LoadType.Load_0 : LoadType.Load_1;
            info.Unload = unload;
            info.CountLet = new[] { season == 0 ? 0 : 1, 1, 1 };

            // Hints found by name and tag by the trainings; one loading and one unloading lesson per race.
            var loadingHint = Make(pipe ? "PipeLoadingTraining" : "ElevatorTraining", root, typeof(TrainingItemsSprite)).At(zoneX, 3.6f);
            loadingHint.tag = "Training";
            Make("Arrow", loadingHint, typeof(SpriteRenderer));
            Make("Hand", loadingHint, typeof(SpriteRenderer));
            var unloadingHint = Make(race % 2 == 0 ? "PipeUnloadingTraining" : "PipeIntermediaryTraining", root,
                typeof(SpriteRenderer), typeof(TrainingItemSprite)).At(10f, 4.2f);
            unloadingHint.tag = "Training";
            return root;
        }

        private static LayerRaceController Layer(string name, GameObject parent, float smooth)
        {
            var go = Make(name, parent, typeof(Camera), typeof(LayerRaceController));
            go.transform.localPosition = new Vector3(0f, 0f, -10f);
            var camera = go.GetComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 3.84f;
            var layer = go.GetComponent<LayerRaceController>();
            layer.Camera = camera;
            layer.SmoothCamera = new Vector3(smooth, smooth, 0f);
            return layer;
        }
    }
}
