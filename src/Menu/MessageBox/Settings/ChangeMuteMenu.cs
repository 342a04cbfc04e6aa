/*
 * Keeps a pair of mute buttons in step with Configuration.IsMute and shows exactly one of them:
 * MuteButtonOn while muted, MuteButtonOff otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu.MessageBox.Settings
{
    public class ChangeMuteMenu : MonoBehaviour
    {
        #region Public Fields

        public Button MuteButtonOn;

        public Button MuteButtonOff;

        #endregion

        #region Unity Methods

        private void Start()
        {
            SetButtonState();
        }

        #endregion

        #region Methods

        private void SetButtonState()
        {
            MuteButtonOn.gameObject.SetActive(Configuration.IsMute);
            MuteButtonOff.gameObject.SetActive(!Configuration.IsMute);
        }

        /// <summary>
        /// Each handler writes the setting first and then refreshes the buttons from it, so the
        /// view always shows the stored value.
        /// </summary>
        public void OnMuteOn()
        {
            Configuration.IsMute = true;
            SetButtonState();
        }

        public void OnMuteOff()
        {
            Configuration.IsMute = false;
            SetButtonState();
        }

        #endregion
    }
}
