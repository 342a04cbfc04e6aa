/*
 * Base for items that can be locked. Start asks the subclass through GetLock and shows LockPanel
 * when locked; UpdateLock can be called again to refresh after progress changes.
 */
using UnityEngine;

namespace Assets.Scripts.Menu.Races
{
    public abstract class BaseLockingController : MonoBehaviour
    {
        #region Fields

        public GameObject LockPanel;

        #endregion

        #region Public Properties

        public bool IsLock { get; set; }

        #endregion

        #region Unity Methods

        private void Start()
        {
            UpdateLock();
        }

        #endregion
        #region Methods

        public void UpdateLock()
        {
            IsLock = GetLock();
            // The lock panel is optional.
            if (LockPanel != null)
            {
                LockPanel.SetActive(IsLock);
            }
        }

        protected abstract bool GetLock();

        #endregion
    }
}
