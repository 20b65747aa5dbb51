/*
 * Bus stops and level endings are checked by starting a level, running Game.DriveToStop to park at
 * the current stop, and stepping frames while passengers walk. Results are read from Game.Rule,
 * the win panel in the scene dump and the level data from Main.Sington().
 */
using UnityEngine;
using Xunit;

public class StopTests
{
    [Fact]
    public void PassengersBoardOneByOneAtAStop()
    {
        Game game = new Game(Game.ToLevel1);
        // Parking brakes the bus, switches to Camera2, takes control away and opens the door.
        Assert.Contains("sound vehicleBrake\n", game.Do(Game.DriveToStop));
        Assert.Equal("Camera2", Game.Rule.followCamera.cameraName);
        Assert.False(Game.Rule.userCar.canControl);
        Assert.Contains("\nUI/OpenBusDoor\n", game.Show());
        // Passengers board one by one, so after 420 frames one or two are in.
        game.Do("frames 420");
        int boarded = Game.Rule.GetCurrentInCarDancePeople();
        Assert.InRange(boarded, 1, 2);
        Assert.Contains("\nUI/Passengers \"" + boarded + "/3\"\n", game.Show());
        // Within 400 more frames all three have boarded, so the door closes, the stop's mission is
        // complete and all three are queued in getOffList.
        Assert.Contains("sound CloseBusDoor\n", game.Do("frames 400"));
        Assert.True(Game.Rule.levelCreator.motorGetOnAreaList[0].missionComplete);
        Assert.Equal(3, Game.Rule.busRoadInfo.getOffList.Count);
        Assert.Contains("\nTip1-2(Clone) \"Tip1-2\"\n", game.Show());
    }

    [Fact]
    public void SkippingFinishesTheWalksAndAnEmptyBusKeepsItsDoorOpen()
    {
        Game game = new Game(Game.ToLevel1);
        game.Do(Game.DriveToStop);
        // The Skip button appears only after the bus has waited, here within 60 frames.
        Assert.DoesNotContain("Skip", game.Show());
        game.Do("frames 60");
        Assert.Contains("\nUI/Skip\n", game.Show());
        // Skip puts all three passengers in at once, yet the door stays open until about 60 more
        // frames pass.
        game.Do("click GameRule OnSkipButtonClick", "frames 40");
        Assert.Equal(3, Game.Rule.GetCurrentInCarDancePeople());
        Assert.Contains("\nUI/OpenBusDoor\n", game.Show());
        Assert.Contains("sound CloseBusDoor\n", game.Do("frames 60"));
    }

    [Theory]
    [InlineData(20, 0)]
    [InlineData(50, 1)]
    [InlineData(70, 2)]
    [InlineData(100, 3)]
    public void StarsFollowTheTimeLeft(float timeLeft, int stars)
    {
        Game game = new Game(Game.ToLevel1);
        game.Do(Game.DriveToStop);
        // Stars follow the time left at the end: 20 gives 0, 50 gives 1, 70 gives 2 and 100 gives
        // 3, and the count is saved in level 1's data.
        Game.Rule.time = timeLeft;
        game.Do("frames 800");
        Assert.Contains("\nUI/Win/StarCount \"x" + stars + "\"\n", game.Show());
        Assert.Equal(stars, Main.Sington().GetNowLevelData(1).nowStars);
    }

    [Fact]
    public void WinningAddsTheCoinsUnlocksTheNextLevelAndGoesOnToTheGarage()
    {
        Game game = new Game(Game.ToLevel1);
        game.Do(Game.DriveToStop);
        string output = game.Do("frames 800");
        Assert.Contains("sound LevelComplete\n", output);
        Assert.Contains("rate 1\n", output);
        string show = game.Show();
        // The win panel shows a star bonus of 300, a good bonus of 30 and a time bonus of a tenth
        // of the time left, cut to an int, and Total equals the coins gained over 2000.
        Assert.Contains("\nUI/Win/StarBonus \"300\"\n", show);
        Assert.Contains("\nUI/Win/GoodBonus \"30\"\n", show);
        Assert.Contains("\nUI/Win/Total \"" + (Game.User.money - 2000) + "\"\n", show);
        Assert.Contains("\nUI/Win/TimeBonus \"" + (int)(Game.Rule.time * 0.1f) + "\"\n", show);
        Assert.Contains("\nUI/Win/ToBuyNewCar\n", show);
        Assert.Contains("\nUI/Win/RateOver\n", show);
        Assert.True(Main.Sington().GetNowLevelData(2).isunlcok);
        // OnNextLevel goes to Garage, sets nowlevel to 2 and restores timeScale 1.
        Assert.Contains("scene Garage\n", game.Do("click GameRule OnNextLevel", "frames 70"));
        Assert.Equal(2, Game.User.nowlevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PassengersLeaveAtTheFinalStopAndWinningTheLastLevelGoesToCover()
    {
        Game game = new Game("load LevelSelect");
        // Level 2 is unlocked by hand, and its FinalPoint appears only once the first stop is
        // done, when control returns with Camera1 and the arrow retargets.
        Main.Sington().GetNowLevelData(2).isunlcok = true;
        game.Do("click LevelSelect OnLevel 2", "frames 70");
        Assert.DoesNotContain("FinalPoint", game.Show());
        game.Do(Game.DriveToStop);
        game.Do("frames 500");
        Assert.True(Game.Rule.userCar.canControl);
        Assert.Equal("Camera1", Game.Rule.followCamera.cameraName);
        Assert.Contains("\nLevel2(Clone)/FinalPoint\n", game.Show());
        Assert.Contains("\nTip2(Clone)", game.Show());
        Assert.Equal("FinalPoint", Object.FindObjectOfType<ParkingLotArrow>().target.name);
        game.Do(Game.DriveToStop);
        // FinalPoint uses the Camera2Hospital camera, where every passenger gets off and the level
        // is won, and after this last level OnNextLevel leads to Cover.
        Assert.Equal("Camera2Hospital", Game.Rule.followCamera.cameraName);
        string output = game.Do("frames 600");
        Assert.Contains("sound GetOff", output);
        Assert.Contains("sound LevelComplete\n", output);
        Assert.True(Game.Rule.peopleList.TrueForAll(p => p.HasGetOff()));
        Assert.True(Game.User.money > 2000);
        Assert.Contains("scene Cover\n", game.Do("click GameRule OnNextLevel", "frames 70"));
    }
}
