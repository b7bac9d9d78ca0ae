/*
 * A vendor's shop, with ItemInShop and CostItem paired by index. ActivePanel marks another panel
 * open, rebuilds the shop UI through MainBuy, frees the cursor and hides the HUD and player
 * control. BuyItem charges the price and adds one copy of the item.
 */
using UnityEngine;

public class buy : MonoBehaviour
{
    public Inventory inven;

    public int[] CostItem;
    public Item[] ItemInShop;

    private MainBuy mainbuy;

    void Awake()
    {
        inven = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
        mainbuy = FindObjectOfType<MainBuy>();
    }

    public void ShowBuyPanel()
    {
        mainbuy.CreateingPanels(gameObject.GetComponent<buy>());
    }

    public void BuyItem(int index)
    {
        // With too little money, nothing happens.
        if (inven.money >= CostItem[index])
        {
            inven.CheckGold(-CostItem[index], false);
            // A fresh Item copied from the template, so the inventory never holds the shop's own
            // instance.
            Item itemBuy = new Item();
            itemBuy.itemDmg = new ItemDamages();
            itemBuy.SetPropertis(ItemInShop[index]);
            inven.AddItem(itemBuy, true, 1);
        }
    }

    public void ActivePanel()
    {
        Inventory.AnotherPanelOpen = true;
        ShowBuyPanel();
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        mainbuy.BuyPanel.SetActive(true);
        inven.DownPanel.SetActive(false);
        inven.Point.SetActive(false);
        inven.Player.enabled = false;
    }
}
