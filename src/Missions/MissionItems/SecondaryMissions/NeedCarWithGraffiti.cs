/*
 * Extends NeedCar so the chosen car must also carry graffiti, read with CarSpecificationHelper.Get
 * at part index 8. Key 0 accepts any positive graffiti value, while any other key needs an exact
 * match.
 */
using Assets.Scripts.Helper;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public class NeedCarWithGraffiti : NeedCar
	{
		/// <summary>
		/// Part index passed to CarSpecificationHelper.Get to read the graffiti value.
		/// </summary>
		private const int GraffitiPartIndex = 8;

		private readonly int _graffitiKey;

		public NeedCarWithGraffiti(int carId, int graffitiKey)
			: base(carId)
		{
			_graffitiKey = graffitiKey;
		}

		public override void CreateDescription()
		{
			var title = LanguageManager.Instance.GetTextValue("MissionsSecondary.NeedCarWithGraffiti");
			Description = string.Format(title, GetCarName(CarId), GetGraffitiName(_graffitiKey));
		}

		private string GetGraffitiName(int graffitiKey)
		{
			string value;
			// Only keys 0 and 1 have names here; any other key throws ArgumentOutOfRangeException
			// from CreateDescription.
			switch (graffitiKey)
			{
				case 0:
					value = LanguageManager.Instance.GetTextValue("GraffitiName.AnyGraffiti");
					break;
				case 1:
					value = LanguageManager.Instance.GetTextValue("GraffitiName.Graffiti1");
					break;
				default:
					throw new System.ArgumentOutOfRangeException("graffitiKey");
			}
			return value;
		}

		public override void EndGame(IGameInfo gameInfo)
		{
			Result = 0;
			if (gameInfo.CarId != CarId) return;
			var graffiti = CarSpecificationHelper.Get(gameInfo.CarId, GraffitiPartIndex);
			// A stored value of 0 or less falls to the last branch and fails, even for key 0.
			if (_graffitiKey == 0 && graffiti > 0)
			{
				Result = 1;
			}
			else if (graffiti > 0)
			{
				Result = graffiti == _graffitiKey ? 1 : 0;
			}
			else
			{
				Result = 0;
			}
		}
	}
}
