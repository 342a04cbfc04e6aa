/*
 * Runs the loading screen. On start it logs a screen name for the configured LoadingScene and
 * starts NavigateToAsync toward the menu or game scene with a minimum display time.
 * NavigateToAsync is a static coroutine that frees memory and loads the target scene in the
 * background with activation held back. It then pads the wait to the requested delay, clears
 * SpriteCache, frees memory again, restores normal time scale and activates the new scene.
 */
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Common
{
    public class LoadingController : MonoBehaviour
    {
        public const string GameName = "Game";
        public const string MenuName = "Menu";
        public const string LoadingMenuName = "LoadingMenu";
        public const string LoadingGameName = "LoadingGame";

        public static readonly TimeSpan LoadingMenuDelay = TimeSpan.FromSeconds(1.75);
        public static readonly TimeSpan LoadingGameDelay = TimeSpan.FromSeconds(3.5);

        public LoadingScene LoadingScene;

        // Use this for initialization
        void Start()
        {
            switch (LoadingScene)
            {
                case LoadingScene.Menu:
                    GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen(LoadingMenuName);
                    StartCoroutine(NavigateToAsync(MenuName, LoadingMenuDelay));
                    break;
                case LoadingScene.Game:
                    GoogleMobileAnalytics.GoogleAnalyticsControl.Instance.LogScreen(LoadingGameName);
                    StartCoroutine(NavigateToAsync(GameName, LoadingGameDelay));
                    break;
                default:
                    throw new NotImplementedException("OnBack unknown LoadingScene: " + LoadingScene);
            }
        }

        public static IEnumerator NavigateToAsync(string name, TimeSpan? delay = null)
        {
            var timer = Stopwatch.StartNew();
            if (delay.HasValue)
            {
                // Each wait is multiplied by Time.timeScale because WaitForSeconds counts scaled
                // time, so the real pause stays about the same. At timeScale 0.5, 0.25 scaled
                // seconds lasts 0.5 real seconds.
                yield return new WaitForSeconds(0.5f * Time.timeScale);
            }

            GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.1f * Time.timeScale);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            yield return new WaitForSeconds(0.1f * Time.timeScale);

            var loadSceneResult = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
            // With activation held back, Unity stops progress at 0.9 until allowSceneActivation is
            // set, which is why the loop below waits for 0.9 rather than 1.
            loadSceneResult.allowSceneActivation = false;

            while (loadSceneResult.progress < 0.9f)
            {
                if (delay.HasValue)
                {
                    yield return new WaitForSeconds(0.5f * Time.timeScale);
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            timer.Stop();

            // Pads to the requested minimum, measured in real time by the Stopwatch. With
            // LoadingGameDelay of 3.5 s and 2 s elapsed, it waits 1.5 s more, and the cleanup
            // after it adds about 0.2 s on top.
            if (delay.HasValue && timer.Elapsed < delay)
            {
                var sec = (float)(delay.Value - timer.Elapsed).TotalSeconds;
                yield return new WaitForSeconds(sec * Time.timeScale);
            }

            // Empties the cache, so GetSprite(key) throws for entries from SpriteCache.Init until
            // Init runs again.
            SpriteCache.Clear();   

            GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.1f * Time.timeScale);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            yield return new WaitForSeconds(0.1f * Time.timeScale);

            if (Time.timeScale < 1.0f)
            {
                Time.timeScale = 1.0f;
            }
            loadSceneResult.allowSceneActivation = true;
            // The scene can be set active only once activation has loaded it.
            while (!loadSceneResult.isDone)
            {
                yield return null;
            }
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(name));
        }
    }
}
