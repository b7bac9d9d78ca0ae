/*
 * An asset that describes one armor piece, with methods that apply or remove its stats.
 * SelectArmor fills the slot matching armorType only if that slot is empty, adding Defence to food
 * and widening the temperature range. If the slot is taken, it unequips this item's inventory
 * entries instead. UnSelectItem finds which slot holds the given piece and subtracts the same
 * amounts. Both methods look up scene objects with FindObjectOfType on every call and end by
 * refreshing the temperature, armor images and defence text.
 */
using UnityEngine;
using UnityEngine.UI;
[CreateAssetMenu(menuName = "Item/ArmorItem", fileName = "ArmorItem")]
public class armorItem : ScriptableObject
{
    public int itemId;
    public int Defence;
    public int MaxTempAdd;
    public int MinTempAdd;
    public ArmorTypes armorType;
    public Sprite ArmorSprite;
    /// <summary>
    /// The slot stores AItem, but the stats added come from this asset's own fields. The two should
    /// be the same asset so that UnSelectItem later subtracts matching amounts.
    /// </summary>
    public void SelectArmor(armorItem AItem)
    {
            armorManager armorManager = FindObjectOfType<armorManager>();
            food food = FindObjectOfType<food>();
            AnswerPanel AnswerPanel = FindObjectOfType<AnswerPanel>();
            Temperature temperature = FindObjectOfType<Temperature>();
        if (armorManager.Helmet == null && armorType == ArmorTypes.Helmet)
        {
            armorManager.Helmet = AItem;
            food.Defence += Defence;
            temperature.MaxTemperature += MaxTempAdd;
            // Max rises and Min falls: with MaxTempAdd 5 and MinTempAdd 3, a range of 0..30
            // becomes -3..35.
            temperature.MinTemperature -= MinTempAdd;
        }
        else if (armorManager.Top == null && armorType == ArmorTypes.Top)
        {
            armorManager.Top = AItem;
            food.Defence += Defence;
            temperature.MaxTemperature += MaxTempAdd;
            temperature.MinTemperature -= MinTempAdd;
        }
        else if (armorManager.Pants == null && armorType == ArmorTypes.Pants)
        {
            armorManager.Pants = AItem;
            food.Defence += Defence;
            temperature.MaxTemperature += MaxTempAdd;
            temperature.MinTemperature -= MinTempAdd;
        }
        else
        {
            // The slot is already occupied. Each inventory entry with this itemId triggers
            // AnswerPanel.UnEquip, which acts on the panel's own SavedIndex, and is then marked
            // unequipped.
            Inventory inven = FindObjectOfType<Inventory>();
            for (int i = 0;i < inven.item.Count;i ++)
            {
                if (inven.item[i].id == itemId)
                {                   
                    AnswerPanel.UnEquip();
                    inven.item[i].Equiped = false;
                }
            }
        }
        temperature.DisplayTemp();
        armorManager.DisplayArmor();
        food.FUI.DisplayDefenceText((int)food.Defence);
    }
    public void UnSelectItem(armorItem AItem)
    {
            armorManager armorManager = FindObjectOfType<armorManager>();
            food food = FindObjectOfType<food>();        
            Temperature temperature = FindObjectOfType<Temperature>();
        // The slots are compared by reference against AItem. If no slot holds it, no stats change,
        // but the displays below still refresh.
        if (armorManager.Helmet == AItem)
        {
            armorManager.Helmet = null;
            food.Defence -= Defence;
            temperature.MaxTemperature -= MaxTempAdd;
            temperature.MinTemperature += MinTempAdd;
        }
        else if (armorManager.Top == AItem)
        {
            armorManager.Top = null;
            food.Defence -= Defence;
            temperature.MaxTemperature -= MaxTempAdd;
            temperature.MinTemperature += MinTempAdd;
        }
        else if (armorManager.Pants == AItem)
        {
            armorManager.Pants = null;
            food.Defence -= Defence;
                temperature.MaxTemperature -= MaxTempAdd;
                temperature.MinTemperature += MinTempAdd;
            
        }
        temperature.DisplayTemp();
        armorManager.DisplayArmor();
        food.FUI.DisplayDefenceText((int)food.Defence);
    }
}
