/*
 * Scores a secondary mission that asks for a given colour on one part of the car, or on any part.
 * The colour is read from the car's stored design values, using the part's enum value as the
 * index. Result is always either 1 or 0, with no partial credit. The description fills in the part
 * name first and the colour name second.
 */
using Assets.Scripts.Cars;
using Assets.Scripts.Helper;
using SmartLocalization;

namespace Assets.Scripts.Missions.MissionItems.SecondaryMissions
{
    public class CarWithColor : BaseMissionItem, IEndGame
    {
        private readonly DesignColorPart _color;
        private readonly CarPart _carPart;

        public CarWithColor(DesignColorPart color, CarPart carPart)
        {
            _color = color;
            _carPart = carPart;
        }

        public override void CreateDescription()
        {
            var s = LanguageManager.Instance.GetTextValue("MissionsSecondary.CarWithColor");
            Description = string.Format(s, _carPart.GetCarPartName(), _color.GetColorName());
        }

        public void EndGame(IGameInfo gameInfo)
        {
            // Any part passes if body, cabin or wheels has the colour.
            if (_carPart == CarPart.Any)
            {
                // Reads all three parts' colours, so a match on any one of them is enough.
                var colorWithBody = (DesignColorPart)CarSpecificationHelper.Get(gameInfo.CarId, (int)CarPart.Body);
                var colorWithCabin = (DesignColorPart)CarSpecificationHelper.Get(gameInfo.CarId, (int)CarPart.Cabin);
                var colorWithWheel = (DesignColorPart)CarSpecificationHelper.Get(gameInfo.CarId, (int)CarPart.Wheel);
                Result = colorWithBody == _color || colorWithCabin == _color || colorWithWheel == _color ? 1 : 0;
            }
            else
            {
                var color =
                    (DesignColorPart)
                        CarSpecificationHelper.Get(gameInfo.CarId, (int)_carPart);
                Result = color == _color ? 1 : 0;
            }
        }
    }
}
