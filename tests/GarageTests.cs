/*
 * Garage behaviour is checked by driving a Game through text commands. Each test starts a fresh
 * Game at the garage and sends clicks and frame steps with Do. It then checks the lines Do
 * returns, such as sounds, scenes and purchases, and the scene dump from Show. Car records are
 * read back with the Car helper from the GDEDataManager dictionary, and coins from Game.User. The
 * numbers are absolute because every test begins with 2000 coins and the first car shown.
 */
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// Reads a car record by key, such as Car2, from the dictionary the game itself updates, so the
    /// asserts see the state after the commands.
    /// </summary>
    static GDECarData Car(string key)
    {
        GDECarData car;
        GDEDataManager.DataDictionary.TryGetCustom(key, out car);
        return car;
    }

    [Fact]
    public void BrowsingFollowsTheCarsInOrderAndDisablesTheEnds()
    {
        Game game = new Game(Game.ToGarage);
        string show = game.Show();
        // The first car is owned and sits at the left end, so Left is disabled and no CarLock
        // panel with prices is listed.
        Assert.Contains("\nGarage/Left disabled\n", show);
        Assert.Contains("\nGarage/Name \"City Bus\"\n", show);
        Assert.DoesNotContain("CarLock", show);
        Assert.Contains("\nGarage/PaintBanner/Paints/Paint1B disabled\n", show);
        game.Do("click Garage OnRight");
        show = game.Show();
        Assert.Contains("\nGarage/Name \"Coach\"\n", show);
        // The Coach is locked, so its coin price and real-money price show in CarLock.
        Assert.Contains("\nGarage/CarLock/Price \"1500\"\n", show);
        Assert.Contains("\nGarage/CarLock/RealPrice \"$2.99\"\n", show);
        // Browsing replaces the shown model, and the second car's clone appears under BusSpace.
        Assert.Contains("\nGarage/BusSpace/ShowBus2(Clone)\n", show);
        Assert.Contains("\nGarage/Speed/Value fill 0.50\n", show);
        Assert.Contains("\nGarage/PaintBanner/Paints/Paint2A\n", show);
        // Two more steps reach Double Decker at the right end, so Right turns disabled and its
        // image greys to half brightness.
        game.Do("click Garage OnRight", "click Garage OnRight");
        show = game.Show();
        Assert.Contains("\nGarage/Right disabled\n", show);
        Assert.Contains("\nGarage/Name \"Double Decker\"\n", show);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f).ToString(), GameObject.Find("Right").GetComponent<Image>().color.ToString());
        // Three steps back from the last car reach the first again, which fixes the count at four
        // cars.
        game.Do("click Garage OnLeft", "click Garage OnLeft", "click Garage OnLeft");
        Assert.Contains("\nGarage/Left disabled\n", game.Show());
    }

    [Fact]
    public void BuyingWithEnoughCoinsUnlocksTheCar()
    {
        Game game = new Game(Game.ToGarage);
        // BuyCar on the locked Coach only asks for confirmation, and the coins are spent on the
        // Yes click.
        game.Do("click Garage OnRight", "click Garage BuyCar");
        Assert.Contains("\nInfoWindowsCtrl/Window/InfoText \"Do you wanna buy this BUS?\"\n", game.Show());
        Assert.Contains("sound Buy\n", game.Do("click InfoWindowsCtrl Yes"));
        // The Coach costs 1500, so 2000 - 1500 leaves 500.
        Assert.Equal(500, Game.User.money);
        Assert.True(Car("Car2").isunlcok);
        string show = game.Show();
        Assert.DoesNotContain("CarLock", show);
        Assert.DoesNotContain("InfoWindowsCtrl/Window", show);
    }

    [Fact]
    public void TooFewCoinsOfferTheShop()
    {
        Game game = new Game(Game.ToGarage);
        // The third car costs more than the 2000 coins, so Yes keeps it locked and opens the Not
        // enough cash window.
        game.Do("click Garage OnRight", "click Garage OnRight", "click Garage BuyCar", "click InfoWindowsCtrl Yes");
        Assert.False(Car("Car3").isunlcok);
        Assert.Contains("Not enough cash!", game.Show());
        // A second Yes takes the shop offer and reaches Shop within 130 frames, and the coins stay
        // at 2000.
        Assert.Contains("scene Shop\n", game.Do("click InfoWindowsCtrl Yes", "frames 130"));
        Assert.Equal(2000, Game.User.money);
    }

    [Fact]
    public void UpgradingRaisesTheLevelUntilTheTop()
    {
        Game game = new Game(Game.ToGarage);
        // The first upgrade of the owned first car costs 300 (2000 to 1700), raises level 0 to 1
        // and sets the speed bar to 0.45.
        Assert.Contains("sound upgrade\n", game.Do("click Garage UPgradeCar", "click InfoWindowsCtrl Yes"));
        Assert.Equal(1700, Game.User.money);
        Assert.Equal(1, Car("Car1").currentLevel);
        Assert.Contains("\nGarage/Speed/Value fill 0.45\n", game.Show());
        // Two more upgrades reach level 3, the top, where the upgrade controls go away and the bar
        // reads 0.55.
        game.Do("click Garage UPgradeCar", "click InfoWindowsCtrl Yes", "click Garage UPgradeCar", "click InfoWindowsCtrl Yes");
        string show = game.Show();
        Assert.DoesNotContain("Upgrade", show);
        Assert.Contains("\nGarage/Speed/Value fill 0.55\n", show);
        // A click at the top opens no window and the coins stay at 1100, so the three upgrades
        // cost 900 in all.
        game.Do("click Garage UPgradeCar");
        Assert.DoesNotContain("InfoWindowsCtrl/Window", game.Show());
        Assert.Equal(1100, Game.User.money);
    }

    [Fact]
    public void UpgradingWithTooFewCoinsOffersTheShop()
    {
        Game game = new Game(Game.ToGarage);
        // After the Coach purchase only 500 coins remain, which is too few to upgrade the next
        // car, so its level stays 0 and the next Yes answers the shop offer.
        game.Do("click Garage OnRight", "click Garage BuyCar", "click InfoWindowsCtrl Yes", "click Garage OnRight", "click Garage UPgradeCar", "click InfoWindowsCtrl Yes");
        Assert.Equal(0, Car("Car3").currentLevel);
        Assert.Contains("scene Shop\n", game.Do("click InfoWindowsCtrl Yes", "frames 130"));
    }

    [Fact]
    public void RealMoneyAnswersUnpaidAndChangesNothing()
    {
        Game game = new Game(Game.ToGarage);
        // OnFullyUpgrade on an owned car and OnRealMoneyBuy on a locked one each start a purchase
        // named by product id, which the SDK here answers as not paid.
        Assert.Contains("purchase bus1_upgrade: not paid\n", game.Do("click Garage OnFullyUpgrade"));
        Assert.Contains("purchase bus2: not paid\n", game.Do("click Garage OnRight", "click Garage OnRealMoneyBuy"));
        // On the locked Coach, OnFullyUpgrade starts no purchase at all.
        Assert.DoesNotContain("purchase", game.Do("click Garage OnFullyUpgrade"));
        Assert.False(Car("Car2").isunlcok);
        Assert.Equal(0, Car("Car1").currentLevel);
    }

    [Fact]
    public void PaidPurchaseUnlocksALockedCarOrFullyUpgradesAnOwnedOne()
    {
        Game game = new Game(Game.ToGarage);
        // From here on the SDK answers purchases as paid.
        ZallalinSDK.Instance().AnswerPaidForTest();
        game.Do("click Garage OnRight", "click Garage OnRealMoneyBuy");
        Assert.True(Car("Car2").isunlcok);
        // A paid unlock also unlocks each paint and wheel of that car.
        Assert.True(Car("Car2").paint_list.TrueForAll(p => p.isunlcok) && Car("Car2").wheel_list.TrueForAll(w => w.isunlcok));
        // After a real-money purchase, a level starts without the ad line a normal start prints.
        Assert.DoesNotContain("ad\n", game.Do("load ingameDay"));
        // Back in the garage, a paid full upgrade moves the owned first car straight to level 3.
        game.Do("load Garage", "click Garage OnFullyUpgrade");
        Assert.Equal(3, Car("Car1").currentLevel);
        Assert.DoesNotContain("Upgrade", game.Show());
    }

    [Fact]
    public void PaintAndWheelItemsChangeTheShownCar()
    {
        Game game = new Game(Game.ToGarage);
        // WheelClick switches tabs: the Wheel button turns white, the Paint button greys to half
        // brightness and the paint banner is hidden.
        game.Do("click Garage WheelClick");
        Assert.Equal(Color.white.ToString(), GameObject.Find("WheelButton").GetComponent<Image>().color.ToString());
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f).ToString(), GameObject.Find("PaintButton").GetComponent<Image>().color.ToString());
        string show = game.Show();
        Assert.DoesNotContain("PaintBanner", show);
        Assert.Contains("\nGarage/WheelBanner/Wheels/Wheel1B\n", show);
        // Choosing a wheel plays WheelUpdate and stores it as the car's nowwheel.
        Assert.Contains("sound WheelUpdate\n", game.Do("click Wheel1B OnClick"));
        Assert.Equal("Wheel1B", Car("Car1").nowwheel.Key);
        // Paint1B is disabled for this car, so clicking it plays no sound and nowpaint keeps
        // Paint1A.
        Assert.DoesNotContain("sound", game.Do("click Garage PaintClick", "click Paint1B OnClick"));
        Assert.Equal("Paint1A", Car("Car1").nowpaint.Key);
    }

    [Fact]
    public void PlaySavesTheShownCarAndBackGoesToCover()
    {
        Game game = new Game(Game.ToGarage);
        // Play stores the shown car as nowcar even while it is locked, and a reloaded garage opens
        // on that car.
        Assert.Contains("scene LevelSelect\n", game.Do("click Garage OnRight", "click Garage Play", "frames 130"));
        Assert.Equal("Car2", Game.User.nowcar);
        game.Do("load Garage");
        string show = game.Show();
        Assert.Contains("\nGarage/Name \"Coach\"\n", show);
        Assert.Contains("\nGarage/CarLock/Price \"1500\"\n", show);
        Assert.Contains("scene Cover\n", game.Do("click Garage OnBack", "frames 130"));
    }

    [Fact]
    public void DailyBonusShowsUntilTakenToday()
    {
        Game game = new Game(Game.ToGarage);
        // The Daily panel offers 100 coins, and after it is taken and the garage reloads, money
        // reads 2100 and the panel is gone.
        Assert.Contains("\nDaily \"Daily bonus: 100\"\n", game.Show());
        game.Do("click Daily GetBonus", "load Garage");
        Assert.Equal(2100, Game.User.money);
        Assert.DoesNotContain("Daily", game.Show());
    }
}
