/*
 * Carries out the context actions for one inventory slot, chosen through SavedIndex: dropping part
 * of a stack, splitting a stack into a free slot, and equipping or unequipping. SavedIndex has to
 * be set before any action runs. Drop and Divide first size DivideSlider to that slot's count and
 * show it. While LeftShift is held they stop there, leaving the slider open so an amount can be
 * picked; a later call without Shift applies it. After changing items the methods redraw the
 * inventory and rerun quest checks where needed, then hide the panel and set the slider back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
public class AnswerPanel : MonoBehaviour
{
    [SerializeField]
    Inventory inven;
    [SerializeField]
    GameObject answerPanel;
    [SerializeField]
    GameObject SliderObject;
    [SerializeField]
    Slider DivideSlider;
    [SerializeField]
    TextMeshProUGUI SliderText;
    /// <summary>
    /// Index into inven.item and also into the slot children under inven.inventory's first child;
    /// both are read at the same position.
    /// </summary>
    public int SavedIndex;
    public void Drop()
    {
        SliderSet();
        if (Input.GetKey(KeyCode.LeftShift))
        { 
            return;
        }
        // maxValue equals the stack count, so a value of 1 means a single item. It is deleted
        // directly, without reading the slider.
        if (DivideSlider.maxValue == 1)
        {
            inven.inventory.transform.GetChild(0).GetChild(SavedIndex).GetComponent<currentItem>().Deleteing(1);
            answerPanel.SetActive(false);
            inven.QuestMag.CheckQuests(false);
            SliderObject.SetActive(false);
        }
        else
        {
            if (inven.item[SavedIndex].id != 0)
            {
                if (inven.item[SavedIndex].countItem > 1)
                {
                    // A slider value of 1 deletes one item. Otherwise the slider value is passed
                    // on as the amount: a value of 4 on a stack of 10 calls Deleteing(4).
                    if (DivideSlider.value == 1)
                    {
                        inven.inventory.transform.GetChild(0).GetChild(SavedIndex).GetComponent<currentItem>().Deleteing(1);
                        inven.QuestMag.CheckQuests(false);
                    }
                    else if (DivideSlider.value != 1)
                    {
                        inven.inventory.transform.GetChild(0).GetChild(SavedIndex).GetComponent<currentItem>().Deleteing((int)DivideSlider.value);
                        inven.QuestMag.CheckQuests(false);
                    }
                    inven.DisplayItems();
                }
            }
            // The slider is set back to 1 so the next Drop or Divide starts from one item.
            DivideSlider.value = 1;
            SliderObject.SetActive(false);
            answerPanel.SetActive(false);
            inven.QuestMag.CheckQuests(false);
        }
    }
    void SliderSet()
    {
        SliderObject.SetActive(true);
        // The slider's upper bound is the stack size, so the amount picked cannot exceed what the
        // slot holds.
        DivideSlider.maxValue = inven.item[SavedIndex].countItem;
        SliderTextChange();
    }
    public void SliderTextChange()
    {
        SliderText.text = DivideSlider.value.ToString() + "/" + DivideSlider.maxValue.ToString();
    }
    public void Divide()
    {
        SliderSet();
        if (Input.GetKey(KeyCode.LeftShift))
        {
            return;
        }
        if (DivideSlider.maxValue == 1)
        {
            SliderObject.SetActive(false);
        }
        else
        {
            if (inven.item[SavedIndex].id != 0)
            {
                // A split needs a stack of at least 2 and at least one empty (id 0) slot. If
                // either is missing, nothing moves, but the panel still closes.
                if (inven.item[SavedIndex].countItem > 1 && inven.item.Exists(x => x.id == 0))
                {
                    Item DivideItem = new Item();
                    Item item = inven.item[SavedIndex];
                    // A slider value of 1 means an even split. For a count of 7, the new stack
                    // gets 3 (7/2 rounded down) and the original keeps 4.
                    if (DivideSlider.value == 1)
                    {
                        DivideItem.SetPropertis(item);
                        DivideItem.countItem = item.countItem / 2;
                        item.countItem = item.countItem - (item.countItem / 2);
                    }
                    else if (DivideSlider.value != 1)
                    {
                        // The new stack copies the source's properties through SetPropertis, and
                        // then only its count is replaced with the chosen amount.
                        DivideItem.SetPropertis(item);
                        DivideItem.countItem = (int)DivideSlider.value;
                        if (DivideSlider.value == DivideSlider.maxValue)
                        {
                            inven.item[SavedIndex] = new Item();
                        }
                        else
                        {
                            item.countItem = item.countItem - (int)DivideSlider.value;
                        }
                    }
                    // The search runs from the end, so the split-off stack lands in the last empty
                    // slot.
                    for (int i = inven.item.Count - 1; i >= 0; i--)
                    {
                        if (inven.item[i].id == 0)
                        {
                            inven.item[i] = DivideItem;
                            break;
                        }
                    }
                    inven.DisplayItems();
                }
            }
            answerPanel.SetActive(false);
            SliderObject.SetActive(false);
            DivideSlider.value = 1;
        }
    }
    public void Eqiup()
    {
        if (inven.item[SavedIndex].id != 0)
        {
            // Equipping an item that is already equipped runs UnEquip first, so its RightEvent
            // fires before LeftEvent fires again below.
            if (inven.item[SavedIndex].Equiped == true)
            {
                UnEquip();
            }
           // Every other equipped item loses Equiped unless AlwaysEquip is set, so at most one
           // ordinary item stays equipped alongside the always-equipped ones.
           for (int i = 0;i < inven.item.Count;i ++)
            {
                if (inven.item[i].Equiped == true && inven.item[i].AlwaysEquip == false)
                {
                    inven.item[i].Equiped = false;
                }
            }
            inven.item[SavedIndex].Equiped = true;
            inven.item[SavedIndex].LeftEvent.Invoke();
            inven.ChecksSelectedItem();
        }
        answerPanel.SetActive(false);
    }
    public void UnEquip()
    {
        if (inven.item[SavedIndex].id != 0)
        {
            inven.item[SavedIndex].RightEvent.Invoke();
            inven.item[SavedIndex].Equiped = false;
            inven.ChecksSelectedItem();
        }
        answerPanel.SetActive(false);
    }
    public void ClosePanel()
    {
        answerPanel.SetActive(false);
        SliderObject.SetActive(false);
        // Resetting both the bound and the value to 1 means a cancelled choice leaves no amount
        // behind for the next action.
        DivideSlider.maxValue = 1;
        DivideSlider.value = 1;
    }
}
