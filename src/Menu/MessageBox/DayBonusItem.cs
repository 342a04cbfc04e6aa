/*
 * Holds the Inspector-assigned texts and border image for one daily bonus entry.
 */
using Assets.Scripts.GlobalSettings;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAnalytics;

namespace Assets.Scripts.Menu.MessageBox
{
    public class DayBonusItem : MonoBehaviour
    {
        public Text DayText, InfoText, PercentText;
        public Image Border;
    }
}
