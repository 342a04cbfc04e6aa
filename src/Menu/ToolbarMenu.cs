/*
 * Keeps the toolbar's coins, cups and petrol displays in step with Configuration and passes the
 * back button on to listeners. Awake subscribes to the three change events and pushes the current
 * values at once, so the toolbar is filled before any change happens. OnDestroy removes the same
 * three handlers.
 */
using System;
using Assets.Scripts.Common;
using Assets.Scripts.GlobalSettings;
using Assets.Scripts.Helper;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu
{
    public class ToolbarMenu : MonoBehaviour
    {
        public ButtonController CarMenuButton;
        public ButtonController BackButton;
        public ButtonController CoinsButton;
        public ButtonController CupsButton;
        public ButtonController CanisterButton;
        public Text Coins;
        public Text OpenCups;
        public ProgressPetrol Petrol;

        public event EventHandler Back;

        void Awake()
        {
            Configuration.ChangeCoins += OnChangeBalance;
            Configuration.ChangeOpenCups += OnChangeOpenCups;
            Configuration.ChangePetrol += OnChangePetrol;
            // Called directly so the displays show stored values without waiting for the first
            // change event.
            OnChangeBalance(Configuration.Coins);
            OnChangeOpenCups(Configuration.OpenCups);
            OnChangePetrol(Configuration.PetrolValue);
        }

        void OnChangePetrol(float newValue)
        {
            // Petrol is shown as a fraction of the maximum, so a value of 40 with a maximum of 100
            // sets the bar to 0.4.
            Petrol.Value = newValue/Constans.PetrolValueMax;
        }

        void OnChangeBalance(int newBalance)
        {
            Coins.text = newBalance.CoinsToString();
        }

        void OnChangeOpenCups(int newValue)
        {
            OpenCups.text = newValue.ToString();
        }

        void OnDestroy()
        {
            Configuration.ChangeCoins -= OnChangeBalance;
            Configuration.ChangeOpenCups -= OnChangeOpenCups;
            Configuration.ChangePetrol -= OnChangePetrol;
        }

        public void OnBack()
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot make the call null; the event is raised with a null sender.
            var handleBack = Back;
            if (handleBack != null)
                handleBack(null, EventArgs.Empty);
        } 
    }
}
