using System;
using UnityEngine;
using Xunit;

// Issue 2's own behaviour: LocalCountDown and ShipData, in the running game.
public class DataTests
{
    [Fact]
    public void ALocalCountDownCompletesAndCountsThePeriodsMissedWhileAway()
    {
        string data;
        using (var game = new TestGame())
        {
            data = game.DataPath;
            game.Wait(0.1f);
            LocalCountDown free = CountDownController.Instance.CountDownFree;
            Assert.True(free.Done);
            free.MaxTime = 2;
            int completed = 0;
            free.OnComplete += () => completed++;
            free.StartCountDown(false);
            Assert.Equal((false, "00:02"), (free.Done, free.GetTime()));
            game.Wait(1f);
            Assert.Equal((false, 0), (free.Done, completed));
            game.Wait(1.1f);
            Assert.Equal((true, 1), (free.Done, completed));

            CountDownController.Instance.CountDownVideo.StartCountDown(true);
            // The game is closed and its end time passes; 17 minutes on, 3 more periods of 5 minutes have gone by.
            PlayerPrefs.SetString("CountDownCountDownVideo", DateTime.Now.AddMinutes(-17).Ticks.ToString());
        }
        using (var again = new TestGame(data))
        {
            LocalCountDown video = CountDownController.Instance.CountDownVideo;
            Assert.Equal((false, 3), (video.Done, video.MultiTimeCount));
            Assert.True(CountDownController.Instance.CountDownFree.Done);
            again.Wait(0.05f);
            Assert.Equal((true, "00:00"), (video.Done, video.GetTime()));
        }
    }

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
