/*
 * Drives the end-of-race panel. Init resets five cup images to the inactive sprite and fills three
 * mission descriptions for the current season and race. SetResult then picks which button to show
 * and writes either the success line, with a coin figure of "0", or the failure line. On success,
 * SetNewProgress runs two coroutines side by side: one lights cups in order with a pause after
 * each, and the other counts the coin figure up in StepAnimation steps. In every method, success
 * means coins is above zero.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Helper;
using Assets.Scripts.Menu.Races;
using Assets.Scripts.Missions;
using Assets.Scripts.Missions.MissionItems;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game {
    public class PanelEndGame : MonoBehaviour {
        /// <summary>
        /// Needs at least five entries, since Init and UpdateCups index cups 0 to 4 directly.
        /// </summary>
        public Image[] Cups;
        /// <summary>
        /// Needs at least three entries, one for each mission item that Init reads.
        /// </summary>
        public Text[] MissionDescription;

        public Text CoinsText;

        /// <summary>
        /// Seconds between animation steps, multiplied by Time.timeScale each time a step waits.
        /// </summary>
        public float WaitAnimation = 0.3f;
        public int StepAnimation = 5;

        public GameObject NextButton;
        public GameObject OnMenuButton;

        public Sprite SpriteInactive;
        public Sprite SpriteActive;

        public void Init() {
            for (int i = 0; i < 5; i++) {
                Cups[i].sprite = SpriteInactive;
            }

            // When there is no current race data, the panel falls back to race 0 of the current
            // season.
            int raceId = Configuration.CurrentRaceData == null ? 0 : Configuration.CurrentRaceData.RaceId;
            
            // Missions are indexed first by season id, then by race id, and the chosen mission
            // must hold at least three items.
            MissionForRace mission = GlobalSettings.MissionForRaces.Missions[Configuration.CurrentSeasonId][raceId];
            for (int i = 0; i < 3; i++) {
                mission.Items[i].CreateDescription();
                MissionDescription[i].text = mission.Items[i].Description;
            }
        }

        /// <summary>
        /// Coins above zero show the next button and hide the menu button, and zero or less does
        /// the reverse; either button may be left unassigned.
        /// </summary>
        public void SetResult(IGameInfo gameInfo, int coins) {
            if (NextButton != null) {
                NextButton.SetActive(coins > 0);
            }
            if (OnMenuButton != null) {
                OnMenuButton.SetActive(coins <= 0);
            }
            
            if (coins > 0) {
                string valueResult = LanguageManager.Instance.GetTextValue("Game.SuccessResult");
                // The format arguments are the total delivered cargo count, the game time
                // formatted as "00.#" (7.4 gives "07.4") and a coin figure of "0", which
                // UpdateCoins overwrites when SetNewProgress runs.
                CoinsText.text = string.Format(valueResult, gameInfo.CountCargoItemsDelivered.Sum(s => s.Count), gameInfo.GameTime.ToString("00.#"), "0");
            }
            else {
                CoinsText.text = LanguageManager.Instance.GetTextValue("Game.FailResult");
            }
        }

        public void SetNewProgress(IGameInfo gameInfo, RaceProgress newProgress, int coins) {
            if (coins > 0) {
                StartCoroutine(UpdateCups(newProgress));
                StartCoroutine(UpdateCoins(gameInfo, coins));
            }
            else {
                CoinsText.text = LanguageManager.Instance.GetTextValue("Game.FailResult");
            }
        }

        /// <summary>
        /// Counts up by the integer step coins / StepAnimation, then writes the exact total: for 12
        /// coins and 5 steps the text shows 0, 2, 4, 6, 8 and finally 12. With StepAnimation 0 the
        /// loop is skipped and only the total shows.
        /// </summary>
        private IEnumerator UpdateCoins(IGameInfo gameInfo, int coins) {
            string format = LanguageManager.Instance.GetTextValue("Game.SuccessResult");

            int value = 0;
            for (int i = 0; i < StepAnimation; i++) {
                CoinsText.text = string.Format(format, gameInfo.CountCargoItemsDelivered.Sum(s => s.Count), gameInfo.GameTime.ToString("00.#"), value);
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);
                value += coins / StepAnimation;
            }
            CoinsText.text = string.Format(format, gameInfo.CountCargoItemsDelivered.Sum(s => s.Count), gameInfo.GameTime.ToString("00.#"), coins);

            yield return null;
        }

        /// <summary>
        /// The first three cups follow the first of OpenStar1, OpenStar2 and OpenStar3 that is set:
        /// OpenStar1 lights only cup 0 even if OpenStar2 is also set, OpenStar2 lights cups 0 and
        /// 1, and OpenStar3 lights cups 0 to 2. Cups 3 and 4 follow their own flags independently,
        /// and each lit cup is followed by a pause.
        /// </summary>
        private IEnumerator UpdateCups(RaceProgress newProgress) {
            if (newProgress.HasFlag(RaceProgress.OpenStar1)) {
                Cups[0].sprite = SpriteActive;
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);
            } else if (newProgress.HasFlag(RaceProgress.OpenStar2)) {
                Cups[0].sprite = SpriteActive;
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);

                Cups[1].sprite = SpriteActive;
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);
            } else if (newProgress.HasFlag(RaceProgress.OpenStar3)) {
                Cups[0].sprite = SpriteActive;
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);

                Cups[1].sprite = SpriteActive;
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);

                Cups[2].sprite = SpriteActive;
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);
            }

            if (newProgress.HasFlag(RaceProgress.OpenStar4)) {
                Cups[3].sprite = SpriteActive;
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);
            }

            if (newProgress.HasFlag(RaceProgress.OpenStar5)) {
                Cups[4].sprite = SpriteActive;
                yield return new WaitForSeconds(WaitAnimation * Time.timeScale);
            }

            yield return null;
        }
    }
}
