/*
 * Settings panel that opens and closes a language chooser and passes purchase restoring to the
 * store manager singleton.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Menu.MessageBox.Settings
{
    public class SettingMenu : MonoBehaviour
    {
        #region Fields

        public ChangeCultureMenu ChangeCultureMenu;
        public ChangeMuteMenu ChangeMuteMenu;

        #endregion

        #region Unity Methods

        private void Awake()
        {
            // Running Show once and then Hide leaves the language chooser closed after its show
            // step has run at least once.
            ChangeCultureMenu.Show();
            ChangeCultureMenu.Hide();
        }

        #endregion

        #region Public Properties

        public bool IsOpen
        {
            set
            {
                // Each time the panel opens, the chooser starts closed.
                gameObject.SetActive(value);
                if (value)
                {
                    ChangeCultureMenu.Hide();
                }
            }
        }

        #endregion

        #region Methods

        public void OnChangeCulture()
        {
            // Toggles the chooser: a visible one is hidden, a hidden one is shown.
            var isShow = ChangeCultureMenu.IsShow;
            if (isShow)
            {
                ChangeCultureMenu.Hide();
            }
            else
            {
                ChangeCultureMenu.Show();
            }
        }
        public void OnRestoreTransactions()
        {
            IAPButtonStoreManager.Instance.OnRestoreTransactions();
        }

        #endregion
    }
}
