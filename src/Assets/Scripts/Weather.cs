/*
 * Picks the day's weather with one roll from 0 to 99. Below RainChance it rains with clear fog;
 * below RainChance + CloudyChance it is cloudy with the cloudy fog and no rain; otherwise it is
 * clear. Rain state and fog both go through the scene's DayCicle, found once in Awake.
 */
using UnityEngine;

public class Weather : MonoBehaviour
{
    [SerializeField] private GameObject Rain;
    [Header("Chances")]
    [SerializeField] private int RainChance = 20;
    [SerializeField] private int CloudyChance = 30;
    [Header("Fog")]
    [SerializeField] private float ClearFogDensity = 0.006f;
    [SerializeField] private Color ClearFogColor;
    [SerializeField] private float CloudyFogDensity = 0.02f;
    [SerializeField] private Color CloudyFogColor;
    private DayCicle DayCycle;

    void Awake()
    {
        DayCycle = FindObjectOfType<DayCicle>();
    }

    public void SetRain()
    {
        Rain.SetActive(true);
        DayCycle.IsRain = true;
    }

    public void DeleteRain()
    {
        Rain.SetActive(false);
        DayCycle.IsRain = false;
    }

    public void SetCloudy()
    {
        DayCycle.ChangeFogDensityOrColor(CloudyFogDensity, CloudyFogColor);
    }

    public void DeleteCloudy()
    {
        DayCycle.ChangeFogDensityOrColor(ClearFogDensity, ClearFogColor);
    }

    public void CheckingDay()
    {
        // With the defaults 20 and 30, rolls 0 to 19 rain, 20 to 49 are cloudy, and 50 to 99 are
        // clear.
        int chance = Random.Range(0, 100);
        if (chance < RainChance)
        {
            DeleteCloudy();
            SetRain();
        }
        else if (chance < RainChance + CloudyChance)
        {
            DeleteRain();
            SetCloudy();
        }
        else
        {
            DeleteCloudy();
            DeleteRain();
        }
    }
}
