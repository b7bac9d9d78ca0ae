/*
 * Drives a day/night cycle. A coroutine advances TimeOfDay, a value in 0..1 where values below 0.5
 * are day, on a fixed 0.1 s tick. When TimeOfDay crosses 0.5 it switches stars, skybox, weather
 * checks and enemy spawning. Every sixth tick it rotates the sun and moon, sets light intensities
 * from curves, updates ambient and fog settings, and may start a raid. SetSkybox stores a target
 * look, and Update blends the skybox material toward it for 8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DayCicle : MonoBehaviour
{
    [SerializeField] EnemySpawnManager EnemyspManager;
    /// <summary>
    /// Sets the pace of the cycle. The day half advances 0.1/DayDuration per tick and the night
    /// half twice as fast.
    /// </summary>
    [SerializeField] private float DayDuration = 30f;
    [SerializeField] private Light Sun;
    [SerializeField] private Light Moon;
    /// <summary>
    /// Runs from 0 to 1 and wraps by subtracting 1. The console writes to it directly to jump the
    /// time.
    /// </summary>
    public float TimeOfDay;
    [SerializeField] private float FogDensity = 0.006f;
    [SerializeField] private Material ThisSkyBox;
    [SerializeField] private SkyBoxSettings ThisSkyboxSettings;
    /// <summary>
    /// Target values for the running skybox blend. ThisSkyboxSettings holds the current blended
    /// values.
    /// </summary>
    [SerializeField] private SkyBoxSettings SavedSkybox;
    public SkyBoxSettings DaySkybox;
    public SkyBoxSettings NightSkybox;
    [SerializeField] private AnimationCurve SunCurve;
    [SerializeField] private AnimationCurve MoonCurve;
    [SerializeField] private AnimationCurve SkyboxIntensityCurve;
    private float SunIntensity;
    private float MoonIntensity;
    [SerializeField] private Color DayFogColor;
    [SerializeField] private Color NightFogColor;
    public bool IsRain;
    public bool IsWinter;
    [SerializeField] private Color RainFog;
    /// <summary>
    /// Subtracted from the curve-scaled sun intensity while IsRain is set.
    /// </summary>
    [SerializeField] private float SunDebuff;

    public ParticleSystem Stars;
    public bool Day = true;

    /// <summary>
    /// Allows at most one raid attempt per full cycle; it is reset when TimeOfDay wraps past 1.
    /// </summary>
    bool RaidSpawned;
    void Start()
    {
        RenderSettings.skybox = ThisSkyBox;
        // The inspector intensities are cached as the 100% levels that SunCurve and MoonCurve
        // scale.
        SunIntensity = Sun.intensity;
        MoonIntensity = Moon.intensity;
        StartCoroutine(TimeCycle());
    }
    /// <summary>
    /// Applies the day or night skybox that matches the current Day flag.
    /// </summary>
    public void LoadSkybox()
    {
        if (Day)
        {
            SetSkybox(DaySkybox);
        }
        else
        {
            SetSkybox(NightSkybox);
        }
    }
    /// <summary>
    /// Only the day fog colour is replaced. TimeCycle applies it while it is day and not raining,
    /// and applies the density every sixth tick.
    /// </summary>
    public void ChangeFogDensityOrColor(float Density, Color fogColor)
    {
        FogDensity = Density;
        DayFogColor = fogColor;
    }
    IEnumerator TimeCycle()
    {
        int loops = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (Day)
            {
                // With DayDuration 30, each tick adds about 0.0033. The day half from 0 to 0.5
                // then takes about 150 ticks, roughly 15 s, and the night half takes about 7.5 s.
                TimeOfDay += 0.1f / DayDuration;
                if(!IsRain)RenderSettings.fogColor = DayFogColor;
                else RenderSettings.fogColor = RainFog;
            }
            else
            {
                TimeOfDay += 0.2f / DayDuration;
                RenderSettings.fogColor = NightFogColor;
            }
            // The Day flag ensures each transition body runs once per crossing instead of on every
            // tick past 0.5.
            if (TimeOfDay > 0.5f && Day)
            {
                Stars.gameObject.SetActive(true);
                Day = false;
                SetSkybox(NightSkybox);
                FindObjectOfType<Weather>().CheckingDay();
                // Enemies spawn at nightfall only if the manager has not spawned yet. The flag is
                // cleared again at dawn.
                if (!EnemyspManager.Spawned) EnemyspManager.Spawning();
                
            }
            else if (TimeOfDay < 0.5f && !Day)
            {
                Stars.gameObject.SetActive(false);
                FindObjectOfType<Weather>().CheckingDay();
                Day = true;
                SetSkybox(DaySkybox);
                EnemyspManager.Spawned = false;
            }
                // The wrap keeps TimeOfDay in 0..1, for the curves and the 0.5 test, and frees the
                // next raid attempt.
                if (TimeOfDay > 1)
            {
                TimeOfDay--;
                RaidSpawned = false;
            }
            loops++;
            // Work from here down runs when loops reaches 6, about every 0.6 s.
            if (loops > 5)
            {
                // Random.Range(0, 1000) with ints returns 0..999, so each check at night has a 1
                // in 1000 chance. RaidSpawned is set even when there is no bed and no raid starts.
                if (!Day && Random.Range(0, 1000) == 1 && !RaidSpawned)
                {
                    var raid = FindObjectOfType<EnemyRaid>();
                    if (raid.bed != null)
                    {
                        raid.StartRaid();
                    }
                    RaidSpawned = true;
                }

                loops = 0;
                RenderSettings.sun = Day ? Sun : Moon;
                RenderSettings.ambientIntensity = SkyboxIntensityCurve.Evaluate(TimeOfDay);
                RenderSettings.fogDensity = FogDensity;
                DynamicGI.UpdateEnvironment();
                // The sun turns a full 360° about x over one cycle: TimeOfDay 0.25 gives 90°. The
                // moon is kept 180° opposite.
                Sun.transform.localRotation = Quaternion.Euler((TimeOfDay * 360f), 180f, 0);
                Moon.transform.localRotation = Quaternion.Euler((TimeOfDay * 360f) + 180f, 180f, 0);
                if (!IsRain)
                {
                    Sun.intensity = SunIntensity * SunCurve.Evaluate(TimeOfDay);
                }
                else
                {
                    // Rain subtracts a flat SunDebuff after scaling by the curve.
                    Sun.intensity = (SunIntensity * SunCurve.Evaluate(TimeOfDay)) - SunDebuff;
                }
                Moon.intensity = MoonIntensity * MoonCurve.Evaluate(TimeOfDay);
            }
        }
    }

     /// <summary>
     /// Copies the target look into SavedSkybox and samples the material's current colours as the
     /// blend start. Cloud speed is applied at once rather than blended. Raising ChangeSkybox
     /// starts the blend in Update.
     /// </summary>
     public void SetSkybox(SkyBoxSettings settings)
    {
        SavedSkybox.AtmosphereColor = settings.AtmosphereColor;
        SavedSkybox.GroundColor = settings.GroundColor;
        SavedSkybox.HorizonColor = settings.HorizonColor;
        SavedSkybox.CloudColor = settings.CloudColor;
        SavedSkybox.CloudDistanceFadePower = settings.CloudDistanceFadePower;
        SavedSkybox.CloudScale = settings.CloudScale;
        ThisSkyBox.SetVector("_Cloud_Anim_Speed", settings.CloudSpeed);
        ThisSkyboxSettings.AtmosphereColor = ThisSkyBox.GetColor("_Zenith_Color");
        ThisSkyboxSettings.HorizonColor = ThisSkyBox.GetColor("_Horizon_Color");
        ThisSkyboxSettings.GroundColor = ThisSkyBox.GetColor("_NadirColor");
        ChangeSkybox = true;
    }
    bool ChangeSkybox;
    float Timer;
    private void Update()
    {
        // Each frame moves 5% of the remaining distance, so the blend depends on frame rate. At 60
        // fps about 4.6% of the gap remains after one second.
        if(ChangeSkybox)
        {
            ThisSkyboxSettings.CloudDistanceFadePower = Mathf.Lerp(ThisSkyboxSettings.CloudDistanceFadePower, SavedSkybox.CloudDistanceFadePower, 0.05f);
            ThisSkyBox.SetFloat("_CloudDistanceFadePower", ThisSkyboxSettings.CloudDistanceFadePower);
            ThisSkyboxSettings.AtmosphereColor = Color32.Lerp(ThisSkyboxSettings.AtmosphereColor, SavedSkybox.AtmosphereColor, 0.05f);
            ThisSkyBox.SetColor("_Zenith_Color", ThisSkyboxSettings.AtmosphereColor);
            ThisSkyboxSettings.HorizonColor = Color32.Lerp(ThisSkyboxSettings.HorizonColor, SavedSkybox.HorizonColor, 0.05f);
            ThisSkyBox.SetColor("_Horizon_Color", ThisSkyboxSettings.HorizonColor);
            ThisSkyboxSettings.GroundColor = Color32.Lerp(ThisSkyboxSettings.GroundColor, SavedSkybox.GroundColor, 0.05f);
            ThisSkyBox.SetColor("_NadirColor", ThisSkyboxSettings.GroundColor);
            ThisSkyboxSettings.CloudColor = Color32.Lerp(ThisSkyboxSettings.CloudColor, SavedSkybox.CloudColor, 0.05f);
            ThisSkyBox.SetColor("_cloudsColor", ThisSkyboxSettings.CloudColor);
            ThisSkyboxSettings.CloudScale = Vector4.Lerp(ThisSkyboxSettings.CloudScale, SavedSkybox.CloudScale, 0.05f);
            ThisSkyBox.SetVector("_CloudScale", ThisSkyboxSettings.CloudScale);
            ThisSkyboxSettings.AtmosphereColor = Color32.Lerp(ThisSkyboxSettings.AtmosphereColor, SavedSkybox.AtmosphereColor, 0.05f);
            // The blend stops after 8 seconds of accumulated frame time and the timer is reset for
            // the next SetSkybox.
            Timer += 1 * Time.deltaTime;
            if(Timer > 8f)
            {
                Timer = 0f;
                ChangeSkybox = false;
            }
        }
            
    }
}
