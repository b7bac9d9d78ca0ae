/*
 * Once a second, computes the player's temperature and compares it with the range
 * MinTemperature..MaxTemperature. The temperature is the location value, plus a day-curve term
 * scaled by -10, plus any buff from a nearby heat source. More than 5 degrees outside the range
 * calls one speed debuff, starts health loss on food and shows the full-screen overlay. Just
 * outside the range calls a different debuff and shows a colour tint. Inside the range, the
 * effects are cleared. HighTemp and LightTemp record the previous state, so an overlay is not
 * restarted on every tick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Temperature : MonoBehaviour
{
    [SerializeField] DayCicle DayCycle;
    [SerializeField] TemperatureUI UI;
    public int temperature, LocationTemp, TemperatureBuff;
    public float WeatherTemperature;
    public AnimationCurve DayCurveTemp;
    public int MaxTemperature, MinTemperature;
    public int TimeToDeleteHealth;
    bool LightTemp, HighTemp;
    public void ChangeTemperature(int Temperature)
    {
        // Only the display refreshes here, still showing the last computed temperature; the new
        // location value takes effect on the next tick.
        LocationTemp = Temperature;
        UI.ShowTemperature(temperature, MaxTemperature, MinTemperature);
    }
    public void DisplayTemp()
    {
        UI.ShowTemperature(temperature, MaxTemperature, MinTemperature);
    }
    public void addMaxTemperature(int add)
    {
        MaxTemperature += add;
    }
    public void addMinTemperature(int add)
    {
        MinTemperature += add;
    }
    private void Start()
    {
        StartCoroutine(CheckTemperature());
    }
    IEnumerator CheckTemperature()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            // For example, a curve value of 0.5 at the current time of day lowers the temperature
            // by 5.
            WeatherTemperature = DayCurveTemp.Evaluate(DayCycle.TimeOfDay) * -10;
            // The cast truncates toward zero, so -3.7 becomes -3.
            temperature = (int)(LocationTemp + WeatherTemperature + TemperatureBuff);
            if (temperature > MaxTemperature + 5 || temperature < MinTemperature - 5)
            {
                // This wait lengthens the tick. The effects apply TimeToDeleteHealth seconds after
                // the check, using the temperature computed before the wait.
                yield return new WaitForSeconds(TimeToDeleteHealth);
                FindObjectOfType<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().SpeedDebuff(3, 6);
                FindObjectOfType<food>().DeleteHealthTemperaruteStart();

                // The overlay is reset and restarted only when entering the extreme state.
                if (!HighTemp)
                {
                    UI.ResetScreen();
                    LightTemp = false;
                    if (temperature > MaxTemperature + 5)
                        UI.SettingScreen(true);
                    if (temperature < MinTemperature - 5)
                        UI.SettingScreen(false);
                }

                HighTemp = true;
            }
            else if (temperature > MaxTemperature || temperature < MinTemperature)
            {
                yield return new WaitForSeconds(TimeToDeleteHealth);
                FindObjectOfType<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().SpeedDebuff(4, 7);
                HighTemp = false;
                if (!LightTemp && !HighTemp)
                {
                    UI.ResetScreen();
                    if (temperature > MaxTemperature)
                        UI.SettingAlfa(true);
                    if (temperature < MinTemperature)
                        UI.SettingAlfa(false);
                }
                LightTemp = true;
            }
            else
            {
                // Called on every tick spent inside the range, except the first tick after coming
                // back from either state outside it.
                if (!HighTemp && !LightTemp)
                {
                    FindObjectOfType<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().SpeedDebuff(5, 8);
                }
                HighTemp = false;
                LightTemp = false;
                UI.ResetScreen();
                // Sets food's NormTemperature flag; in this script only this branch sets it.
                FindObjectOfType<food>().NormTemperature = true;
            }
            UI.ShowTemperature(temperature, MaxTemperature, MinTemperature);
        }
    }
}
