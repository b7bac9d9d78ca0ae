/*
 * Formats the HP, DEF and ATK labels and adds the Statistic bonuses found at call time. The
 * defence label also adds the food defence buff, so callers pass only the base value.
 */
using UnityEngine;
using UnityEngine.UI;

public class foodUI : MonoBehaviour
{
    public Text HpText;
    public Text DefenceText;
    public Text AttackText;

    public void DisplayHpText(int hp)
    {
        HpText.text = "HP:" + (hp+FindObjectOfType<Statistic>().HpBuff).ToString();
    }
    public void DisplayDefenceText(int defence)
    {
        DefenceText.text = "DEF:" + (defence+FindObjectOfType<food>().DefenceBuff + FindObjectOfType<Statistic>().DefenceBuff).ToString();
    }
    public void DisplayAttackText(int attack)
    {
        AttackText.text = "ATK:" + (attack+FindObjectOfType<Statistic>().AttackBuff).ToString();
    }
}
