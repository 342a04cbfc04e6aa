/*
 * Records owned cars and owned design details as single characters in the Configuration.Purchases
 * string. GetId maps a car, or a car plus a detail type and value, to one char code. The Check
 * methods scan the string for that char. The Buy methods append the char only when the scan finds
 * nothing, so each code is stored at most once.
 */
namespace Assets.Scripts.Helper
{
    public static class PurchasesHelper
    {
        public const int CountCars = 21;

        public const int CountDetailType = 12;

        public const int CountDetailValue = 255;

        /// <summary>
        /// Equals CountDetailType times OffsetByDetails (12 * 256), which gives each car its own
        /// block of codes.
        /// </summary>
        public const int OffsetByCar = 3072; 

        public const int OffsetByDetails = 256;

        public static bool CheckCar(int carId)
        {
            // Car 0 counts as owned without any stored entry.
            if (carId == 0)
            {
                return true;
            }

            string purchases = Configuration.Purchases;
            char id = GetId(carId);

            foreach (char e in purchases)
            {
                if (e == id)
                {
                    return true;
                }
            }

            return false;
        }

        public static void BuyCar(int carId)
        {
            if (CheckCar(carId))
            {
                return;
            }

            Configuration.Purchases += GetId(carId);
        }

        public static bool CheckDetail(int carId, int detailType, int detailValue)
        {
            string purchases = Configuration.Purchases;
            char id = GetId(carId, detailType, detailValue);

            foreach (char e in purchases)
            {
                if (e == id)
                {
                    return true;
                }
            }

            return false;
        }

        public static void BuyDetail(int carId, int detailType, int detailValue)
        {
            if (CheckDetail(carId, detailType, detailValue))
            {
                return;
            }

            Configuration.Purchases += GetId(carId, detailType, detailValue);
        }

        /// <summary>
        /// Example: car 2 with detail type 1 and value 5 gives 2*3072 + 1 + 256 + 5 = 6406, while
        /// car 2 alone gives 6144. The +1 keeps a detail code off the bare car code of the same
        /// car. Passing -1 for both detail arguments selects the car-only form.
        /// </summary>
        private static char GetId(int carId, int detailType = -1, int detailValue = -1)
        {
            int id;
            if (detailType == -1 && detailValue == -1)
            {
                id = carId * OffsetByCar;
            }
            else
            {
                id = (carId * OffsetByCar) + 1 + (detailType * OffsetByDetails) + detailValue;
            }

            return (char)id;
        }
    }
}
