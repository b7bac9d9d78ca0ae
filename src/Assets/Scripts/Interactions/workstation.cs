/*
 * Runs a crafting station: OpenWorkstation fills the shared workstationUI with this station's
 * recipes, binds its craft button to Craft and frees the cursor. Craft checks the player's
 * Inventory for the selected recipe and, when enough is held, tells the UI to animate and starts
 * WaitCraft, which after the recipe's delay removes the ingredients and adds the result. Close,
 * Escape and ButtClose restore the cursor, player control and HUD, and stop coroutines, which
 * cancels a craft still waiting. Start must have run first, since it caches the UI, inventory and
 * audio source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class workstation : MonoBehaviour
{
    public recipe[] recipe;
    private workstationUI UI;
    [HideInInspector]
    public Inventory inven;
    private int SelectedID;
    private AudioSource _AU;
    [HideInInspector]
    public bool Open;
    void Start()
    {
        UI = FindObjectOfType<workstationUI>().GetComponent<workstationUI>();
        inven = FindObjectOfType<Inventory>().GetComponent<Inventory>();
        _AU = FindObjectOfType<Hands>().hands.GetComponent<AudioSource>();
    }
    public void OpenWorkstation()
    {
        Open = true;
        // The UI routes recipe cell clicks back through work, so it must point at this station
        // before DisplayRecipes builds the cells.
        UI.work = GetComponent<workstation>();
        UI.DisplayCraftPanel();
        for (int i = 0; i < recipe.Length; i++)
        {
            UI.DisplayRecipes(recipe[i], i);
        }
        // Selects the first recipe, so recipe must not be empty.
        UI.DisplayNeedCraftItems(recipe[0]);
        SelectedID = 0;

        // Clearing first keeps the shared button from also firing another station's Craft.
        UI.Craftbutton.onClick.RemoveAllListeners();
        UI.Craftbutton.onClick.AddListener(Craft);

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        inven.DownPanel.SetActive(false);
        inven.Point.SetActive(false);
        inven.Player.enabled = false;
        Inventory.AnotherPanelOpen = true;
    }
    public void SelectRecipe(int id)
    {
        UI.DisplayNeedCraftItems(recipe[id]);
        SelectedID = id;
    }
    /// <summary>
    /// Totals, for each needed entry, every inventory stack whose id matches the main item or any
    /// alternate, pooled into one count; e.g. NeedCount 5 with 3 of the main item and 4 of an
    /// alternate gives 7, so the check passes. Fails if any single entry falls short.
    /// </summary>
    public void Craft()
    {
        int[] HowMuchItemNeed = new int[recipe[SelectedID].needItems.Length];
        bool succses = true;
        for (int i = 0; i < recipe[SelectedID].needItems.Length; i++)
        {
            for (int j = 0; j < inven.item.Count; j++)
            {
                if (inven.item[j].id == recipe[SelectedID].needItems[i].needItem.id)
                {
                    HowMuchItemNeed[i] += inven.item[j].countItem;
                }
                else
                {
                    for (int j1 = 0; j1 < recipe[SelectedID].needItems[i].AnotherItems.Length; j1++)
                    {
                        if (inven.item[j].id == recipe[SelectedID].needItems[i].AnotherItems[j1].id)
                        {
                            HowMuchItemNeed[i] += inven.item[j].countItem;
                        }
                    }
                }

            }
        }
        for (int i = 0; i < HowMuchItemNeed.Length; i++)
        {
            if (HowMuchItemNeed[i] < recipe[SelectedID].needItems[i].NeedCount)
            {
                succses = false;
                break;
            }
        }
        UI.DisplayCraft(succses, recipe[SelectedID]);
        if (succses)
            StartCoroutine(WaitCraft(recipe[SelectedID]));
    }
    /// <summary>
    /// Waits SecondsToCraft before touching the inventory, so closing the station during that time
    /// cancels the craft with nothing consumed or added.
    /// </summary>
    IEnumerator WaitCraft(recipe Recipe)
    {
        if (Recipe.CraftSound != null)
            _AU.PlayOneShot(Recipe.CraftSound);
        yield return new WaitForSeconds(Recipe.SecondsToCraft);
        int[] HowMuchItemNeed = new int[Recipe.needItems.Length];
        for (int i = 0; i < HowMuchItemNeed.Length; i++)
        {
            HowMuchItemNeed[i] = Recipe.needItems[i].NeedCount;
        }

        for (int j = 0; j < Recipe.needItems.Length; j++)
        {
            // Entries marked DontRecycleItem are required but never consumed.
            if (!Recipe.needItems[j].DontRecycleItem)
            {
                List<ChachedRemovedCraftItem> CachedItems = new List<ChachedRemovedCraftItem>();
                for (int i = 0; i < inven.item.Count; i++)
                {
                    if (inven.item[i].id == Recipe.needItems[j].needItem.id)
                    {
                        CachedItems.Add(new ChachedRemovedCraftItem(i, inven.item[i].itemDmg.Damage));
                    }
                    else
                    {
                        for (int j1 = 0; j1 < Recipe.needItems[j].AnotherItems.Length; j1++)
                        {
                            if (inven.item[i].id == Recipe.needItems[j].AnotherItems[j1].id)
                            {
                                CachedItems.Add(new ChachedRemovedCraftItem(i, inven.item[i].itemDmg.Damage));
                            }
                        }
                    }

                }
                // Bubble sort into descending Amount, which holds each stack's itemDmg.Damage, so
                // the last cached entry, taken first below, has the lowest value.
                for (int i = 0; i < CachedItems.Count; i++)
                {
                    for (int j1 = 0; j1 < CachedItems.Count; j1++)
                    {
                        if (j1 + 1 != CachedItems.Count)
                            if (CachedItems[j1 + 1].Amount > CachedItems[j1].Amount)
                            {
                                ChachedRemovedCraftItem swap = new ChachedRemovedCraftItem(CachedItems[j1].itemIndex, CachedItems[j1].Amount);
                                CachedItems[j1] = CachedItems[j1 + 1];
                                CachedItems[j1 + 1] = swap;
                            }
                    }
                }

                // Consumes from the last cached stack: a larger stack is reduced and the loop
                // stops; otherwise the whole stack is replaced with a new Item and the remainder
                // carried on, e.g. needing 5 from stacks of 3 then 10 clears the 3 and leaves the
                // 10 at 8.
                for (int i = 0; i < inven.item.Count; i++)
                {
                    if (inven.item[CachedItems[CachedItems.Count - 1].itemIndex].countItem > HowMuchItemNeed[j])
                    {
                        inven.item[CachedItems[CachedItems.Count - 1].itemIndex].countItem -= HowMuchItemNeed[j];
                        inven.DisplayItems();
                        HowMuchItemNeed[j] = 0;
                        break;
                    }
                    else
                    {
                        if (inven.item[CachedItems[CachedItems.Count - 1].itemIndex].countItem <= HowMuchItemNeed[j])
                        {
                            HowMuchItemNeed[j] -= inven.item[CachedItems[CachedItems.Count - 1].itemIndex].countItem;
                            inven.item[CachedItems[CachedItems.Count - 1].itemIndex] = new Item();
                            inven.DisplayItems();
                            CachedItems.RemoveAt(CachedItems.Count - 1);
                            if (HowMuchItemNeed[j] == 0)
                                break;
                        }
                    }
                }
            }
        }
        // Rebuilds the recipe list so its colours reflect the reduced inventory, then grants
        // CountCraftItem of the result.
        inven.hands.DeleteAllinHands();
        UI.DeleteRecipes();
        for (int i = 0; i < recipe.Length; i++)
        {
            UI.DisplayRecipes(recipe[i], i);
        }
        UI.DisplayNeedCraftItems(Recipe);
        inven.AddItem(Recipe.CraftItem, true, Recipe.CountCraftItem);
        StopAllCoroutines();
    }

    private void Update()
    {
        if (Open)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }
    }
    public void Close()
    {
        Open = false;
        SelectedID = 0;
        UI.Close();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        StopAllCoroutines();
        inven.Player.enabled = true;
        Inventory.AnotherPanelOpen = false;
        inven.Point.SetActive(true);
        inven.DownPanel.SetActive(true);
    }

    /// <summary>
    /// Closes every workstation in the scene, not only this one, then restores player control and
    /// the HUD.
    /// </summary>
    public void ButtClose()
    {
        workstation[] work = FindObjectsOfType<workstation>();
        for (int i = 0; i < work.Length; i++)
        {
            work[i].Open = false;
            work[i].StopAllCoroutines();
        }
        inven.Player.enabled = true;
        Inventory.AnotherPanelOpen = false;
        inven.Point.SetActive(true);
        inven.DownPanel.SetActive(true);
        Cursor.visible = false;
        UI.Close();
        Cursor.lockState = CursorLockMode.Locked;
    }

}
/// <summary>
/// Pairs an inventory index with the value used to order stacks for consumption.
/// </summary>
public class ChachedRemovedCraftItem
{
    public int itemIndex;
    public int Amount;
    public ChachedRemovedCraftItem(int index, int amount)
    {
        itemIndex = index;
        Amount = amount;
    }
}
