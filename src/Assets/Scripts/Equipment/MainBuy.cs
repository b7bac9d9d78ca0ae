/*
 * Runs the shop window. CreateingPanels stores the given buy component, copies its item and price
 * arrays, and builds one entry per item, so entries and ClosePanel can reach it. Escape or
 * ClosePanel hides the window and gives back the HUD, player control, time scale and cursor lock,
 * then clears Inventory.AnotherPanelOpen.
 */
using UnityEngine;

public class MainBuy : MonoBehaviour
{
    public GameObject BuyPanel;

    [SerializeField] Transform BuyPanelParent;
    [SerializeField] GameObject BuyPanelsPrefab;

    public Item[] items;
    public int[] costs;

    bool open;
    public buy Buy;
    public void CreateingPanels(buy Bbuy)
    {
        open = true;
        BuyPanel.SetActive(true);

        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < BuyPanelParent.childCount; i++)
        {
            Destroy(BuyPanelParent.GetChild(i).gameObject);
        }

        Buy = Bbuy;
        items = Buy.ItemInShop;
        costs = Buy.CostItem;

        // Entry i shows items[i] at costs[i], so costs must be at least as long as items.
        for (int i = 0; i < items.Length; i++)
        {
            GameObject clone = Instantiate(BuyPanelsPrefab, BuyPanelParent);
            clone.GetComponent<BuyItemPrefab>().BuyIndex = i;
        }
    }

    private void Update()
    {
        if (open && Input.GetKeyDown(KeyCode.Escape))
        {
            ClosePanel();
        }
    }
    public void ClosePanel()
    {
        open = false;
        BuyPanel.SetActive(false);

        Buy.inven.DownPanel.SetActive(true);
        Buy.inven.Point.SetActive(true);
        Buy.inven.Player.enabled = true;

        Time.timeScale = 1;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        Inventory.AnotherPanelOpen = false;
    }
}
