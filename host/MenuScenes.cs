// Scenes LoadingMenu and Menu: what their scene files would hold, only what the scripts read or call.
// Tap paths of the main buttons:
//   Canvas/StartMenu/GameButton | SettingsButton | PromoButton
//   Canvas/Toolbar/CarMenuButton | BackButton | CoinsButton | CanisterButton
//   Canvas/RacesMenu/PrevButton | NextButton, Canvas/RacesMenu/Seasons/Season0..2/Race0..17,
//   Canvas/RacesMenu/Seasons/Season1..2/LockPanel/BuyButton
//   Canvas/RaceInfoMenu/ButtonNext
//   Canvas/CarsMenu/CarMenu/PreviousButton | NextButton | UpdateCharacteristicButton | UpdateDesignButton | UpdateGraffitiButton
//   Canvas/CarsMenu/BuyButton (car, colour or graffiti) | ButtonNext
//   Canvas/CarsMenu/CarCharacteristic/CarEngine | Transmission | Wheels | Suspension | FuelConsumption
//   Canvas/MessageBox/BuyCoinsMenu/Item0..Item5 | VideoButton | CloseButton
//   Canvas/MessageBox/BuyGasolineMenu/BuyButton | VideoButton | CloseButton
//   Canvas/MessageBox/ConfirmExitMenu/ExitButton | CancelButton
//   Canvas/MessageBox/EveryDayBonus/OkButton, Canvas/MessageBox/FunctionalInDesign/OkButton
//   Canvas/MessageBox/RateUsMenu/RateButton | LaterButton
//   Canvas/MessageBox/SettingMenu/CultureButton | RestoreButton | CloseButton
//   Canvas/MessageBox/SettingMenu/ChangeMuteMenu/MuteButtonOn (shown when muted: unmutes) | MuteButtonOff (mutes)
//   Canvas/MessageBox/SettingMenu/ChangeCultureMenu/Culture_en | Culture_ru | Culture_de (not shipped: ignored) | ...
using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Common;
using Assets.Scripts.Controls;
using Assets.Scripts.Controls.VideoAdsButton;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu;
using Assets.Scripts.Menu.CarMenu;
using Assets.Scripts.Menu.MessageBox;
using Assets.Scripts.Menu.MessageBox.Settings;
using Assets.Scripts.Menu.Races;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using static Host.Build;

namespace Host
{
    public static class MenuScenes
    {
        /// <summary>
        /// Every Begin, End and car-change clip in these scenes lasts 0.3 seconds.
        /// </summary>
        private const float ClipLength = 0.3f;

        public static void Register()
        {
            Player.RegisterScene("LoadingMenu", BuildLoadingMenu);
            Player.RegisterScene("Menu", BuildMenu);
            Player.Build(MenuPrefabs.Register);
        }

        private static void BuildLoadingMenu()
        {
            // Kept across scenes by its own Awake; a later copy only hands over its AudioState.
            var audio = Root<AudioController>("AudioController", typeof(AudioSource));
            // 44100 * 60 samples per channel at 44100 Hz is one minute of stereo; false makes the
            // clip non-streamed.
            audio.MenuClip = AudioClip.Create("MenuMusic", 44100 * 60, 2, 44100, false);
            audio.GameClip = AudioClip.Create("GameMusic", 44100 * 60, 2, 44100, false);
            audio.AudioState = AudioState.Menu;
            Root<LoadingController>("LoadingController").LoadingScene = LoadingScene.Menu;
        }

        private static void BuildMenu()
        {
            // This gives EventSystem.current, which Program's Tap and Swipe pass to their
            // PointerEventData.
            Root<EventSystem>("EventSystem");
            // Its Awake loads the save (Configuration.Load), so it is made before anything that reads it.
            var iap = Root<IAPManager>("IAPManager");
            var petrol = Root<PetrolController>("PetrolController");
            // Before the canvas: its Update sees Escape while a dialog is still open, and ignores it.
            var menu = Root<MenuController>("MenuController");
            // The canvas comes first because every screen and dialog below is parented to it.
            var canvas = UI("Canvas", null);
            var toolbar = Toolbar(canvas);
            var start = Animated<StartMenu>("StartMenu", canvas);
            start.GameButton = Ctl("GameButton", start.gameObject);
            start.SettingsButton = Ctl("SettingsButton", start.gameObject);
            Btn("PromoButton", start.gameObject, start, "OnPromoIQTools");
            var races = Races(canvas);
            var cars = Cars(canvas);
            var info = RaceInfo(canvas);
            var box = MessageBox(canvas, petrol);

            menu.Toolbar = toolbar;
            menu.StartMenu = start;
            menu.RacesMenu = races;
            menu.CarsMenu = cars;
            menu.RaceInfoMenu = info;
            var seasons = races.GetComponent<SeasonsViewController>();
            // The chained assignment gives all four screens the same MenuController.
            races.MenuController = info.MenuController = cars.MenuController = seasons.MenuController = menu;
            // These clicks are routed by method name, so renaming a target method breaks the
            // button.
            Build.Bind(start.GameButton.onActButtonClick, menu, "GoRacesMenu");
            Build.Bind(toolbar.CarMenuButton.onActButtonClick, menu, "GoCarsMenu");
            Build.Bind(start.SettingsButton.onActButtonClick, box, "ShowSettingMenu");
            Build.Bind(toolbar.CoinsButton.onActButtonClick, box, "ShowBuyCoinsMenu");
            Build.Bind(toolbar.CanisterButton.onActButtonClick, box, "ShowBuyGasolineMenu");
            // Completed purchases go to both the IAP manager and the seasons, whose lock panels
            // buy through this store with keys like seasons.season1. Failures go to the IAP
            // manager only.
            var store = IAPButtonStoreManager.Instance;
            store.OnPurchaseCompleted += iap.OnPurchaseCompleted;
            store.OnPurchaseCompleted += seasons.OnPurchaseCompleted;
            store.OnPurchaseFailed += iap.OnPurchaseFailed;

            Root<FPSDisplay>("FPSDisplay");
            // Last: its Awake fills the sprite cache before any Start, and its Start (rate us or the
            // daily bonus) comes after MessageBoxMenu.Start has hidden the dialogs.
            Root<StartController>("StartController");
        }

        #region Screens

        private static ToolbarMenu Toolbar(GameObject canvas)
        {
            var toolbar = C<ToolbarMenu>("Toolbar", canvas);
            var go = toolbar.gameObject;
            toolbar.CarMenuButton = Ctl("CarMenuButton", go);
            toolbar.BackButton = Ctl("BackButton", go, toolbar, "OnBack");
            toolbar.CoinsButton = Ctl("CoinsButton", go);
            toolbar.Coins = Txt("Coins", toolbar.CoinsButton.gameObject);
            toolbar.OpenCups = Txt("OpenCups", go);
            toolbar.CanisterButton = Ctl("CanisterButton", go);
            var petrol = toolbar.Petrol = C<ProgressPetrol>("Petrol", toolbar.CanisterButton.gameObject);
            // The petrol level is drawn by one viewport, the Level child.
            petrol.Viewports = new[] { UI("Level", petrol.gameObject).GetComponent<RectTransform>() };
            petrol.OriginSizeY = 100;
            return toolbar;
        }

        /// <summary>
        /// The season carousel: RacesMenu, its ScrollRect and snap, the seasons' controller and the
        /// swipe area share one object, as the scripts look each other up with GetComponent.
        /// </summary>
        private static RacesMenu Races(GameObject canvas)
        {
            // Every extra type lands on the same object as the RacesMenu, so the scripts can reach
            // each other with GetComponent.
            var races = Animated<RacesMenu>("RacesMenu", canvas, typeof(HorizontalScrollSnap), typeof(SeasonsViewController), typeof(SwipeManager));
            var go = races.gameObject;
            var content = UI("Seasons", go);
            go.GetComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
            var snap = go.GetComponent<HorizontalScrollSnap>();
            snap.PrevButton = UI("PrevButton", go, typeof(Button));
            snap.NextButton = UI("NextButton", go, typeof(Button));
            snap.Pagination = UI("Pagination", go);
            var view = go.GetComponent<SeasonsViewController>();
            // There is one season per row of the cup table, and its length sets the number of
            // seasons.
            view.Seasons = Enumerable.Range(0, RaceSettings.RequiredAmountOpenCupsByRace.Length).Select(s => Season(s, content, view)).ToArray();
            races.Seasons = view.Seasons.Select(s => s.gameObject).ToArray();
            foreach (var season in view.Seasons)
                UI("Page" + season.SeasonId, snap.Pagination, typeof(Toggle));
            Build.Bind(go.GetComponent<SwipeManager>().OnSwipe, view, "OnSwipe");
            return races;
        }

        private static SeasonViewController Season(int id, GameObject parent, SeasonsViewController owner)
        {
            var season = C<SeasonViewController>("Season" + id, parent);
            var go = season.gameObject;
            season.SeasonId = id;
            season.SeasonsViewController = owner;
            season.NameTextBlock = Txt("Name", go);
            season.CupsTextBlock = Txt("Cups", go);
            // One race per entry of the script's own cup table: 12, 15 and 18.
            season.Races = Enumerable.Range(0, RaceSettings.RequiredAmountOpenCupsByRace[id].Length).Select(r => Race(id, r, go)).ToArray();
            // A season needing no cups gets no LockPanel, and season.LockPanel stays unset. Going
            // by the tap paths, that is Season0.
            if (RaceSettings.NeedCups(id) > 0)
            {
                var panel = C<LockPanelForRace>("LockPanel", go);
                // Each lambda captures its own key, so every BuyButton buys its own season.
                var key = panel.Key = "seasons.season" + id;
                panel.NeedCupsText = Txt("NeedCups", panel.gameObject);
                panel.BuyButton = Btn("BuyButton", panel.gameObject);
                panel.PriceText = Txt("Price", panel.BuyButton.gameObject);
                panel.BuyButton.onClick.AddListener(() => IAPButtonStoreManager.Instance.InitiatePurchase(key));
                season.LockPanel = panel.gameObject;
            }
            return season;
        }

        private static RaceController Race(int season, int id, GameObject parent)
        {
            var race = C<RaceController>("Race" + id, parent, typeof(Button));
            var go = race.gameObject;
            race.RaceId = id;
            // The map cycles through 1 to 7 and never 0. Season 0, race 0 gets map 1. Season 1,
            // race 3 gives (5 + 3) % 7 = 1, so map 2.
            race.SelectedMap = (Map)(1 + (season * 5 + id) % 7);
            // The mode cycles through 1 to 5: race 7 gets mode 3.
            race.SelectedMode = (Mode)(1 + id % 5);
            // There are five cup images per race, Cup0 to Cup4, matching the five on the race info
            // screen.
            race.Cups = Enumerable.Range(0, 5).Select(i => UI("Cup" + i, go, typeof(Image))).ToArray();
            race.MapIcon = Img("Map", go);
            race.ModeIcon = Img("Mode", go);
            race.LockPanel = UI("LockPanel", go);
            race.NeedText = Txt("NeedCups", race.LockPanel);
            Build.Bind(go.GetComponent<Button>().onClick, race, "OnNavigateRace");
            return race;
        }

        private static RaceInfoMenu RaceInfo(GameObject canvas)
        {
            var info = Animated<RaceInfoMenu>("RaceInfoMenu", canvas);
            var go = info.gameObject;
            info.ScrollBackground = Img("ScrollBackground", go);
            info.ModeIcon = Img("Mode", go);
            info.Cups = Enumerable.Range(0, 5).Select(i => Img("Cup" + i, go)).ToArray();
            info.MissionDescription = Enumerable.Range(0, 3).Select(i => Txt("Mission" + i, go)).ToArray();
            info.Loading = UI("Loading", go);
            info.ButtonNext = Btn("ButtonNext", go, info, "OnNext").gameObject;
            return info;
        }

        private static CarsMenu Cars(GameObject canvas)
        {
            var cars = C<CarsMenu>("CarsMenu", canvas);
            var go = cars.gameObject;
            var change = cars.ChangeCarController = C<ChangeCarController>("ChangeCar", go);
            // The clip names are read from the controller itself, so the clips match what it
            // plays.
            Build.Clip(change.gameObject, change.NextCarAnimationName, ClipLength);
            Build.Clip(change.gameObject, change.PreviousCarAnimationName, ClipLength);
            // The slots sit 640 apart, with the previous car to the left, the selected one at 0
            // and the next to the right.
            change.PreviousCar = Slot("PreviousCar", change.gameObject, -640);
            change.SelectCar = Slot("SelectCar", change.gameObject, 0);
            change.NextCar = Slot("NextCar", change.gameObject, 640);

            var panel = cars.CarMenu = UI("CarMenu", go);
            change.PreviousButton = Ctl("PreviousButton", panel, change, "Previous");
            change.NextButton = Ctl("NextButton", panel, change, "Next");
            cars.UpdateCharacteristicButton = Ctl("UpdateCharacteristicButton", panel, cars, "GoUpdateCharacteristics");
            cars.UpdateDesignButton = Ctl("UpdateDesignButton", panel, cars, "GoUpdateDesign");
            cars.UpdateGraffitiButton = Ctl("UpdateGraffitiButton", panel, cars, "GoUpdateGraffiti");
            // All three are named Training, and each sits under its own button.
            cars.UpdateCharacteristicTraining = UI("Training", cars.UpdateCharacteristicButton.gameObject);
            cars.UpdateDesignTraining = UI("Training", cars.UpdateDesignButton.gameObject);
            cars.UpdateGraffitiTraining = UI("Training", cars.UpdateGraffitiButton.gameObject);
            var bars = C<CharacteristicsPanelController>("Characteristics", panel);
            bars.ChangeCarController = change;
            bars.CurrentSpeed = Bar("CurrentSpeed", bars.gameObject);
            bars.MaxSpeed = Bar("MaxSpeed", bars.gameObject);
            bars.CurrentPassability = Bar("CurrentPassability", bars.gameObject);
            bars.MaxPassability = Bar("MaxPassability", bars.gameObject);
            bars.CurrentFuelConsumption = Bar("CurrentFuelConsumption", bars.gameObject);
            bars.MaxFuelConsumption = Bar("MaxFuelConsumption", bars.gameObject);

            cars.ButtonNext = Ctl("ButtonNext", go, cars, "OnNext");
            // One buy button for the car, a colour and a graffiti: CarsMenu.OnBuy picks by state.
            var buy = Btn("BuyButton", go, cars, "OnBuy");
            cars.ButtonBuyCar = buy.gameObject;
            cars.PriceCar = Txt("Price", buy.gameObject);

            var characteristic = cars.CarCharacteristic = C<CarCharacteristicController>("CarCharacteristic", go);
            characteristic.CarsMenu = cars;
            // There is one item per Characteristic value, named after it, in enum order. These
            // names are the tap paths under CarCharacteristic.
            characteristic.Items = Enum.GetValues(typeof(Characteristic)).Cast<Characteristic>().Select(type =>
            {
                var item = C<CharacteristicItem>(type.ToString(), characteristic.gameObject, typeof(Button));
                item.CarCharacteristicController = characteristic;
                item.CharacteristicType = type;
                item.Image = Img("Icon", item.gameObject);
                item.TitleText = Txt("Title", item.gameObject);
                item.ProgressText = Txt("Progress", item.gameObject);
                item.PriceText = Txt("Price", item.gameObject);
                Build.Bind(item.GetComponent<Button>().onClick, item, "Click");
                return item;
            }).ToArray();

            // This must come after ButtonBuyCar and PriceCar are set, since Design hands them to
            // each design screen.
            cars.CarDesign = Design<CarDesignController>("CarDesign", go, cars);
            cars.CarChangeColorTraining = UI("Training", cars.CarDesign.gameObject);
            var graffiti = cars.CarGraffiti = Design<CarGraffitiController>("CarGraffiti", go, cars);
            // The script shows and hides the colour palette's grandparent.
            graffiti.PaletteColors = UI("PaletteColors", UI("Viewport", UI("ColorsPanel", graffiti.gameObject)));
            return cars;
        }

        /// <summary>
        /// This is a UI child placed at horizontal offset x.
        /// </summary>
        private static GameObject Slot(string name, GameObject parent, float x)
        {
            var slot = UI(name, parent);
            slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0);
            return slot;
        }

        private static ProgressBarBehavior Bar(string name, GameObject parent)
        {
            var bar = C<ProgressBarBehavior>(name, parent);
            bar.ProgressBody = UI("Body", bar.gameObject).GetComponent<RectTransform>();
            return bar;
        }

        /// <summary>
        /// A design screen shares the CarsMenu's buy button and price text. It reads them when
        /// called, so they must already be set.
        /// </summary>
        private static T Design<T>(string name, GameObject parent, CarsMenu cars) where T : BaseCarDesign
        {
            var design = C<T>(name, parent);
            design.CarsMenu = cars;
            design.PaletteParts = UI("PaletteParts", design.gameObject);
            design.ButtonBuyDetail = cars.ButtonBuyCar;
            design.PriceDetail = cars.PriceCar;
            return design;
        }

        #endregion

        #region Dialogs

        private static MessageBoxMenu MessageBox(GameObject canvas, PetrolController petrol)
        {
            var box = Animated<MessageBoxMenu>("MessageBox", canvas);
            var go = box.gameObject;

            var bonus = box.EveryDayBonus = C<EveryDayBonus>("EveryDayBonus", go);
            // Seven day entries, Day0 to Day6.
            bonus.DayBonus = Enumerable.Range(0, 7).Select(i =>
            {
                var day = C<DayBonusItem>("Day" + i, bonus.gameObject);
                day.DayText = Txt("Day", day.gameObject);
                day.InfoText = Txt("Info", day.gameObject);
                day.PercentText = Txt("Percent", day.gameObject);
                day.Border = Img("Border", day.gameObject);
                return day;
            }).ToArray();
            // OK closes the whole message box through Hide.
            Btn("OkButton", bonus.gameObject, box, "Hide");

            var shop = box.BuyCoinsMenu = C<BuyCoinsMenu>("BuyCoinsMenu", go);
            shop.DiscountText = Txt("Discount", shop.gameObject);
            // Only keys starting with "coins." get an item. The Item index counts matching keys
            // only, in the order the dictionary enumerates them. Each lambda captures its own key
            // for its purchase.
            shop.Items = BuyCoinsSettings.PriceCoins_USD.Keys.Where(k => k.StartsWith("coins.")).Select((key, i) =>
            {
                var button = Ctl("Item" + i, shop.gameObject);
                var item = button.gameObject.AddComponent<BuyCoinsItem>();
                item.Key = key;
                // Coins and money texts exist under both the Act and the Deact look, so whichever
                // look is shown carries the values.
                item.CoinsTextAct = Txt("Coins", button.ActButton);
                item.MoneyTextAct = Txt("Money", button.ActButton);
                item.CoinsTextDeact = Txt("Coins", button.DeactButton);
                item.MoneyTextDeact = Txt("Money", button.DeactButton);
                button.onActButtonClick.AddListener(() => IAPButtonStoreManager.Instance.InitiatePurchase(key));
                return item;
            }).ToArray();
            Video(shop.gameObject, shop);
            Btn("CloseButton", shop.gameObject, box, "Hide");

            box.MessageMenu = UI("MessageMenu", go);

            var exit = C<ConfirmExitMenu>("ConfirmExitMenu", go);
            Btn("ExitButton", exit.gameObject, exit, "ConfirmExit");
            Btn("CancelButton", exit.gameObject, exit, "CancelExit");
            // The box keeps this dialog as a GameObject, not as its ConfirmExitMenu.
            box.ConfirmExitMenu = exit.gameObject;

            var gas = C<BuyGasolineMenu>("BuyGasolineMenu", go);
            gas.PetrolController = petrol;
            gas.IncreaseText = Txt("Increase", gas.gameObject);
            gas.MaxText = Txt("Max", gas.gameObject);
            // The price text is a child of the gasoline BuyButton.
            gas.PriceText = Txt("Price", Btn("BuyButton", gas.gameObject, gas, "OnBuyGasoline").gameObject);
            Video(gas.gameObject, gas);
            Btn("CloseButton", gas.gameObject, box, "Hide");
            box.BuyGasolineMenu = gas.gameObject;

            box.SettingMenu = Settings(go, box);
            box.ProfileMenu = UI("ProfileMenu", go);

            var rate = C<RateUsMenu>("RateUsMenu", go);
            Btn("RateButton", rate.gameObject, rate, "OnRateUs");
            Btn("LaterButton", rate.gameObject, rate, "OnLater");
            box.RateUsMenu = rate.gameObject;

            box.FunctionalInDesign = UI("FunctionalInDesign", go);
            Btn("OkButton", box.FunctionalInDesign, box, "Hide");
            return box;
        }

        private static SettingMenu Settings(GameObject parent, MessageBoxMenu box)
        {
            var settings = C<SettingMenu>("SettingMenu", parent);
            var go = settings.gameObject;
            var mute = settings.ChangeMuteMenu = C<ChangeMuteMenu>("ChangeMuteMenu", go);
            // "On" shows while muted, so tapping it turns the sound back on, and the other way round.
            mute.MuteButtonOn = Btn("MuteButtonOn", mute.gameObject, mute, "OnMuteOff");
            mute.MuteButtonOff = Btn("MuteButtonOff", mute.gameObject, mute, "OnMuteOn");
            Btn("CultureButton", go, settings, "OnChangeCulture");
            Btn("RestoreButton", go, settings, "OnRestoreTransactions");
            Btn("CloseButton", go, box, "Hide");
            var culture = settings.ChangeCultureMenu = C<ChangeCultureMenu>("ChangeCultureMenu", go);
            // The current language's button shows DisabledSprite at rest, the others EnabledSprite.
            Sprite current = new Sprite { name = "LanguageCurrent" }, other = new Sprite { name = "Language" };
            foreach (var code in new[] { "en", "zh-CHS", "es", "de", "ja", "fr", "pt", "ru", "ko", "it" })
            {
                // The field name takes the first two letters only, so "zh-CHS" fills Culture_zh.
                // SetCulture and the label still get the full code.
                var field = "Culture_" + code.Substring(0, 2);
                var button = C<Button>(field, culture.gameObject, typeof(Image), typeof(SpriteContainer));
                var sprites = button.GetComponent<SpriteContainer>();
                sprites.EnabledSprite = other;
                sprites.DisabledSprite = current;
                Txt("Label", button.gameObject).text = code;
                Build.Bind(button.onClick, culture, "SetCulture", code);
                // This fills the ChangeCultureMenu field named Culture_xx with the button.
                Build.Set(culture, field, button);
            }
            return settings;
        }

        /// <summary>A rewarded-video button whose result goes to the dialog's OnVideoAdvFinished.</summary>
        private static void Video(GameObject parent, Object dialog)
        {
            Build.Bind(C<VideoAdsButton>("VideoButton", parent).onVideoShowResult, dialog, "OnVideoAdvFinished");
        }

        #endregion

        #region Helpers

        /// <summary>
        /// This makes a UI child holding T plus the extra types and returns its T.
        /// </summary>
        internal static T C<T>(string name, GameObject parent, params Type[] more) where T : Component
        {
            return UI(name, parent, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();
        }

        private static T Root<T>(string name, params Type[] more) where T : Component
        {
            // With a null parent the object is a scene root, which is where Program.Find starts
            // its paths. Here the extra types come before T.
            return Build.Make(name, (GameObject)null, more.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
        }

        internal static Text Txt(string name, GameObject parent)
        {
            return C<Text>(name, parent);
        }

        internal static Image Img(string name, GameObject parent)
        {
            return C<Image>(name, parent);
        }

        internal static Button Btn(string name, GameObject parent, Object target = null, string method = null, params object[] args)
        {
            var button = C<Button>(name, parent);
            // Without a target the button is left unbound, for the caller to wire.
            if (target != null)
                Build.Bind(button.onClick, target, method, args);
            return button;
        }

        /// <summary>A ButtonController with its Act and Deact looks (the one shown tells whether it is enabled).</summary>
        private static ButtonController Ctl(string name, GameObject parent, Object target = null, string method = null)
        {
            var button = C<ButtonController>(name, parent);
            // Act and Deact are children, so texts for either look go under them.
            button.ActButton = UI("Act", button.gameObject);
            button.DeactButton = UI("Deact", button.gameObject);
            if (target != null)
                Build.Bind(button.onActButtonClick, target, method);
            return button;
        }

        /// <summary>A screen or dialog host animated by BaseBeginEndAnimation: its Begin and End clips.</summary>
        private static T Animated<T>(string name, GameObject parent, params Type[] more) where T : BaseBeginEndAnimation
        {
            var screen = C<T>(name, parent, more);
            // The clip names come from the screen instance, so the clips can only be made after C
            // has added it.
            Build.Clip(screen.gameObject, screen.BeginAnimationName, ClipLength);
            Build.Clip(screen.gameObject, screen.EndAnimationName, ClipLength);
            return screen;
        }

        #endregion
    }
}
