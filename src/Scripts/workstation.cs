/*
 * Serializable crafting data. A recipe lists the needed items with counts and alternatives, along
 * with the craft time, output item, output count and sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class recipe
{
    public RecipeNeedItem[] needItems;

    public int SecondsToCraft;

    public int CountCraftItem = 1;
    public Item CraftItem;

    public AudioClip CraftSound;
}

[Serializable]
public class RecipeNeedItem
{
    public Item needItem;

    public Item[] AnotherItems;

    public bool DontRecycleItem;

    public int NeedCount;
}
