using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item of a list; a locked one can't be clicked.
/// </summary>
public class ItemBuyButton : MonoBehaviour
{
    public GDEItemData data;
    ItemListCtrl list;

    public void Init(ItemListCtrl list, GDEItemData data)
    {
        this.list = list;
        this.data = data;
        GetComponent<Button>().enabled = data.isunlcok;
    }

    public void OnClick()
    {
        if (data.isunlcok)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, list.notificationName);
        }
    }
}
