/*
 * Extends NeedCar so the chosen car must also carry a given design color on one part, or on any of
 * body, cabin and wheel when CarPart.Any is set. Colors are read per part with
 * CarSpecificationHelper.Get, using CarPart numbers as part indices, and compared as
 * DesignColorPart values.
 */
using Assets.Scripts.Cars;
using Assets.Scripts.Helper;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
	public class NeedCarWithColor : NeedCar
	{
		private readonly Cars.DesignColorPart _color;
		private readonly CarPart _carPart;

		public NeedCarWithColor(int carId, Cars.DesignColorPart color, CarPart carPart)
			: base(carId)
		{
			_color = color;
			_carPart = carPart;
			
		}

		public override void CreateDescription()
		{
			var title = LanguageManager.Instance.GetTextValue("MissionsSecondary.NeedCarWithColor");
			Description = string.Format(title, GetCarName(CarId), _carPart.GetCarPartName(), _color.GetColorName());
		}

		public override void EndGame(IGameInfo gameInfo)
		{
			Result = 0;
			// A different car fails at once with Result 0, before any specification lookup.
			if(gameInfo.CarId != CarId) return;

			if (_carPart == CarPart.Any)
			{
				// Any checks just these three parts; a match on one of them is enough for Result
				// 1.
				var color1 = (Cars.DesignColorPart)CarSpecificationHelper.Get(gameInfo.CarId, (int)CarPart.Body);
				var color2 = (Cars.DesignColorPart)CarSpecificationHelper.Get(gameInfo.CarId, (int)CarPart.Cabin);
				var color3 = (Cars.DesignColorPart)CarSpecificationHelper.Get(gameInfo.CarId, (int)CarPart.Wheel);
				Result = color1 == _color || color2 == _color || color3 == _color ? 1 : 0;
			}
			else
			{
				var color = (Cars.DesignColorPart)CarSpecificationHelper.Get(gameInfo.CarId, (int)_carPart);
				Result = color == _color ? 1 : 0;
			}
		}
	}
}
