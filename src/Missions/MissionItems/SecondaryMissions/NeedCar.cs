/*
 * Base mission that requires the game to be played with a given car id; subclasses reuse CarId,
 * GetCarName and the virtual EndGame to add color or graffiti conditions.
 */
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public class NeedCar : BaseMissionItem, IEndGame
	{
		protected readonly int CarId;

		public NeedCar(int carId)
		{
			CarId = carId;
		}

		public override void CreateDescription()
		{
			var title = LanguageManager.Instance.GetTextValue("MissionsSecondary.NeedCar");
			Description = string.Format(title, GetCarName(CarId));
		}

		protected string GetCarName(int carId)
		{
			// Accepts ids 0 to 7, building keys CarName.Car0 to CarName.Car7; any other id throws
			// ArgumentOutOfRangeException.
			if (carId < 0 || carId > 7)
			{
				throw new System.ArgumentOutOfRangeException("carId");
			}
			return LanguageManager.Instance.GetTextValue("CarName.Car" + carId);
		}

		public virtual void EndGame(IGameInfo gameInfo)
		{
			Result = gameInfo.CarId == CarId ? 1 : 0;
		}
	}
}
