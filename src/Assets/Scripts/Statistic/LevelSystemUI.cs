/*
 * Draws experience as text and as a slider, shows the level label, and pops up an "EXP+" notice
 * for one second.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelSysytemUI : MonoBehaviour
{
    public GameObject ExpAddPanel;
    public TextMeshProUGUI ExpText, LVLText;
    public Slider ExpSlider;
    public void DisplayExp(int exp, float NeedExp)
    {
        // NeedExp can be fractional after level-ups, so it is printed with no decimals.
        ExpText.text = exp.ToString() + "/" + NeedExp.ToString("0");
        ExpSlider.maxValue = NeedExp;
        ExpSlider.value = exp;
    }
    public void DisplayLevel(int level)
    {
        LVLText.text = "lvl - " + level.ToString();
    }
    public void DisplayAddExp(int exp)
    {
        // The popup's first child must carry a legacy UI Text rather than a TextMeshPro component.
        ExpAddPanel.transform.GetChild(0).GetComponent<Text>().text = "EXP+" + exp.ToString();
        StartCoroutine(ShowAddPanel());
    }
    IEnumerator ShowAddPanel()
    {
        ExpAddPanel.SetActive(true);
        yield return new WaitForSeconds(1);
        ExpAddPanel.SetActive(false);
    }
}
