/*
 * Cover, Help, settings, exit, coin and control-type screens are checked with the Game driver. The
 * tests also read PlayerPrefs and PersistentAudioSettings directly. A plain new Game opens on
 * Cover, and extra commands passed to it run before the asserts.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SavedVolumesShowTheirTogglesOffWhenCoverLoadsAgain()
    {
        // Turning music off saves volume 0 and turning sound on saves mixer volume 1, and a
        // reloaded Cover shows both toggles from those values.
        Game game = new Game("click Cover OnMusic false", "click Cover OnSound true", "load Cover");
        Assert.Equal(0, PersistentAudioSettings.MusicVolume);
        Assert.Equal(1, PersistentAudioSettings.MixerVolume);
        string show = game.Show();
        Assert.Contains("\nCover/Music off\n", show);
        Assert.Contains("\nCover/Sound on\n", show);
    }

    [Fact]
    public void SettingsOpensClosesAndOpensAgainAfterItsCloseButton()
    {
        Game game = new Game("click Cover OnSetting");
        Assert.Contains("\nSetting/Close", game.Show());
        // A second OnSetting closes the panel, while OnCloseSetting closes it so that the next
        // OnSetting opens it again.
        game.Do("click Cover OnSetting");
        Assert.DoesNotContain("\nSetting", game.Show());
        game.Do("click Cover OnSetting", "click Cover OnCloseSetting", "click Cover OnSetting");
        Assert.Contains("\nSetting/Close", game.Show());
    }

    [Fact]
    public void PlayShowsTheHelpTheFirstTimeThenGoesThroughLoadingToTheGarage()
    {
        Game game = new Game();
        // On the first run Play goes to Help, and once Help has been seen, Play from a reloaded
        // Cover goes through Loading to Garage.
        Assert.Contains("scene Help\n", game.Do("click Cover OnPlayer", "frames 130"));
        Assert.Contains("\nHelp\n", game.Show());
        game.Do("load Cover");
        Assert.Contains("scene Loading\nscene Garage\n", game.Do("click Cover OnPlayer", "frames 70"));
    }

    [Fact]
    public void PlayShowsTheInSceneHelpWhenItHasATweenName()
    {
        Game game = new Game();
        // With helpTweenName set, the first Play stays on Cover and shows that in-scene panel,
        // here Setting, and stores FristTime as 1.
        Object.FindObjectOfType<Cover>().helpTweenName = "Setting";
        game.Do("click Cover OnPlayer", "frames 130");
        Assert.Equal("Cover", Application.loadedLevelName);
        Assert.Contains("\nSetting/Close", game.Show());
        Assert.Equal(1, PlayerPrefs.GetInt("FristTime"));
    }

    [Fact]
    public void HelpLoadsFromCoverAndGoesBackOrToTheLevels()
    {
        Game game = new Game();
        Assert.Contains("scene Help\n", game.Do("click Cover OnHelp", "frames 130"));
        Assert.Contains("scene Cover\n", game.Do("click Help OnBack", "frames 130"));
        game.Do("load Help");
        Assert.Contains("scene LevelSelect\n", game.Do("click Help OnLevel", "frames 130"));
    }

    [Fact]
    public void ExitDialogQuitsOnYesAndGoesAwayOnNo()
    {
        Game game = new Game("click ExitGame No");
        Assert.DoesNotContain("\nExitGame", game.Show());
        StringWriter output = new StringWriter();
        // Yes is run through Program.Session with its own reader and writer, and the output then
        // ends with quit.
        Program.Session(new StringReader("click ExitGame Yes\nshow\n"), output);
        Assert.EndsWith("quit\n", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void CoinsShowTheUsersMoneyEveryHalfSecondAndOpenTheShop()
    {
        Game game = new Game(Game.ToGarage);
        Assert.Contains("\nCoins/Count \"2,000\"\n", game.Show());
        Game.User.money = 1234567;
        // The count is drawn with thousands separators and refreshed on a timer, so a new value
        // appears within 30 frames.
        game.Do("frames 30");
        Assert.Contains("\nCoins/Count \"1,234,567\"\n", game.Show());
        Assert.Contains("\nCoins/Add\n", game.Show());
        Assert.Contains("scene Shop\n", game.Do("click Coins OnShop", "frames 130"));
        // In the Shop scene the add button and its image are disabled and the background uses the
        // disabled sprite.
        Coins coins = Object.FindObjectOfType<Coins>();
        Assert.False(coins.addButton.enabled);
        Assert.False(coins.addButtonImage.enabled);
        Assert.Equal("CoinsBgDisabled", coins.bg.sprite.name);
    }

    [Theory]
    [InlineData("1234567.5", "1,234,567.5")]
    [InlineData("123456", "123,456")]
    [InlineData("123", "123")]
    public void ToSeparatedNumberSeparatesThousandsLeftOfTheDot(string number, string separated)
    {
        // Commas go only left of the dot, so 1234567.5 becomes 1,234,567.5, while 123 stays
        // unchanged.
        Assert.Equal(separated, Coins.ToSeparatedNumber(number));
    }

    [Fact]
    public void ControlTypeIsChosenOnTheFirstRunAndShownAfterwards()
    {
        Game game = new Game();
        // A first run stores CtrlType 0 and shows the first-choice panel with Type1, and Choose3
        // stores 2, so the stored type counts from 0.
        Assert.Equal(0, PlayerPrefs.GetInt("CtrlType", -1));
        string show = game.Show();
        Assert.Contains("\nCtrlChoose/FirstSetControlType", show);
        Assert.Contains("\nCtrlChoose/Type1\n", show);
        game.Do("click CtrlChoose Choose3", "load Cover");
        Assert.Equal(2, PlayerPrefs.GetInt("CtrlType"));
        show = game.Show();
        Assert.Contains("\nCtrlChoose/HasSetControlType\n", show);
        Assert.Contains("\nCtrlChoose/Yes3\n", show);
        Assert.Contains("\nCtrlChoose/Type3\n", show);
        Assert.DoesNotContain("Type1", show);
    }

    [Fact]
    public void ControlButtonsScaleToNothingAndBack()
    {
        Game game = new Game();
        // HideControlButtons drops CtrlChoose from the dump, and ShowControlButtons brings it
        // back.
        NotificationCenter.DefaultCenter.PostNotification(null, "HideControlButtons");
        Assert.DoesNotContain("\nCtrlChoose", game.Show());
        NotificationCenter.DefaultCenter.PostNotification(null, "ShowControlButtons");
        Assert.Contains("\nCtrlChoose", game.Show());
    }
}
