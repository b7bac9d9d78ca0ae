/*
 * Belongs to an item lying in the world. Start registers it with the ItemPosManager. Save reads
 * the sibling Item's id, count, durability and spell level along with the current position, and
 * appends them as an ItemPosValues record to the manager's ItemsInMap.
 */
using UnityEngine;

 public class ItemPos : MonoBehaviour
{
    public int id;
    public int countItem;
    public int Damage;
       public int MaxDamage;
    public int SpellLevel;
    public Vector3 itemPos;
    private void Start()
    {
        FindObjectOfType<ItemPosManager>().AddItemPos(GetComponent<ItemPos>());
    }
    public void Save()
    {
        itemPos = this.transform.position;
        id = GetComponent<Item>().id;
        countItem = GetComponent<Item>().countItem;
        Damage = GetComponent<Item>().itemDmg.Damage;
        MaxDamage = GetComponent<Item>().itemDmg.MaxDamage;
        SpellLevel = GetComponent<Item>().spells.SpellLevel;
        ItemPosValues pos = new ItemPosValues();
        pos.id = id;
        pos.damage = Damage;
        pos.countItem = countItem;
        pos.SpellLevel = SpellLevel;
        pos.MaxDamage = MaxDamage;
        pos.x = itemPos.x;
        pos.y = itemPos.y;
        pos.z = itemPos.z;
        FindObjectOfType<ItemPosManager>().AddItem(pos);
        
    }
}
[System.Serializable]
public class ItemPosValues
{

    public int id;
    public int countItem;
    public int damage;
    public int MaxDamage;
    public int SpellLevel;
    public float x;
    public float y;
    public float z;
}
