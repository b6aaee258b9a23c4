/*
 * Starts a game in a new data folder and checks it opens on the home page with 1000 gold, then
 * grants two extra lives, unlocks every map and saves, so that a second game on the same folder
 * must load that progress.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsToItsHomeScreenAndKeepsWhatIsSaved()
    {
        // Declared outside the first block so the second game can reopen the same folder after the
        // first is disposed.
        string data;
        using (var game = new TestGame())
        {
            data = game.DataPath;
            game.Wait(2);
            Assert.Equal(1000, GameData.Instance.PlayerInfo.Gold);
            Assert.True(Commands.FindPath("UIManager/HomePage").activeInHierarchy);
            Assert.False(Commands.FindPath("UIManager/GamePage").activeInHierarchy);
            GameData.Instance.PlayerInfo.AddExtraLife(2);
            game.Run("call TestMenu.ButtonUnlockAllMap", "call GameData.SaveShipData");
        }
        using (var again = new TestGame(data))
        {
            again.Wait(1);
            Assert.Equal(GameConfig.Instance.NumLevelOfGame, GameData.Instance.PlayerInfo.CurrentLevel);
            Assert.Equal(2, GameData.Instance.PlayerInfo.ExtraLife);
        }
    }
}
