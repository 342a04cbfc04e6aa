/*
 * Plain holder for a chosen race: its id, map and mode, all set by the constructor and changeable
 * afterwards.
 */
using Assets.Scripts.Menu.Races;

namespace Assets.Scripts.Game {
    public class RaceData {
        public RaceData(int raceId, Map selectedMap, Mode selectedMode) {
            RaceId = raceId;
            SelectedMap = selectedMap;
            SelectedMode = selectedMode;
        }

        public int RaceId { get; set; }
        public Map SelectedMap { get; set; }
        public Mode SelectedMode { get; set; }
    }
}
