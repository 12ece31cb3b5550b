/*
 * Loads the item and pet tables from text resources on first use; each getter calls LoadIfNeeded
 * before reading from ItemDB. The language in LocalSettings chooses the file: CH and EN have their
 * own variants, and any other language uses the default file.
 */
using UnityEngine;
using DalleRix;
using System.Collections.Generic;

public static class ItemTable
{
    public static ItemDB.ItemData GetItemData(int itemId)
    {
        LoadIfNeeded();
        return ItemDB.GetItemData(itemId);
    }
    
    public static List<ItemDB.ItemData> GetItemDatas(ItemDB.eItemType itemType)
    {
        LoadIfNeeded();
        return ItemDB.GetItemDatas(itemType);
    }

    public static List<ItemDB.ItemData> GetItemDatas()
    {
        LoadIfNeeded();
        return ItemDB.GetItemDatas();
    }

    /// <summary>
    /// Each table is checked separately, so an item table that is already loaded does not stop the
    /// pet table from loading.
    /// </summary>
    public static void LoadIfNeeded()
    {
        if (false == ItemDB.IsLoaded())
        {
            TextAsset itemtxt = null;
            if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
            {
                itemtxt = Resources.Load("txt/itemdata_ch") as TextAsset;
            }
            else if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
            {
                itemtxt = Resources.Load("txt/itemdata_en") as TextAsset;
            }
            else
            {
                itemtxt = Resources.Load("txt/itemdata") as TextAsset;
            }
            ItemDB.Load(itemtxt.text);
        }

        if (false == PetDB.IsLoaded())
        {
            TextAsset itemtxt = null;
            if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
            {
                itemtxt = Resources.Load("txt/petdata_ch") as TextAsset;
            }
            else if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
            {
                itemtxt = Resources.Load("txt/petdata_en") as TextAsset;
            }
            else
            {
                itemtxt = Resources.Load("txt/petdata") as TextAsset;
            }
            PetDB.Load(itemtxt.text);

            // PetManager.Init runs only right after the pet table has been loaded.
            PetManager.Init();
        }
    }
}
