using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// A list of paints or wheels, one button an item.
/// </summary>
public class ItemListCtrl : MonoBehaviour
{
    public GameObject itemPrefab;
    /// <summary>
    /// Posted when an unlocked item is clicked.
    /// </summary>
    public string notificationName;

    public void CreatList(List<GDEItemData> items)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < items.Count; i++)
        {
            ItemBuyButton button = Instantiate(itemPrefab).GetComponent<ItemBuyButton>();
            button.name = items[i].Key;
            button.transform.SetParent(transform, false);
            button.Init(this, items[i]);
        }
    }
}
