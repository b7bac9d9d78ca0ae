/*
 * Drains energy each frame while the player controller's m_IsWalking flag is false and refills it
 * in 0.1-second steps while that flag is true, showing the value on a slider whose first child
 * carries the text label. Start caches the Statistic component and launches RegenerateEnergy. Each
 * tick, that coroutine also recomputes the cap from the food component and clamps energy to it.
 * Reaching zero sets Player.NoEnergy, and it is cleared again only once energy climbs above 5.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
public class Energy : MonoBehaviour
{

    Statistic statistic;
    public FirstPersonController Player;

    public float EnergyDeleteMultiply = 1f;
    public float EnergyAddMultiply = 0.5f;

    [SerializeField] float energy = 100f;
    [SerializeField] Slider EnergySlider;

    [SerializeField] float Maxenergy = 100f;
    public food Food;
    void Start()
    {
        statistic = FindObjectOfType<Statistic>();
        StartCoroutine(RegenerateEnergy());
    }

    private void Update()
    {
        if (!Player.m_IsWalking)
        {
            EnergySlider.gameObject.SetActive(true);
            // Drain per second is EnergyDeleteMultiply minus the spending buff, scaled by frame
            // time; for example, 1 - 0.25 gives 0.75 energy per second.
            energy -= (EnergyDeleteMultiply - statistic.EnergyspendingBuff) * Time.deltaTime;
            EnergySlider.value = energy;
            EnergySlider.transform.GetChild(0).GetComponent<Text>().text = "ENERGY" + energy.ToString("0") + "/" + Maxenergy.ToString("0");
            if (energy <= 0)
            {
                energy = 0;
                Player.NoEnergy = true;
            }
        }
    }

    IEnumerator RegenerateEnergy()
    {
        // The food component is looked up once, when the coroutine starts.
        food Food = FindObjectOfType<food>();
        while (true)
        {
            // The constants cancel out (-100 + 5 + 95 = 0), so the cap is Food1 + EnergyBuff; for
            // example, Food1 80 and EnergyBuff 10 give 90.
            Maxenergy = Food.Food1 - 100 +5 + 95 + Food.EnergyBuff;
            if(energy > Maxenergy)
            {
                energy = Maxenergy;
            }
            EnergySlider.maxValue = Maxenergy;
            yield return new WaitForSeconds(0.1f);
            if (Player.m_IsWalking)
            {
                if (energy < Maxenergy)
                {
                    EnergySlider.gameObject.SetActive(true);
                    EnergySlider.value = energy;
                    EnergySlider.transform.GetChild(0).GetComponent<Text>().text = "ENERGY" + energy.ToString("0") + "/" + Maxenergy.ToString("0");
                    // With a zero recovery buff and EnergyAddMultiply 0.5, each 0.1 s tick adds
                    // 0.05, which is 0.5 per second; the slider shows the value from before this
                    // add.
                    energy += (statistic.EnergyRecoveryBuff + EnergyAddMultiply) * 0.1f;
                    // The threshold of 5 keeps NoEnergy set until a small reserve has built up.
                    if(energy > 5)
                    {
                        Player.NoEnergy = false;
                    }
                    if (energy >= Maxenergy)
                        EnergySlider.gameObject.SetActive(false);
                }
            }
        }
    }
}
