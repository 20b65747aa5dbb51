using UnityEngine;
using GameDataEditor;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Garage.
/// </summary>
public class Garage : ZallalinComponent
{
    /// <summary>
    /// The now car.
    /// </summary>
    public int nowCar;
    /// <summary>
    /// The bus space.
    /// </summary>
    public Transform busSpace;
    /// <summary>
    /// The cam point.
    /// </summary>
    public Transform ccamera;
    /// <summary>
    /// The right button.
    /// </summary>
    public Button rightButton;
    /// <summary>
    /// The left button.
    /// </summary>
    public Button leftButton;
    /// <summary>
    /// The right image.
    /// </summary>
    public Image rightImage;
    /// <summary>
    /// The left image.
    /// </summary>
    public Image leftImage;
    /// <summary>
    /// The disable color.
    /// </summary>
    public Color disableColor;
    /// <summary>
    /// The enable color.
    /// </summary>
    public Color enableColor;
    /// <summary>
    /// The car need money.
    /// </summary>
    public Text carNeedMoney;
    public Text CarNeedRealMoneyText;
    /// <summary>
    /// The max speed value.
    /// </summary>
    public float maxSpeedValue;
    /// <summary>
    /// The speed info.
    /// </summary>
    public ImageSlot speedInfo;
    /// <summary>
    /// The max handing value.
    /// </summary>
    public float maxHandingValue;
    /// <summary>
    /// The handing info.
    /// </summary>
    public ImageSlot handingInfo;
    /// <summary>
    /// The upgrade need money.
    /// </summary>
    public Text upgradeNeedMoney;
    /// <summary>
    /// Shows the price of the full upgrade.
    /// </summary>
    public Text fullyUpgradeNeedRealMoneyText;

    /// <summary>
    /// The paints.
    /// </summary>
    public ItemListCtrl paints;
    /// <summary>
    /// The wheels.
    /// </summary>
    public ItemListCtrl wheels;


    private bool isnowPageLock;
    /// <summary>
    /// The cars.
    /// </summary>
    public List<GDECarData> cars = new List<GDECarData>();
    /// <summary>
    /// The car shows.
    /// </summary>
    public List<GameObject> carShows = new List<GameObject>();

    /// <summary>
    /// The daily.
    /// </summary>
    public GameObject daily;

    public string[] carsName;

    public Text motorNameText;

    public Sprite[] carsNameSprite;

    public Image carsNameImage;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // cars follows the order of the "Car" schema keys; carShows, carsName and carsNameSprite
        // are indexed by the same position.
        List<string> keys = Main.Sington().GetKeysBySchema("Car");
        for (int i = 0; i < keys.Count; i++)
        {
            GDECarData car;
            GDEDataManager.DataDictionary.TryGetCustom(keys[i], out car);
            cars.Add(car);
        }
        //创建摩托车
        for (int i = 0; i < cars.Count; i++)
        {
            GameObject temp = (GameObject)GameObject.Instantiate(Resources.Load("ShowBus/" + cars[i].toshow));
            temp.transform.parent = busSpace;
            carShows.Add(temp);
            // If no key matches the saved car, nowCar keeps its inspector value.
            if (cars[i].Key == Main.Sington().GetUserData().nowcar)
            {
                nowCar = i;
            }
            // This check sits inside the loop, so it repeats once per car with the same result.
            if (!DailyBonusCtrl.IsGot())
            {
                daily.SetActive(true);
            }
        }
        // Reset before FreashPage, which then shows the lock when the selected car is locked.
        isnowPageLock = false;
        UITween.SetTweenHide("CarLock");
        FreashPage();
        PaintClick();
        NotificationCenter.DefaultCenter.AddObserver( this, "ChangeColor");
        NotificationCenter.DefaultCenter.AddObserver( this, "ChangeWheel");

    }

    /// <summary>
    /// Play this instance.
    /// </summary>
    public void Play()
    {
        // Saves the selection only when Play is pressed; browsing alone does not change the user's
        // car.
        Main.Sington().GetUserData().nowcar = GetNowCar().Key;
        ChangeScene.StartChange("LevelSelect", 2.0f);
    }

    /// <summary>
    /// Raises the back event.
    /// </summary>
    public void OnBack()
    {
        ChangeScene.StartChange("Cover", 2.0f);
    }

    /// <summary>
    /// Change color
    /// </summary>
    /// <param name="note">Note.</param>
    void ChangeColor(NotificationCenter.Notification note)
    {
        // note.sender must be an ItemBuyButton; any other sender throws on the cast.
        GetNowCar().nowpaint = ((ItemBuyButton)note.sender).data;

        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
        MasterAudio.PlaySound("Paint", 1.0f);
    }

    /// <summary>
    /// Change wheel
    /// </summary>
    /// <param name="note">Note.</param>
    void ChangeWheel(NotificationCenter.Notification note)
    {
        GetNowCar().nowwheel =((ItemBuyButton)note.sender).data;
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
        MasterAudio.PlaySound("WheelUpdate", 1.0f);
    }

    /// <summary>
    /// Gets the now car.
    /// </summary>
    /// <returns>The now car.</returns>
    public GDECarData GetNowCar()
    {
        return cars[nowCar];
    }

    /// <summary>
    /// Freashs the page.
    /// </summary>
    void FreashPage()
    {
        //Left Ctrl
        if (nowCar == 0)
        {
            leftButton.enabled = false;
            leftImage.color = disableColor;
        }
        else
        {
            
            leftButton.enabled = true;
            leftImage.color = enableColor;
          
        }

        //Right Ctrl
        if (nowCar == cars.Count - 1)
        {
            rightButton.enabled = false;
            rightImage.color = disableColor;
        }
        else
        {
            
            rightButton.enabled = true;
            rightImage.color = enableColor;
        }

        // Set Current Model Name
        if (motorNameText != null)
        {
            motorNameText.text = carsName[nowCar];
        }
        if (carsNameImage != null)
        {
            carsNameImage.sprite = carsNameSprite[nowCar];
            carsNameImage.SetNativeSize();
        }


        for (int i = 0; i < carShows.Count; i++)
        {
            carShows[i].SetActive(false);
        }
        carShows[nowCar].SetActive(true);
        
        // Lock Button Image
        if (cars[nowCar].isunlcok)
        {
            // isnowPageLock guards against replaying the show or hide tween when it is already in
            // that state.
            if (isnowPageLock)
            {
                 UITween.HideTween("CarLock");
                 isnowPageLock = false;
            }
        }
        else
        {
            if (!isnowPageLock)
            {
                 UITween.ShowTween("CarLock");
                 isnowPageLock = true;
            }
        }
        
        paints.CreatList(cars[nowCar].paint_list);
        wheels.CreatList(cars[nowCar].wheel_list);


        //Car需求金钱
        carNeedMoney.text = string.Empty + cars[nowCar].money;
        CarNeedRealMoneyText.text = "$" + GetNowCar().realmoney;


        //升级需求金钱
        upgradeNeedMoney.text = string.Empty + GetNowCar().upgradeMoney;
        fullyUpgradeNeedRealMoneyText.text = "$" + GetNowCar().fullyUpgradePrice;
        //Speed
        float maxspeedPerLevel = GetNowCar().maxSpeed + GetNowCar().speedAdd * GetNowCar().maxLevel;
        float nowspeedPerLevel = GetNowCar().maxSpeed + GetNowCar().speedAdd * GetNowCar().currentLevel;
        speedInfo.Init(maxSpeedValue,maxspeedPerLevel);
        speedInfo.FreshInfo(nowspeedPerLevel);


        //Handing
        float maxHandingPerLevel = GetNowCar().maxHanding + GetNowCar().handingAdd * GetNowCar().maxLevel;
        float nowHandingPerLevel = GetNowCar().maxHanding + GetNowCar().handingAdd * GetNowCar().currentLevel;
        handingInfo.Init(maxHandingValue, maxHandingPerLevel);
        handingInfo.FreshInfo(nowHandingPerLevel);

        //Process
        if (GetNowCar().currentLevel >= GetNowCar().maxLevel)
        {
            UITween.HideTween("Upgrade");
        }
        else
        {
            UITween.ShowTween("Upgrade");
        }
    }

    /// <summary>
    /// Buy the car with real money
    /// </summary>
    public void OnRealMoneyBuy()
    {
        ZallalinSDK.Instance().BillItem(this, GetNowCar().payKey);
    }




    /// <summary>
    /// UPs the grade car.
    /// </summary>
    public void UPgradeCar()
    {
        if (GetNowCar().currentLevel<GetNowCar().maxLevel)
        {
            // "UPgradeCarYes" names the method called on this object when the dialog is confirmed.
            InfoWindowsCtrl.AddInfo(gameObject, "Do you wanna upgrade this BUS?", "UPgradeCarYes",false,string.Empty);
        }
    }

    /// <summary>
    /// UPgradeS the car yes.
    /// </summary>
    void UPgradeCarYes()
    {
        // Coins are checked against this car's upgrade cost before deducting, so money never goes
        // below zero here.
        if (Main.Sington().GetUserData().money>=cars[nowCar].upgradeMoney)
        {
            Main.Sington().GetUserData().money-=cars[nowCar].upgradeMoney;
            GetNowCar().currentLevel++;
            FreashPage();
            MasterAudio.PlaySound("upgrade", 1.0f);
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you want to buy some?", "GoShop",false,string.Empty);
        }
    }

    /// <summary>
    /// Fully upgrade the car with real money
    /// </summary>
    public void OnFullyUpgrade()
    {
        // Fully upgrading requires the car to be owned, which lets BuySucceeded tell the two
        // purchases apart.
        if (GetNowCar().isunlcok) 
        { 
            ZallalinSDK.Instance().BillItem(this, GetNowCar().fullyUpgradePurchaseID);
        }
    }

    /// <summary>
    /// Buying SucceedCallBack
    /// </summary>
    public override void BuySucceeded()
    {
        // One callback serves both purchases: a locked car means the bus was bought, otherwise the
        // full upgrade was.
        if (!GetNowCar().isunlcok)
        {
            // Buying with real money also unlocks every paint and wheel of this car, unlike buying
            // with coins.
            GetNowCar().isunlcok = true;
            for (int i = 0; i < GetNowCar().paint_list.Count; i++)
            {
                GetNowCar().paint_list[i].isunlcok = true;
            }
            for (int i = 0; i < GetNowCar().wheel_list.Count; i++)
            {
                GetNowCar().wheel_list[i].isunlcok = true;
            }
            ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
            MasterAudio.PlaySound("Buy", 1.0f);
        }
        else
        {
            GetNowCar().currentLevel = GetNowCar().maxLevel;
            MasterAudio.PlaySound("upgrade", 1.0f);
        }
        FreashPage();
    }


    /// <summary>
    /// Buy the car with Modenmoney
    /// </summary>
    public void BuyCar()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "Do you wanna buy this BUS?", "BuyCarYes",false,string.Empty);

    }

    /// <summary>
    /// Buy the car.
    /// </summary>
    void BuyCarYes()
    {
        if ((Main.Sington().GetUserData().money>=cars[nowCar].money))
        {
            Main.Sington().GetUserData().money -= cars[nowCar].money;
            cars[nowCar].isunlcok = true;
            FreashPage();
            MasterAudio.PlaySound("Buy", 1.0f);
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you want to buy some?", "GoShop",false,string.Empty);
        }
    }



    void GoShop(){
        ChangeScene.StartChange("Shop", 2.0f);
    }

    /// <summary>
    /// Raises the left event.
    /// </summary>
    public void OnLeft()
    {
        // Clamped to 0 so a disabled-button tap cannot index below the list.
        nowCar--;
        if (nowCar<0)
        {
            nowCar = 0;
        }
        FreashPage();
    }

    /// <summary>
    /// Raises the right event.
    /// </summary>
    public void OnRight()
    {
        nowCar++;
        // Clamped to the last car for the same reason.
        if (nowCar==cars.Count)
        {
            nowCar--;
        }
        FreashPage();
    }

    


    public void PaintClick()
    {
        UITween.ShowTween("PaintBanner");
        UITween.HideTween("WheelBanner");
        // Finds the buttons by name each call, so the scene must contain objects named PaintButton
        // and WheelButton.
        GameObject.Find("PaintButton").GetComponent<Image>().color = Color.white;
        GameObject.Find("WheelButton").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
    }

    public void WheelClick()
    {
        UITween.HideTween("PaintBanner");
        UITween.ShowTween("WheelBanner");
        GameObject.Find("WheelButton").GetComponent<Image>().color = Color.white;
        GameObject.Find("PaintButton").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
    }

    void Update()
    {
    }
}
