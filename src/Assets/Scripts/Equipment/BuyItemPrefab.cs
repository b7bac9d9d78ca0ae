/*
 * Fills one shop entry from MainBuy's items and costs at BuyIndex, and forwards a click to the
 * shop's buy component. MainBuy sets BuyIndex right after instantiating, before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemPrefab : MonoBehaviour
{
    private MainBuy mainbuy;
    public int BuyIndex;

    private Text NameText;
    private Text DescText;
    private Text CostText;
    private Image SpriteImg;

    void Start()
    {
        mainbuy = GameObject.FindGameObjectWithTag("MainBuy").GetComponent<MainBuy>();
        NameText = transform.GetChild(0).GetComponent<Text>();
        DescText = transform.GetChild(1).GetComponent<Text>();
        // Child layout: 0 is the name, 1 the description, 2 the icon and 3 the cost.
        CostText = transform.GetChild(3).GetComponent<Text>();
        SpriteImg = transform.GetChild(2).GetComponent<Image>();
        NameText.text = mainbuy.items[BuyIndex].nameItem;
        DescText.text = mainbuy.items[BuyIndex].descItem;
        SpriteImg.sprite = mainbuy.items[BuyIndex].Icon;
        CostText.text = "COST:" + mainbuy.costs[BuyIndex].ToString() + " GOLD";
    }

    public void Buy()
    {
        mainbuy.Buy.BuyItem(BuyIndex);
    }
}
