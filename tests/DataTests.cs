using UnityEngine;
using Xunit;

// Issue 2's own behaviour: ShipData, in the running game.
public class DataTests
{
    [Fact]
    public void ShipDataIsSavedLoadedAndCountsFinishedGames()
    {
        string data;
        using (var game = new TestGame())
        {
            data = game.DataPath;
            game.Wait(0.1f);
            ShipData player = GameData.Instance.CurrentPlayer;
            Assert.Equal(GameData.Instance.ShipsUpgradeData.Ships.Count, player.Ships.Count);
            Assert.Equal(GameData.Instance.DronesUpgradeData.Drones.Count, player.Drones.Count);
            Assert.Equal((0, -1), (player.Ships[0].Level, player.Ships[1].Level));
            Assert.Equal((0, -1), (player.Drones[0].Level, player.Drones[1].Level));
            player.Ships[1].Level = 99;
            player.Drones[2].Level = 1;
            game.Run("call GameData.SaveShipData");
            // FinishGame saves what it counts.
            player.FinishGame(true);
            player.FinishGame(false);
        }
        using (var again = new TestGame(data))
        {
            ShipData player = GameData.Instance.CurrentPlayer;
            Assert.Equal((2, 1), (player.Ships[0].Fight, player.Ships[0].Win));
            Assert.Equal(1, player.Drones[2].Level);
            // A saved level beyond the upgrade data is capped at its last level.
            Assert.Equal(GameData.Instance.ShipsUpgradeData.Ships[1].Levels.Count, player.Ships[1].Level);
        }
    }
}
