/*
 * Level play is checked through the same Game command driver. Tests load LevelSelect or start
 * level 1, step frames, hold keys and call GameRule methods. They then inspect Game.Rule, the
 * scene dump and Time.timeScale. Scene changes that pass through Loading are given about 70 frames
 * before the new scene is expected in the output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelSelectStartsOnlyAnUnlockedLevelByTheTimeOfDay()
    {
        Game game = new Game("load LevelSelect");
        // Level 2 starts locked, so clicking it loads nothing, while level 1 with isDayTime false
        // goes through Loading to the night scene.
        Assert.DoesNotContain("scene", game.Do("click LevelSelect OnLevel 2", "frames 70"));
        Game.User.isDayTime = false;
        Assert.Contains("scene Loading\nscene ingameNight\n", game.Do("click LevelSelect OnLevel 1", "frames 70"));
        Assert.Equal(1, Game.User.nowlevel);
    }

    [Fact]
    public void LevelStartsWithTheBusThePassengersAndTheHud()
    {
        // Choose2 picks the second control type before the level, which is why Ctrl2 appears in
        // the HUD.
        Game game = new Game("click CtrlChoose Choose2");
        string output = game.Do(Game.ToLevel1);
        Assert.Contains("ad\n", output);
        Assert.Contains("playlist InGame\n", output);
        string show = game.Show();
        // The clock starts just under two minutes, and three passengers wait at Stop1, the arrow's
        // first target.
        Assert.Contains("\nUI/Time \"01:59\"\n", show);
        Assert.Contains("\nUI/Passengers \"0/3\"\n", show);
        Assert.Contains("\nUI/Controls/Ctrl2\n", show);
        Assert.Equal(3, show.Split("\nPassenger(Clone)").Length - 1);
        Assert.Equal("Stop1", Object.FindObjectOfType<ParkingLotArrow>().target.name);
        Assert.Equal("Bus(Clone)", Game.Rule.userCar.name);
        Assert.DoesNotContain("Tip1", show);
        // The first tip is absent at the start and appears within 120 frames.
        game.Do("frames 120");
        Assert.Contains("\nTip1(Clone) \"Tip1\"\n", game.Show());
    }

    [Fact]
    public void ArrowKeysDriveTheBusAndReversingIsCapped()
    {
        Game game = new Game(Game.ToLevel1);
        // Sixty frames of UpArrow bring the speed readout to 18 and carry the bus past z 2.
        game.Do("key UpArrow 60");
        Assert.Contains("\nUI/Speed \"18\"\n", game.Show());
        Assert.True(Game.Rule.userCar.transform.position.z > 2);
        // A long reverse takes the bus behind its start, yet its speed stays at about 10 or below.
        game.Do("key DownArrow 400");
        Assert.True(Game.Rule.userCar.Rigidbody.velocity.magnitude <= 10.1f);
        Assert.True(Game.Rule.userCar.transform.position.z < 0);
    }

    [Fact]
    public void TimeRunsOutIntoTheFailPanel()
    {
        Game game = new Game(Game.ToLevel1);
        game.Do("frames 60");
        Assert.Contains("\nUI/Time \"01:58\"\n", game.Show());
        // With half a second left, the next frames reach the timeout, which plays TimeOut then
        // Fail, shows the Fail panel and sets timeScale to 0.
        Game.Rule.time = 0.5f;
        string output = game.Do("frames 100");
        Assert.Contains("sound TimeOut\n", output);
        Assert.Contains("sound Fail\n", output);
        string show = game.Show();
        Assert.Contains("\nUI/ShowInfo/Info \"Time Out!\"\n", show);
        Assert.Contains("\nUI/Fail\n", show);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTheClockAndTheMenuLeavesTheLevel()
    {
        Game game = new Game(Game.ToLevel1);
        Game.Rule.time = 0.5f;
        game.Do("click GameRule ShowPause");
        Assert.Contains("\nUI/Pause\n", game.Show());
        // While paused the clock is frozen, so 100 frames leave time at exactly 0.5 and bring no
        // timeout.
        Assert.DoesNotContain("TimeOut", game.Do("frames 100"));
        Assert.Equal(0.5f, Game.Rule.time);
        Game.Rule.time = 100;
        // HidePause restores timeScale 1 at once, but the panel stays active for about 60 frames,
        // which is checked at 59 and 61.
        game.Do("click GameRule HidePause", "frames 59");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Game.Rule.uiCtrl.pause.activeSelf);
        game.Do("frames 2");
        Assert.False(Game.Rule.uiCtrl.pause.activeSelf);
        Assert.Contains("playlist InGame\n", game.Do("click GameRule ChangeMusic"));
        // OnReset reloads the day level, OnLevelSelect leads to Garage, and OnMenu from the pause
        // screen leads to Cover with timeScale back at 1.
        Assert.Contains("scene Loading\nscene ingameDay\n", game.Do("click GameRule OnReset", "frames 70"));
        Assert.Contains("scene Loading\nscene Garage\n", game.Do("click GameRule OnLevelSelect", "frames 70"));
        game.Do("load ingameDay", "click GameRule ShowPause");
        Assert.Contains("scene Loading\nscene Cover\n", game.Do("click GameRule OnMenu", "frames 70"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CameraCycleShowsTheCabInFirstPersonAndWrapsRound()
    {
        Game game = new Game(Game.ToLevel1);
        // The first click moves to Camera3, the second shows the cab view with no dashboard and
        // the arrow inside the bus, and the third wraps back to Camera1.
        game.Do("click GameRule CameraNextChange");
        Assert.Equal("Camera3", Game.Rule.followCamera.cameraName);
        game.Do("click GameRule CameraNextChange", "frames 1");
        string show = game.Show();
        Assert.DoesNotContain("UIDashboard", show);
        Assert.Contains("\nBus(Clone)/Cab\n", show);
        Assert.Contains("\nBus(Clone)/Arrow4/ParkingLotArrow\n", show);
        game.Do("click GameRule CameraNextChange", "frames 1");
        Assert.Equal("Camera1", Game.Rule.followCamera.cameraName);
        Assert.Contains("\nUI/UIDashboard\n", game.Show());
        Assert.DoesNotContain("Cab", game.Show());
    }

    [Fact]
    public void RidingTheCarAndLeavingIt()
    {
        Game game = new Game(Game.ToLevel1);
        RCCCarControllerV2 car = GameObject.Find("Car").GetComponent<RCCCarControllerV2>();
        GameObject player = GameObject.Find("Player");
        player.transform.position = new Vector3(30, 0, 0);
        // At x 30 the player is too far from the car, so V does not enter it and C has no car to
        // leave.
        Assert.DoesNotContain("sound Ride\n", game.Do("frames 1", "key V", "key C"));
        player.transform.position = new Vector3(10, 0, -2);
        // At (10, 0, -2) V plays Ride, but the car gains control only between 30 and 70 frames
        // later.
        Assert.Contains("sound Ride\n", game.Do("frames 1", "key V", "frames 30"));
        Assert.False(car.canControl);
        game.Do("frames 40");
        Assert.True(car.canControl);
        // While riding, the player is hidden and the camera follows the car.
        Assert.DoesNotContain("\nPlayer\n", game.Show());
        Assert.Same(car.transform, Game.Rule.followCamera.target);
        // C leaves the car, which then loses control, and the camera follows the player again at x
        // 10.
        Assert.Contains("sound Ride\n", game.Do("key C", "frames 70"));
        Assert.False(car.canControl);
        Assert.Equal(10, player.transform.position.x);
        Assert.Same(player.transform, Game.Rule.followCamera.target);
    }

    [Fact]
    public void ColorDoorCyclesRedGreenYellowAtHalfBrightness()
    {
        Game game = new Game("load ingameDay");
        Material door = Object.FindObjectOfType<ColorDoor>().GetComponent<Renderer>().material;
        // The colour changes every 18 frames, so samples at 18, 54 and 72 frames read red, yellow
        // and red at half brightness, with green in between.
        game.Do("frames 18");
        Assert.Equal((Color.red * 0.5f).ToString(), door.color.ToString());
        game.Do("frames 36");
        Assert.Equal((Color.yellow * 0.5f).ToString(), door.color.ToString());
        game.Do("frames 18");
        Assert.Equal((Color.red * 0.5f).ToString(), door.color.ToString());
    }
}
