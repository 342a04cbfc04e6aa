// Scenes LoadingGame and Game (race prefabs: RacePrefabs.cs, car prefabs: CarPrefabs.cs).
// LoadingGame: LoadingController (LoadingScene.Game) goes on to Game after 3.5 s.
// Game, tap: Canvas/ButtonPause (pause) · Canvas/PausePanel/ResumeButton | RestartButton | MenuButton ·
//   Canvas/PanelEndGame/NextButton (success) | MenuButton (fail) | RestartButton.
// Keys: RightArrow = gas (Pedals/PedalGas), LeftArrow = brake (Pedals/PedalBrake), Escape = pause/resume/leave;
//   the pedals also by mouse: hold Pedals/PedalGas SECONDS.
// The race's instances are Car(Clone) and Race(Clone); move targets are listed in RacePrefabs.cs.
using System.Linq;
using Assets.Scripts.Common;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Trainings;
using Assets.Scripts.Helper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static class GameScenes
    {
        public static void Register()
        {
            Player.Build(() =>
            {
                CarPrefabs.Register();
                RacePrefabs.Register();
            });
            Player.RegisterScene("LoadingGame", BuildLoadingGame);
            Player.RegisterScene("Game", BuildGame);
        }

        private static void BuildLoadingGame()
        {
            MainCamera();
            Make("LoadingController", (Transform)null, typeof(LoadingController)).GetComponent<LoadingController>().LoadingScene = LoadingScene.Game;
            var canvas = UI("Canvas", null);
            UI("LoadingText", canvas, typeof(Text)).GetComponent<Text>().text = "Loading...";
            Music();
        }

        private static void BuildGame()
        {
            var camera = MainCamera();
            camera.AddComponent<MouseExtension>();
            Make("EventSystem", (Transform)null, typeof(EventSystem));
            // Created before the other scripts: its Awake loads the configuration and instantiates the car and the race.
            var game = Make("GameController", (Transform)null, typeof(GameController)).GetComponent<GameController>();

            var canvas = UI("Canvas", null, typeof(GameUIController));
            Clip(canvas, "GameMenuBeginAnimation", 0.5f);
            Clip(canvas, "GameMenuEndAnimation", 0.5f);
            var ui = canvas.GetComponent<GameUIController>();
            var pause = UI("ButtonPause", canvas, typeof(Image), typeof(Button)).At(5.8f, 3.2f);
            Tap(pause, ui, "OnPause");

            var pausePanel = UI("PausePanel", canvas, typeof(Image));
            UI("Title", pausePanel, typeof(Text)).GetComponent<Text>().text = "Pause";
            Tap(UI("ResumeButton", pausePanel, typeof(Image), typeof(Button)), ui, "OnResume");
            Tap(UI("RestartButton", pausePanel, typeof(Image), typeof(Button)), ui, "OnRestart");
            Tap(UI("MenuButton", pausePanel, typeof(Image), typeof(Button)), ui, "OnGoBack");

            var endPanel = UI("PanelEndGame", canvas, typeof(Image), typeof(PanelEndGame));
            var end = endPanel.GetComponent<PanelEndGame>();
            var cups = UI("Cups", endPanel);
            end.Cups = Enumerable.Range(0, 5).Select(i => UI("Cup_" + i, cups, typeof(Image)).GetComponent<Image>()).ToArray();
            var missions = UI("Missions", endPanel);
            end.MissionDescription = Enumerable.Range(0, 3).Select(i => UI("Mission_" + i, missions, typeof(Text)).GetComponent<Text>()).ToArray();
            end.CoinsText = UI("CoinsText", endPanel, typeof(Text)).GetComponent<Text>();
            end.NextButton = Tap(UI("NextButton", endPanel, typeof(Image), typeof(Button)), ui, "SaveResultAndNext");
            end.OnMenuButton = Tap(UI("MenuButton", endPanel, typeof(Image), typeof(Button)), ui, "OnGoBack");
            Tap(UI("RestartButton", endPanel, typeof(Image), typeof(Button)), ui, "OnRestart");
            end.SpriteInactive = NamedSprite("cup_inactive");
            end.SpriteActive = NamedSprite("cup_active");
            ui.ButtonPause = pause.GetComponent<Button>();
            ui.PanelPauseMenu = pausePanel;
            ui.PanelEndGame = end;

            // The pedal arrows of the trainings, faded in and out; the blink animation runs while one shows.
            var arrows = UI("Arrows", canvas);
            Clip(arrows, "ArrowBlink", 1f);
            var backArrow = UI("BackArrow", arrows, typeof(Image), typeof(TrainingItemImage)).At(-5.8f, -2f);
            var forwardArrow = UI("ForwardArrow", arrows, typeof(Image), typeof(TrainingItemImage)).At(5.8f, -2f);

            // Placed by GameController.Start below the pause button (gas) and mirrored (brake).
            var pedals = Make("Pedals", (Transform)null);
            var gas = Pedal("PedalGas", pedals, KeyCode.RightArrow, 5.8f);
            var brake = Pedal("PedalBrake", pedals, KeyCode.LeftArrow, -5.8f);
            game.IsLoading = true;
            game.PedalGas = gas;
            game.PedalBrake = brake;
            game.GameUIController = ui;

            var trainings = Make("TrainingManager", (Transform)null, typeof(TrainingManager), typeof(ElevatorLoadingTraining),
                typeof(PipeLoadingTraining), typeof(PipeUnloadingTraining), typeof(PipeIntermediaryTraining));
            var manager = trainings.GetComponent<TrainingManager>();
            manager.ButtonAnimation = arrows.GetComponent<Animation>();
            manager.BackButtonArrow = backArrow.GetComponent<TrainingItemImage>();
            manager.ForwardButtonArrow = forwardArrow.GetComponent<TrainingItemImage>();
            manager.BackButton = brake;
            manager.ForwardButton = gas;

            Make("FPSDisplay", (Transform)null, typeof(FPSDisplay));
            Music();
        }

        /// <summary>
        /// The static camera of the UI and the pedals; the race's own layer cameras follow the car.
        /// </summary>
        private static GameObject MainCamera()
        {
            var go = Make("Main Camera", (Transform)null, typeof(Camera));
            go.tag = "MainCamera";
            var camera = go.GetComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 3.84f;
            go.transform.position = new Vector3(0f, 0f, -10f);
            return go;
        }

        /// <summary>
        /// The scene's wish for game music: the kept AudioController of LoadingMenu fades over to it,
        /// or, with none yet, this one becomes the kept one.
        /// </summary>
        private static void Music()
        {
            var go = Make("AudioController", (Transform)null, typeof(AudioSource), typeof(AudioController));
            var audio = go.GetComponent<AudioController>();
            audio.AudioState = AudioState.Game;
            audio.MenuClip = NamedClip("MenuMusic");
            audio.GameClip = NamedClip("GameMusic");
        }

        private static PedalLogic Pedal(string name, GameObject parent, KeyCode key, float x)
        {
            var go = Make(name, parent, typeof(PedalLogic), typeof(BoxCollider2D)).At(x, -3.2f);
            go.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
            var pedal = go.GetComponent<PedalLogic>();
            pedal.KeyCode = key;
            pedal.Sprite = Make("Sprite", go, typeof(SpriteRenderer));
            return pedal;
        }

        private static GameObject Tap(GameObject button, Object target, string method)
        {
            Bind(button.GetComponent<Button>().onClick, target, method);
            return button;
        }

        #region Shared helpers (also used by RacePrefabs and CarPrefabs)

        internal static GameObject At(this GameObject go, float x, float y)
        {
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        /// <summary>
        /// A box collider of the given size (a trigger or a solid).
        /// </summary>
        internal static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
        {
            var box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = trigger;
            return box;
        }

        internal static Sprite NamedSprite(string name)
        {
            return new Sprite { name = name };
        }

        internal static AudioClip NamedClip(string name)
        {
            return AudioClip.Create(name, 44100, 2, 44100, false);
        }

        #endregion
    }
}
