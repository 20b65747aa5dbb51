using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// A bus of the garage, schema "Car".
    /// </summary>
    public class GDECarData
    {
        public string Key;
        public string toshow;
        public bool isunlcok;
        public int money;
        public float realmoney;
        public string payKey;
        public int upgradeMoney;
        public float fullyUpgradePrice;
        public string fullyUpgradePurchaseID;
        public int currentLevel;
        public int maxLevel;
        public float maxSpeed;
        public float speedAdd;
        public float maxHanding;
        public float handingAdd;
        public List<GDEItemData> paint_list;
        public List<GDEItemData> wheel_list;
        public GDEItemData nowpaint;
        public GDEItemData nowwheel;
    }

    /// <summary>
    /// A paint or a wheel, schema "Item".
    /// </summary>
    public class GDEItemData
    {
        public string Key;
        public bool isunlcok;
    }

    /// <summary>
    /// The player, entry "User".
    /// </summary>
    public class GDEUserData
    {
        public int money;
        public string nowcar;
        public int nowlevel;
        public bool isDayTime;
    }

    /// <summary>
    /// A level, entry "Level" + its number.
    /// </summary>
    public class GDELevelDataData
    {
        public bool isunlcok;
        public float Time;
        public List<int> peopleCount;
        public int peopleAwardRatio;
        public float g1st;
        public float g2st;
        public float g3st;
        public int nowStars;
        public int money;
    }
}
