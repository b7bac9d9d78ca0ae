/*
 * Draws the crafting panel for whichever workstation is stored in work: a clickable cell per
 * recipe with ingredient icons coloured by availability, a detail list of counts for the selected
 * recipe, a progress slider while crafting and a timed error message. Availability is recounted
 * from the Inventory's items on every draw, so the workstation redraws after each craft. The
 * slider runs in Update for SecondsToCraft of game time alongside the workstation's own wait, and
 * the closed flag lets Close stop it early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
public class workstationUI : MonoBehaviour
{
    [SerializeField] private GameObject CraftPanel;
    [Header("Craft")]
    [SerializeField] private Image CraftIcon;
    [SerializeField] private Text NameIcon;
    [SerializeField] private Slider CraftSlider;
    [Header("Errors")]
    [SerializeField] private Text ErrorText;
    [Header("Parents")]
    [SerializeField] private Transform RecipeParent;
    [SerializeField] private Transform NeedItemParent;
    [Header("Prefabs")]
    [SerializeField] private GameObject CraftCell;
    [SerializeField] private GameObject NeedItem;
    [SerializeField] private GameObject NeedItemCraft;
    [Header("Colors")]
    [SerializeField] private Color AcceptColor;
    [SerializeField] private Color ErrorColor;
    bool SliderUp;
    bool closed;
    public Button Craftbutton;
    public workstation work;

    public void DisplayCraftPanel()
    {
        CraftPanel.SetActive(true);
        // Stops a pending error-text timer left from the last session.
        StopAllCoroutines();
        closed = false;
    }
    /// <summary>
    /// Resets the slider, button and error text and destroys all generated cells so the next open
    /// starts empty.
    /// </summary>
    public void Close()
    {
        CraftPanel.SetActive(false);
        StopAllCoroutines();
        ErrorText.text = null;
        CraftSlider.value = 0;
        Craftbutton.interactable = true;
        DeleteAll();
        closed = true;
    }
    /// <summary>
    /// Requires work and work.inven to be set. The cell prefab holds the name text at child 0, the
    /// icon at child 1 and the ingredient container at child 2/0/0.
    /// </summary>
    public void DisplayRecipes(recipe Recipe, int index)
    {

        int[] HowMuchItemNeed = new int[Recipe.needItems.Length];
        for (int i = 0; i < HowMuchItemNeed.Length; i++)
        {
            HowMuchItemNeed[i] = Recipe.needItems[i].NeedCount;
        }
        Item Craftitem = Recipe.CraftItem;
        int[] NowItem = new int[HowMuchItemNeed.Length];
        GameObject Item = Instantiate(CraftCell, RecipeParent);
        Item.transform.GetChild(0).GetComponent<Text>().text = Craftitem.nameItem;
        Item.transform.GetChild(1).GetComponent<Image>().sprite = Craftitem.Icon;
        EventTrigger trigger = Item.AddComponent<EventTrigger>();
        var pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerClick;
        // index is the recipe's array position, passed back to work.SelectRecipe.
        pointerDown.callback.AddListener((data) => { work.SelectRecipe(index); });
        trigger.triggers.Add(pointerDown);
        for (int i = 0; i < Recipe.needItems.Length; i++)
        {
            GameObject NItem = Instantiate(NeedItem, Item.transform.GetChild(2).GetChild(0).GetChild(0));
            for (int j = 0; j < work.inven.item.Count; j++)
            {
                if (work.inven.item[j].id == Recipe.needItems[i].needItem.id)
                {
                    NowItem[i] += work.inven.item[j].countItem;
                }
            }
            // AcceptColor when the held count of the main item alone reaches NeedCount.
            if (NowItem[i] >= HowMuchItemNeed[i])
            {
                NItem.GetComponent<Image>().color = AcceptColor;
            }
            else
            {
                NItem.GetComponent<Image>().color = ErrorColor;
            }
            NItem.transform.GetChild(1).GetComponent<Text>().text = HowMuchItemNeed[i].ToString();
            NItem.transform.GetChild(0).GetComponent<Image>().sprite = Recipe.needItems[i].needItem.Icon;
            // Each alternate gets its own icon judged only on its own count, while
            // workstation.Craft pools the main item and alternates; e.g. NeedCount 5 with 3 main
            // and 4 alternate colours both icons with ErrorColor, yet Craft counts 7.
            for (int j = 0; j < Recipe.needItems[i].AnotherItems.Length; j++)
            {
                GameObject AnotherNItem = Instantiate(NeedItem, Item.transform.GetChild(2).GetChild(0).GetChild(0));
                NowItem[i] = 0;
                for (int b = 0; b < work.inven.item.Count; b++)
                {
                    if (work.inven.item[b].id == Recipe.needItems[i].AnotherItems[j].id)
                    {
                        NowItem[i] += work.inven.item[b].countItem;
                    }
                }
                if (NowItem[i] >= HowMuchItemNeed[i])
                {
                    AnotherNItem.GetComponent<Image>().color = AcceptColor;
                }
                else
                {
                    AnotherNItem.GetComponent<Image>().color = ErrorColor;
                }
                AnotherNItem.transform.GetChild(1).GetComponent<Text>().text = HowMuchItemNeed[i].ToString();
                AnotherNItem.transform.GetChild(0).GetComponent<Image>().sprite = Recipe.needItems[i].AnotherItems[j].Icon;
            }

        }
    }

    /// <summary>
    /// Clears the detail list and shows the result's icon, its name with the craft count, then one
    /// "COUNT:held/needed" row per needed item and per alternate, alternates with a yellow name.
    /// </summary>
    public void DisplayNeedCraftItems(recipe Recipe)
    {
        for (int i = 0; i < NeedItemParent.childCount; i++)
        {
            Destroy(NeedItemParent.GetChild(i).gameObject);
        }
        int[] HowMuchItemNeed = new int[Recipe.needItems.Length];
        for (int i = 0; i < HowMuchItemNeed.Length; i++)
        {
            HowMuchItemNeed[i] = Recipe.needItems[i].NeedCount;
        }
        Item CraftItem = Recipe.CraftItem;
        CraftIcon.sprite = CraftItem.Icon;
        NameIcon.text = CraftItem.nameItem + " x" + Recipe.CountCraftItem.ToString();
        // Looks the Inventory up on each call rather than through work.inven.
        Inventory invenUI = FindObjectOfType<Inventory>();
        for (int i = 0; i < Recipe.needItems.Length; i++)
        {
            int NowItem = 0;

            for (int j = 0; j < invenUI.item.Count; j++)
            {
                if (invenUI.item[j].id == Recipe.needItems[i].needItem.id)
                {
                    NowItem += invenUI.item[j].countItem;
                }
            }
            GameObject NItem = Instantiate(NeedItemCraft, NeedItemParent);
            NItem.transform.GetChild(0).GetComponent<Image>().sprite = Recipe.needItems[i].needItem.Icon;
            NItem.transform.GetChild(1).GetComponent<Text>().text = Recipe.needItems[i].needItem.nameItem;
            NItem.transform.GetChild(2).GetComponent<Text>().text = "COUNT:" + NowItem.ToString() + "/" + HowMuchItemNeed[i].ToString();
            for (int j = 0; j < Recipe.needItems[i].AnotherItems.Length; j++)
            {
                int AnotherItem = 0;
                for (int j1 = 0; j1 < invenUI.item.Count; j1++)
                {
                    if (invenUI.item[j1].id == Recipe.needItems[i].AnotherItems[j].id)
                    {
                        AnotherItem += invenUI.item[j1].countItem;
                    }
                }
                GameObject AnotherItemNItem = Instantiate(NeedItemCraft, NeedItemParent);
                AnotherItemNItem.transform.GetChild(0).GetComponent<Image>().sprite = Recipe.needItems[i].AnotherItems[j].Icon;
                AnotherItemNItem.transform.GetChild(1).GetComponent<Text>().text = Recipe.needItems[i].AnotherItems[j].nameItem;
                AnotherItemNItem.transform.GetChild(1).GetComponent<Text>().color = Color.yellow;
                AnotherItemNItem.transform.GetChild(2).GetComponent<Text>().text = "COUNT:" + AnotherItem.ToString() + "/" + HowMuchItemNeed[i].ToString();

            }
        }
    }

    /// <summary>
    /// Success starts the progress slider; failure shows the error text for two seconds.
    /// </summary>
    public void DisplayCraft(bool succses, recipe Recipe)
    {
        if (succses)
        {
            StartCoroutine(CraftUI(Recipe));
        }
        else
        {
            StartCoroutine(CraftUIError());
        }
    }
    /// <summary>
    /// Only prepares the slider and sets SliderUp; Update does the filling.
    /// </summary>
    IEnumerator CraftUI(recipe Recipe)
    {
        Craftbutton.interactable = false;
        CraftSlider.gameObject.SetActive(true);
        CraftSlider.value = 0;
        CraftSlider.maxValue = Recipe.SecondsToCraft;
        SliderUp = true;
        yield break;
    }
    private void Update()
    {
        if (SliderUp)
        {
            // Adds elapsed seconds, so with maxValue set to SecondsToCraft the bar fills in that
            // time, e.g. 3 seconds at 60 frames per second is about 180 frames.
            CraftSlider.value += 1 * Time.deltaTime;
            // Set by Close, ending the animation when the panel was shut mid-craft.
            if (closed)
            {
                SliderUp = false;
                Craftbutton.interactable = true;
                CraftSlider.gameObject.SetActive(false);
            }
            if (CraftSlider.value >= CraftSlider.maxValue)
            {
                SliderUp = false;
                Craftbutton.interactable = true;
                CraftSlider.gameObject.SetActive(false);
            }
        }
    }
    IEnumerator CraftUIError()
    {
        ErrorText.text = "Not enough materials";
        yield return new WaitForSeconds(2);
        ErrorText.text = null;
    }
    /// <summary>
    /// Clears both the detail list and the recipe cells; DeleteRecipes clears only the cells so a
    /// workstation can rebuild them while the details stay.
    /// </summary>
    public void DeleteAll()
    {
        for (int i = 0; i < NeedItemParent.childCount; i++)
        {
            Destroy(NeedItemParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < RecipeParent.childCount; i++)
        { 
            Destroy(RecipeParent.GetChild(i).gameObject);
        }
    }
    public void DeleteRecipes()
    {
        for (int i = 0; i < RecipeParent.childCount; i++)
        {
            Destroy(RecipeParent.GetChild(i).gameObject);
        }
    }

}
