/*
 * Shows the gold total on every assigned label; GoldCounters also spawns a popup under
 * ObjectParent, yellow with a "+ GOLD" suffix for gains and red with "GOLD" otherwise, and plays a
 * coin sound through the Hands audio source.
 */
using UnityEngine;
using UnityEngine.UI;

public class goldcounters : MonoBehaviour
{
    [SerializeField] GameObject MoneyPlusObject;
    [SerializeField] Transform ObjectParent;
    [SerializeField] Text[] GoldText;
    [SerializeField] AudioClip MoneySound;
    public void GoldCounters(float gold,float plusmoney,bool plusing)
    {
        for (int i = 0; i < GoldText.Length; i++)
        {
            GoldText[i].text = gold.ToString();
        }
        GameObject newplus = Instantiate(MoneyPlusObject, ObjectParent);
        newplus.GetComponent<Text>().text =  plusing ? plusmoney.ToString() +"+ GOLD" : plusmoney.ToString() + "GOLD";
        newplus.GetComponent<Text>().color =plusing ? Color.yellow : Color.red;
        FindObjectOfType<Hands>().hands.GetComponent<AudioSource>().PlayOneShot(MoneySound);
    }
    /// <summary>
    /// Updates the labels with no popup or sound, as Inventory does at startup.
    /// </summary>
    public void DispayGold(int gold)
    {
        for (int i = 0; i < GoldText.Length; i++)
        {
            GoldText[i].text = gold.ToString();
        }
    }
}
