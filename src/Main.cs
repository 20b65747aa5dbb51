using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// The game's data: loaded on first use, read through the data editor.
/// </summary>
public class Main
{
    static Main instance;

    public static Main Sington()
    {
        if (instance == null)
        {
            GDEDataManager.Init("gde_data");
            instance = new Main();
        }
        return instance;
    }

    public GDEUserData GetUserData()
    {
        GDEUserData user;
        GDEDataManager.DataDictionary.TryGetCustom("User", out user);
        return user;
    }

    public List<string> GetKeysBySchema(string schema)
    {
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema(schema, out keys);
        return keys;
    }

    /// <summary>
    /// The data of level n, null where there is none.
    /// </summary>
    public GDELevelDataData GetNowLevelData(int n)
    {
        GDELevelDataData level;
        GDEDataManager.DataDictionary.TryGetCustom("Level" + n, out level);
        return level;
    }
}
