/*
 * Holds the sell slots and the sale total. Awake fills every slot with an empty Item, and
 * CheckMoney sums price times count over all slots and redraws through SellUI. OpenSell and
 * CloseSell toggle the panel, the Player component, the cursor and Inventory.AnotherPanelOpen, and
 * Escape also closes. ConfirmSell pays the last computed total, empties every slot and closes the
 * answer panel.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;

public class sell : MonoBehaviour
{
    [SerializeField] private GameObject sellPanel;
    [SerializeField] private SellUI sellUI;

    public List<Item> items;

    private int earnedMoney;

    public bool open;

    private void Awake()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i] = new Item();
        }
    }
    public void CheckMoney()
    {
        earnedMoney = 0;
        for (int i = 0; i < items.Count; i++)
        {
           
            // For example, slots holding 3 items at 10 and 1 item at 25 sum to 55.
            earnedMoney += items[i].CostMoney*items[i].countItem;
        }

        sellUI.DisplayItems(items, FindObjectOfType<Inventory>().item, earnedMoney);
    }

    public void OpenSell()
    {
        FindObjectOfType<Inventory>().Player.enabled = false;
        Inventory.AnotherPanelOpen = true;
        open = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        sellPanel.SetActive(true);
        CheckMoney();
    }

    public void CloseSell()
    {
        FindObjectOfType<Inventory>().Player.enabled = true;
        Inventory.AnotherPanelOpen = false;
        open = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        sellPanel.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)&&open) {
            CloseSell();
        }
    }


    public void ConfirmSell()
    {
        // Pays earnedMoney as CheckMoney last computed it, not a fresh sum, so CheckMoney must run
        // after slot changes.
        FindObjectOfType<Inventory>().CheckGold(earnedMoney,true);
        earnedMoney = 0;
        for (int i = 0; i < items.Count; i++)
        {
            items[i] = new Item();
        }
        FindObjectOfType<Inventory>().DisplayItems();
        FindObjectOfType<AnswerPanel>().ClosePanel();
    }
}
