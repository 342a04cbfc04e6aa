/*
 * Groups a race's mission items and fans game events out to them. Items are sorted by the
 * interfaces they implement when they are added, so UpdateGame and EndGame reach only items that
 * handle them, while StartGame reaches every item. The expected order is StartGame, then repeated
 * UpdateGame calls, then EndGame. Because the class implements the same interfaces, a caller can
 * drive the whole mission as one participant.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Missions.MissionItems;

namespace Assets.Scripts.Missions
{
    public class MissionForRace : IUpdateGame, IEndGame
    {
        public MissionForRace()
        {
            // Each list starts with room for three entries.
            Items = new List<BaseMissionItem>(3);
            _itemsForUpdateGames = new List<IUpdateGame>(3);
            _itemsForEndGame = new List<IEndGame>(3);
        }

        public MissionForRace(BaseMissionItem[] items)
        {
            Items = new List<BaseMissionItem>(items);
            // The same item can land in both lists if it implements both interfaces.
            _itemsForUpdateGames = items.OfType<IUpdateGame>().ToList();
            _itemsForEndGame = items.OfType<IEndGame>().ToList();
        }

        public List<BaseMissionItem> Items { get; private set; }

        private readonly List<IUpdateGame> _itemsForUpdateGames;
        private readonly List<IEndGame> _itemsForEndGame;

        public MissionForRace Add(BaseMissionItem item)
        {
            Items.Add(item);
            var up = item as IUpdateGame;
            if (up != null) _itemsForUpdateGames.Add(up);
            var end = item as IEndGame;
            if (end != null) _itemsForEndGame.Add(end);
            // Returns this, so several Add calls can be chained.
            return this;
        }

        public void StartGame()
        {
            foreach (var i in Items)
            {
                // Every item resets here, including ones that only implement one of the two
                // interfaces.
                i.StartGame();
            }
        }

        public void UpdateGame(IGameInfo gameInfo)
        {
            foreach (var i in _itemsForUpdateGames)
            {
                i.UpdateGame(gameInfo);
            }
        }

        public void EndGame(IGameInfo gameInfo)
        {
            foreach (var i in _itemsForEndGame)
            {
                i.EndGame(gameInfo);
            }
        }
    }
}
