/*
 * Drives one season page of the races menu: it locks or unlocks the page, hands each race its
 * saved progress and shows the season name and a cups total. Stored progress is decoded from
 * Base64 into one byte per race, indexed by race id. UpdateContent runs from Start and again
 * whenever the parent controller refreshes, so lock state, race state and cup counts are rebuilt
 * together each time. Race taps come back through OnNavigateRace and go to the parent
 * SeasonsViewController only while the season is unlocked.
 */
using System;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu.Races
{
    public class SeasonViewController : BaseLockingController
    {
        public int SeasonId;
        public RaceController[] Races;
        public Text NameTextBlock;
        public Text CupsTextBlock;
        public SeasonsViewController SeasonsViewController;
        public int OpenCups { get; private set; }
        public int AllCups { get; private set; }

        void Awake()
        {
            var lm = LanguageManager.Instance;
            // Subscribed in Awake and removed in OnDestroy, so the season title follows language
            // switches while this object lives.
            lm.OnChangeLanguage += OnChangeLanguage;
        }

        void Start()
        {
            UpdateContent();
        }

        void OnDestroy()
        {
            // HasInstance is checked so teardown does not touch the manager when none exists.
            if (LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            NameTextBlock.text = languageManager.GetTextValue("RaceInfo.SeasonName_" + SeasonId);
        }

        public void UpdateContent()
        {
            // Refreshes IsLock first, because the branch below and OnNavigateRace both read it.
            UpdateLock();

            if (IsLock)
            {
                var needCups = RaceSettings.NeedCups(SeasonId);
                // Only a locked season shows the panel, so only then is it told how many cups
                // unlock this season.
                var panelForRace = LockPanel.GetComponent<LockPanelForRace>();
                panelForRace.NeedCups = needCups;
            }

            var racesProgress = Convert.FromBase64String(Configuration.GetRacesProgress(SeasonId));
            foreach (var race in Races)
            {
                // Races are given their owner before UpdateLock and Init, so both can already
                // reach the season.
                race.OwnerSeason = this;
                race.UpdateLock();
                race.Init((RaceProgress)racesProgress[race.RaceId]);
            }
            // Each race counts for five cups, so four races give a maximum of 20 and a label such
            // as "7/20".
            var countAllOpenCups = Races.Length * 5;
            var countOpenCups = 0;
            foreach (var r in Races)
            {
                countOpenCups += r.OpenCups;
            }

            OnChangeLanguage(LanguageManager.Instance);
            CupsTextBlock.text = (countOpenCups) + "/" + (countAllOpenCups);
        }

        public void OnNavigateRace(RaceController race)
        {
            // Taps on a locked season are dropped here, before the parent's own checks.
            if (IsLock) return;
            SeasonsViewController.OnNavigateRace(new Game.RaceData(race.RaceId, race.SelectedMap, race.SelectedMode));
        }

        protected override bool GetLock()
        {
            // The season is locked exactly when RaceSettings does not report it open.
            return !RaceSettings.IsOpenSeason(SeasonId);
        }
    }
}
