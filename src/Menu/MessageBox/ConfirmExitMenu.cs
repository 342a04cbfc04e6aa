/*
 * Exit confirmation dialog: confirming saves the configuration and quits the application, and
 * cancelling hides the message box.
 */
using UnityEngine;

namespace Assets.Scripts.Menu.MessageBox
{
    public class ConfirmExitMenu : MonoBehaviour
    {
        public void ConfirmExit()
        {
            Configuration.Save();
            Application.Quit();
        }

        public void CancelExit()
        {
            MessageBoxMenu.Instance.Hide();
        }
    }
}
