/*
 * Exposes the cars menu's current car id and editor car price to its characteristic items, and
 * refreshes every item on DataUpdate.
 */
using UnityEngine;

namespace Assets.Scripts.Menu.CarMenu
{
    public class CarCharacteristicController : MonoBehaviour
    {
        public CarsMenu CarsMenu;
        public CharacteristicItem[] Items;

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public int GetCurrentCarId()
        {
            return CarsMenu.ChangeCarController.CurrentCarId;
        }

        /// <summary>
        /// The price is read from the editor design car, not looked up by car id.
        /// </summary>
        public int GetCarPrice()
        {
            return CarsMenu.ChangeCarController.CurrentEditorDesignCar.Price;
        }

        public void DataUpdate()
        {
            foreach (var item in Items)
            {
                item.DataUpdate();
            }
        }

    }
}
