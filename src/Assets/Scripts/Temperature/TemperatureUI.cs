/*
 * Shows the temperature, its limits and an icon chosen by comparing it with the range. It also
 * runs the effects Temperature requests. SettingScreen fades in a hot or cold screen sprite
 * together with a tinted colour layer. SettingAlfa fades in only the tint, and ResetScreen hides
 * the overlay, tint and indicator cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TemperatureUI : MonoBehaviour
{
    [SerializeField] private Sprite ColdScreen, HotScreen;
    [SerializeField] private Color HotColor, ColdColor;
    [SerializeField] private Image ColorImg, ScreenImg;
    Color ThisColor;
    [SerializeField] float TimeToFill = 5;
    [SerializeField] float AlfaColor = 60;
    [SerializeField] Text TemperatureText,MaxTemperatureText, MinTemperatureText;
    [SerializeField] Image TempImage;
    [SerializeField] Sprite NormalTempSprite, ColdTempSprite, HotTempSprite;
    [SerializeField] GameObject TemperatureCell;
    [SerializeField] Image TemperatureCellImage;
    [SerializeField] Sprite UltraColdTempSprite, UltraHotTempSprite;
    public void ShowTemperature(int temp, int maxTemp, int minTemp)
    {
        TemperatureText.text = temp.ToString() + "°";
        MaxTemperatureText.text = maxTemp.ToString() + "°";
        MinTemperatureText.text = minTemp.ToString() + "°";
        // The bounds are exclusive, so a temperature equal to maxTemp still shows the normal icon.
        if (temp > maxTemp)
        {
            TempImage.sprite = HotTempSprite;
        }
        else if (temp < minTemp)
        {
            TempImage.sprite = ColdTempSprite;
        }
        else
        {
            TempImage.sprite = NormalTempSprite;
        }
    }
    public void SettingScreen(bool HotOrCold)
    {
        // Starts fully transparent so the fade begins from nothing.
        ScreenImg.color = new Color(1, 1, 1, 0);
        TemperatureCell.SetActive(true);
        if (HotOrCold)
        {
            ThisColor = HotColor;
            ScreenImg.sprite = HotScreen;
            TemperatureCellImage.sprite = UltraHotTempSprite;
        }
        else
        {
            ThisColor = ColdColor;
            ScreenImg.sprite = ColdScreen;
            TemperatureCellImage.sprite = UltraColdTempSprite;
        }
        StartCoroutine(SetScreen());
    }
    public void SettingAlfa(bool HotOrCold)
    {
        if (HotOrCold)
        {
            ThisColor = HotColor;
        }
        else
        {
            ThisColor = ColdColor;
        }
        TemperatureCell.SetActive(true);
        if (HotOrCold)
        {
            // The tint mode uses the regular hot and cold icons, while the full overlay uses the
            // ultra ones.
            TemperatureCellImage.sprite = HotTempSprite;
        }
        else if (!HotOrCold)
        {
            TemperatureCellImage.sprite = ColdTempSprite;
        }
        StartCoroutine(SetAlfa());
    }
    IEnumerator SetScreen()
    {
        float fill = 0;
        float ColorFill = 0;
        ColorImg.gameObject.SetActive(true);
        ScreenImg.gameObject.SetActive(true);
        // Screen alpha rises by 0.002 per step up to 0.7. That is about 350 steps of at least 0.01
        // s each, so at least 3.5 s.
        while (fill < 0.7f)
        {
            yield return new WaitForSeconds(0.01f);
            fill += 2000f / 1000000;
            // With AlfaColor 60 the tint gains 0.1 / 60 per step and reaches about 0.58 after 350
            // steps. Divided by five, that is about 0.12 alpha.
            if (ColorFill < AlfaColor)
                ColorFill += 0.1f / AlfaColor;
            ScreenImg.color = new Color(1, 1, 1, fill);
            ColorImg.color = new Color(ThisColor.r, ThisColor.g, ThisColor.b, ColorFill / 5);
        }
    }
    IEnumerator SetAlfa()
    {
        float ColorFill = 0;
        ColorImg.gameObject.SetActive(true);
        // With AlfaColor 60 the loop stops near 0.75 after about 75 steps, which gives about 0.15
        // alpha after dividing by five.
        while (ColorFill < AlfaColor / 80)
        {
            yield return new WaitForSeconds(0.01f);
            ColorFill += 0.01f;
            ColorImg.color = new Color(ThisColor.r, ThisColor.g, ThisColor.b, ColorFill / 5);
        }
    }
    public void ResetScreen()
    {
        ColorImg.gameObject.SetActive(false);
        ScreenImg.gameObject.SetActive(false);
        TemperatureCell.SetActive(false);
    }
}
