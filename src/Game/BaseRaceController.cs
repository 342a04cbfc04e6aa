/*
 * Runs a race scene. Once loading has finished, it ends the game when no store is both unblocked
 * and alive. In FixedUpdate it moves a set of layer cameras after the car, leading ahead in the
 * direction of travel by an amount that grows with speed. That target is clamped to the level
 * bounds, smoothed, and scaled per layer. CarMovement2D and GameController are assigned through
 * their properties and must be set before the first Update.
 */
using System;
using Assets.Scripts.Cars;
using UnityEngine;

namespace Assets.Scripts.Game
{
    public class BaseRaceController:MonoBehaviour
    {
        /// <summary>
        /// Отступ от начала сетки пола до левого края камер
        /// </summary>
        public float CameraXMax;

        /// <summary>
        /// Отступ от низа сетки пола до верхнего края камер
        /// </summary>
        public float CameraYMax;

        /// <summary>
        /// Отступ от низа сетки пола до нижнего края камер
        /// </summary>
        public float CameraYMin;

        public LayerRaceController[] LayerRaceControllers;

        public BaseUnloadingZone[] UnloadingZones;

        public LoadingZone LoadingZone;

        public StoresController StoresController;

        public CarMovement2D CarMovement2D { get; set; }

        public GameController GameController { get; set; }

        /// <summary>
        /// Set once, so GameController.EndGame is called only one time.
        /// </summary>
        public bool IsEndGame { get; private set; }

        void Awake()
        {
            var cam = Camera.main;
            float height = cam.orthographicSize;
            // Half the visible width in world units; an orthographic size of 5 on a 1920x1080
            // screen gives about 8.9.
            _horzExtent = height * Screen.width / Screen.height;
        }

        void Update()
        {
            // Store checks wait until the loading zone reports that it has loaded.
            if (!LoadingZone.IsLoaded || IsEndGame) return;
            bool noStore = true;
            for (int i = 0; i < StoresController.Stores.Length; i ++)
            {
                Store store = StoresController.Stores[i];
                if (!store.IsBlocked && store.IsLife)
                {
                    noStore = false;
                    break;
                }
            }
            if (noStore)
            {
                IsEndGame = true;
                GameController.EndGame();
            }
        }

        void FixedUpdate()
        {
            CameraUpdate();
        }

        #region Camera

        private float _horzExtent;

        private Vector3 _currentCameraPosition;

        public float SmoothTime = 0.05f;

        private Vector3 _velocity = Vector3.zero;

        void CameraUpdate()
        {
            float velocity = CarMovement2D.Velocity;
            float fullSpeed = CarMovement2D.Engine.FullSpeed;
            float movePower;
            // movePower is speed as a fraction of full speed, capped at 1. With a full speed of 10
            // and a velocity of -5 it is 0.5, so the camera leads left by half of (_horzExtent
            // minus half the car width).
            if (Math.Abs(velocity) >= fullSpeed)
                movePower = 1;
            else
                movePower = 1 - (fullSpeed - Math.Abs(velocity)) / fullSpeed;
            Vector3 cameraDestination = CarMovement2D.Body.transform.position;
            cameraDestination.x += (_horzExtent - CarMovement2D.Size.x / 2f) * movePower * Math.Sign(velocity);
            // Keeps the target inside the floor bounds set by the fields above.
            cameraDestination.x = Mathf.Clamp(cameraDestination.x, 0, CameraXMax);
            cameraDestination.y = Mathf.Clamp(cameraDestination.y, CameraYMin, CameraYMax);
    
            // SmoothDamp eases toward the target over roughly SmoothTime seconds, with _velocity
            // carrying its state between calls.
            _currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, cameraDestination, ref _velocity, SmoothTime);
            for (int i = 0; i < LayerRaceControllers.Length; i++)
            {
                LayerRaceController layerRace= LayerRaceControllers[i];
                // Each layer camera uses the shared position scaled by its SmoothCamera factors,
                // so layers with smaller factors move less, and each keeps its own z.
                layerRace.Camera.transform.position = new Vector3(
                    _currentCameraPosition.x * layerRace.SmoothCamera.x,
                    _currentCameraPosition.y * layerRace.SmoothCamera.y,
                    layerRace.Camera.transform.position.z);
            }
        }

        #endregion
    }
}
