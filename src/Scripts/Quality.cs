/*
 * Drives the settings menu: each UI callback stores a choice in a QualityLevel entry and pushes it
 * to Unity's QualitySettings, the URP asset, the screen, the audio listener or the first-person
 * controller. Entry 6 of Levels acts as the custom preset: graphics callbacks call SetCustomQua,
 * which refreshes the controls from that entry and switches to quality level 6. Volume, mouse
 * sensitivity, head bob, resolution, full screen and post-processing are read from and written to
 * entry 6 whichever preset is active. SetDropDowns is the reverse mapping from stored values to
 * control positions, and it ends by applying the given quality level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.Rendering.Universal;

public class Quality : MonoBehaviour
{
    [Header("Settings")]
    public QualityLevel[] Levels;
    /// <summary>
    /// Set from the quality dropdown, by SetCustomQua and at the end of SetDropDowns.
    /// </summary>
    public int CurrentQuality;
    [Header("DropDowns")]
    public Dropdown QualityDropdown;
    public Dropdown MSAADrop;
    public Dropdown RenderDrop;
    public Dropdown LightsDrop;
    public Dropdown ShadowDistanceDrop;
    public Dropdown ShadowCascadeDrop;
    public Dropdown TreeDistanceDrop;
    public Dropdown ResolusionDrop;
    public Dropdown LodBiasDrop;
    [Header("Toggles")]
    public Toggle VsyncToggle;
    public Toggle FullScreenToggle;
    public Toggle HeadBobToggle;
    public Toggle PostProccesToggle;
    public Toggle AmbientToggle;
    [Header("Sliders")]
    public Slider MouseSens;
    public Slider MasterVolume;
    public Slider LodLevelSlider;
    [Header("Texts")]
    public Text VolumeText;
    public Text SensText;
    public Text QualevelText;
    [Header("Properties")]
    [SerializeField] GameObject PostProcces;
    /// <summary>
    /// Applies the preset picked in the quality dropdown, then copies that preset's stored values
    /// into every control; each SetDropDowns call also reapplies the level.
    /// </summary>
    public void ChangeQuality()
    {
        CurrentQuality = QualityDropdown.value;
        QualitySettings.SetQualityLevel(CurrentQuality);
        SetDropDowns(CurrentQuality); 
        SetDropDowns(CurrentQuality);
    }
    /// <summary>
    /// SetDropDowns already sets quality level 6 at its end, so the SetQualityLevel call afterwards
    /// repeats that level.
    /// </summary>
    void SetCustomQua()
    {
        CurrentQuality = 6;
        SetDropDowns(CurrentQuality);
        QualitySettings.SetQualityLevel(6);  
    }
    /// <summary>
    /// Only Unity's quality level changes here; CurrentQuality and the controls stay as they were
    /// until SetDropDowns runs.
    /// </summary>
    public void ChangeSavedQua(int level)
    {       
      QualitySettings.SetQualityLevel(level);        
    }
    public void ChangeMasterVolume()
    {
        // Volume is stored in the custom entry and also set on AudioListener.volume, which scales
        // all audio; the label shows one decimal, so 0.43 reads as 0.4.
        Levels[6].ChangeMasterVolume(MasterVolume.value);
        AudioListener.volume = MasterVolume.value;
        VolumeText.text = MasterVolume.value.ToString("0.0");
    }
    /// <summary>
    /// The value is stored first and then copied to both axes of the mouse look, but only if a
    /// FirstPersonController exists in the scene; without one, only the stored value and the label
    /// change.
    /// </summary>
    public void ChangeMouseSens()
    {
        Levels[6].ChangeMouseSens(MouseSens.value);
        if (FindObjectOfType<FirstPersonController>())
        {
            FindObjectOfType<FirstPersonController>().m_MouseLook.XSensitivity = Levels[6].MouseSens;
            FindObjectOfType<FirstPersonController>().m_MouseLook.YSensitivity = Levels[6].MouseSens;
        }
        SensText.text = MouseSens.value.ToString("0.0");
    }
    /// <summary>
    /// As with sensitivity, the controller is updated only when one is found; the stored flag is
    /// set either way.
    /// </summary>
    public void ChanceHeadBob()
    {
        Levels[6].ChangeHeadBob(HeadBobToggle.isOn);
        if (FindObjectOfType<FirstPersonController>())
        {
            FindObjectOfType<FirstPersonController>().m_UseHeadBob = Levels[6].HeadBob;       
        }
    }
    /// <summary>
    /// Dropdown index 0 is 1920x1080, 1 is 1600x900, 2 is 1440x900, 3 is 1366x768 and 4 is
    /// 1280x720; any other index changes nothing. Entry 6's full-screen flag picks windowed or
    /// full-screen mode, and unlike the graphics options this does not switch to the custom preset.
    /// </summary>
    public void ChangeResolusion()
    {
        if (ResolusionDrop.value == 0)
        {
            Levels[6].Resolusion(1920, 1080);
        }
        else if (ResolusionDrop.value == 1)
        {
            Levels[6].Resolusion(1600, 900);
        }
        else if (ResolusionDrop.value == 2)
        {
            Levels[6].Resolusion(1440, 900);
        }
        else if (ResolusionDrop.value == 3)
        {
            Levels[6].Resolusion(1366, 768);
        }
        else if (ResolusionDrop.value == 4)
        {
            Levels[6].Resolusion(1280, 720);
        }
    }
    public void ChanceFullScreen()
    {
        Levels[6].ChangeFullScreen(FullScreenToggle.isOn);    
    }
    /// <summary>
    /// The slider value is truncated to an int; ChangeLodLevel switches to quality level 6 itself
    /// before writing maximumLODLevel.
    /// </summary>
    public void ChangeMaxLodLevel()
    {
        Levels[6].ChangeLodLevel((int)LodLevelSlider.value);
        QualevelText.text = LodLevelSlider.value.ToString("0");
        SetCustomQua();

    }
    /// <summary>
    /// The toggle state is stored in entry 6 even when no post-processing object is assigned.
    /// </summary>
    public void ChangePostProcces()
    {
        if (PostProcces != null)
        {
            PostProcces.SetActive(PostProccesToggle.isOn);
        }
        Levels[6].ChangePostProcces(PostProccesToggle.isOn); 

    }
    /// <summary>
    /// Indices 0 to 3 map to 0, 2, 4 and 8 samples. These numbers must match the ones SetDropDowns
    /// looks for, or reopening the menu will not show the stored choice.
    /// </summary>
    public void ChangeMSAA()
    {
        if (MSAADrop.value == 0)
        {
            Levels[6].MSAA(0);
        }
        else if (MSAADrop.value == 1)
        {
            Levels[6].MSAA(2);
        }
        else if (MSAADrop.value == 2)
        {
            Levels[6].MSAA(4);
        }
        else if (MSAADrop.value == 3)
        {
            Levels[6].MSAA(8);
        }
        SetCustomQua();
    }
    public void ChangeAmbient()
    {      
        // The change is made on entry 6's renderer data, i.e. the custom preset's renderer.
        Levels[6].ChangeAmbientOcclusion(AmbientToggle.isOn);
        SetCustomQua();
    }
    /// <summary>
    /// Indices 0 to 3 map to a bias of 0.4, 1, 1.5 and 2.
    /// </summary>
    public void ChangeLodBias()
    {
        if (LodBiasDrop.value == 0)
        {
            Levels[6].ChangeLodBias(0.4f);
        }
        else if (LodBiasDrop.value == 1)
        {
            Levels[6].ChangeLodBias(1);
        }
        else if (LodBiasDrop.value == 2)
        {
            Levels[6].ChangeLodBias(1.5f);
        }
        else if (LodBiasDrop.value == 3)
        {
            Levels[6].ChangeLodBias(2);
        }
        SetCustomQua();
    }
    /// <summary>
    /// Indices 0 to 3 map to a render scale of 0.5, 0.75, 1 and 1.5.
    /// </summary>
    public void ChangeRender()
    {
        if (RenderDrop.value == 0)
        {
            Levels[6].RenderScale(0.5f);
        }
        else if (RenderDrop.value == 1)
        {
            Levels[6].RenderScale(0.75f);
        }
        else if (RenderDrop.value == 2)
        {
            Levels[6].RenderScale(1f);
        }
        else if (RenderDrop.value == 3)
        {
            Levels[6].RenderScale(1.5f);
        }
        SetCustomQua();
    }
    /// <summary>
    /// Indices 0 to 3 map to 2, 4, 6 and 8 additional lights in the URP asset.
    /// </summary>
    public void ChangeLights()
    {
        if (LightsDrop.value == 0)
        {
            Levels[6].LightsPerObjectLimit(2);
        }
        else if (LightsDrop.value == 1)
        {
            Levels[6].LightsPerObjectLimit(4);
        }
        else if (LightsDrop.value == 2)
        {
            Levels[6].LightsPerObjectLimit(6);
        }
        else if (LightsDrop.value == 3)
        {
            Levels[6].LightsPerObjectLimit(8);
        }
        SetCustomQua();
    }
    /// <summary>
    /// Indices 0 to 3 map to a shadow distance of 25, 50, 100 and 150.
    /// </summary>
    public void ShadowDistance()
    {
        if (ShadowDistanceDrop.value == 0)
        {
            Levels[6].ShadowDistance(25);
        }
        else if (ShadowDistanceDrop.value == 1)
        {
            Levels[6].ShadowDistance(50);
        }
        else if (ShadowDistanceDrop.value == 2)
        {
            Levels[6].ShadowDistance(100);
        }
        else if (ShadowDistanceDrop.value == 3)
        {
            Levels[6].ShadowDistance(150);
        }
        SetCustomQua();
    }
    /// <summary>
    /// This dropdown has three choices, mapping to 0, 2 and 4 cascades.
    /// </summary>
    public void ShadowCascade()
    {
        if (ShadowCascadeDrop.value == 0)
        {
            Levels[6].ShadowCascades(0);
        }
        else if (ShadowCascadeDrop.value == 1)
        {
            Levels[6].ShadowCascades(2);
        }
        else if (ShadowCascadeDrop.value == 2)
        {
            Levels[6].ShadowCascades(4);
        }
        SetCustomQua();
    }
    /// <summary>
    /// Indices 0 to 3 map to 75, 100, 150 and 200; the value also becomes the culling radius of
    /// SeeDistance when one is present.
    /// </summary>
    public void TreeDistance()
    {
        if (TreeDistanceDrop.value == 0)
        {
            Levels[6].ChangeTreeDistance(75);

        }
        else if (TreeDistanceDrop.value == 1)
        {
            Levels[6].ChangeTreeDistance(100);
        }
        else if (TreeDistanceDrop.value == 2)
        {
            Levels[6].ChangeTreeDistance(150);
        }
        else if (TreeDistanceDrop.value == 3)
        {
            Levels[6].ChangeTreeDistance(200);
        }
        if (FindObjectOfType<SeeDistance>())
        {
          FindObjectOfType<SeeDistance>().seeDistance = Levels[6].TreeDistance;  
        }
        SetCustomQua();
    }
    public void ChanceVsync()
    {
        // Unlike the other options, this writes into the active preset's entry rather than entry
        // 6, and it does not switch to the custom preset.
        Levels[CurrentQuality].Vsync(VsyncToggle.isOn);
    }
    /// <summary>
    /// Reads the stored values and selects the matching dropdown index or toggle state; a value
    /// that matches no choice leaves its control as it was. Graphics options come from QuaLevel,
    /// while player preferences come from entry 6.
    /// </summary>
    public void SetDropDowns(int QuaLevel)
    {
        // A zero size means no resolution was stored yet, so the monitor's current one is used.
        // For example, a 2560x1440 display stores 2560x1440, which matches no dropdown index, so
        // the resolution dropdown keeps its value.
        if (Levels[6].ResolusionX == 0)
        {
            Levels[6].ResolusionX = Screen.currentResolution.width;
        }
        if (Levels[6].ResolusionY == 0)
        {
            Levels[6].ResolusionY = Screen.currentResolution.height;
        }
        if (Levels[6].ResolusionX == 1920)
        {
            ResolusionDrop.value = 0;
        }
        else if (Levels[6].ResolusionX == 1600)
        {
            ResolusionDrop.value = 1;
        }
        else if (Levels[6].ResolusionX == 1440)
        {
            ResolusionDrop.value = 2;
        }
        else if (Levels[6].ResolusionX == 1366)
        {
            ResolusionDrop.value = 3;
        }
        else if (Levels[6].ResolusionX == 1280)
        {
            ResolusionDrop.value = 4;
        }
        // FullScreen is an int flag; only 0 and 1 move the toggle.
        if (Levels[6].FullScreen == 0)
        {
            FullScreenToggle.isOn = false;
        }
        if (Levels[6].FullScreen == 1)
        {
            FullScreenToggle.isOn = true;
        }
        if (Levels[QuaLevel].MSAASett == 0)
        {
            MSAADrop.value = 0;
        }
        else if (Levels[QuaLevel].MSAASett == 2)
        {
            MSAADrop.value = 1;
        }
        else if (Levels[QuaLevel].MSAASett == 4)
        {
            MSAADrop.value = 2;
        }
        else if (Levels[QuaLevel].MSAASett == 8)
        {
            MSAADrop.value = 3;
        }
        // Exact float comparison matches when the stored value was written by ChangeRender from
        // the same literals.
        if (Levels[QuaLevel].RenderScaleSett == 0.5f)
        {
            RenderDrop.value = 0;
        }
        else if (Levels[QuaLevel].RenderScaleSett == 0.75f)
        {
            RenderDrop.value = 1;
        }
        else if (Levels[QuaLevel].RenderScaleSett == 1f)
        {
            RenderDrop.value = 2;
        }
        else if (Levels[QuaLevel].RenderScaleSett == 1.5f)
        {
            RenderDrop.value = 3;
        }
        if (Levels[QuaLevel].LightsPerObject == 2)
        {
            LightsDrop.value = 0;
        }
        else if (Levels[QuaLevel].LightsPerObject == 4)
        {
            LightsDrop.value = 1;
        }
        else if (Levels[QuaLevel].LightsPerObject == 6)
        {
            LightsDrop.value = 2;
        }
        else if (Levels[QuaLevel].LightsPerObject == 8)
        {
            LightsDrop.value = 3;
        }
        if (Levels[QuaLevel].lodBias == 0.4f)
        {
            LodBiasDrop.value = 0;
        }
        else if (Levels[QuaLevel].lodBias == 1)
        {
            LodBiasDrop.value = 1;
        }
        else if (Levels[QuaLevel].lodBias == 1.5f)
        {
            LodBiasDrop.value = 2;
        }
        else if (Levels[QuaLevel].lodBias == 2)
        {
            LodBiasDrop.value = 3;
        }
        if (Levels[QuaLevel].ShadowDistanceSett == 25)
        {
            ShadowDistanceDrop.value = 0;
        }
        else if (Levels[QuaLevel].ShadowDistanceSett == 50)
        {
            ShadowDistanceDrop.value = 1;
        }
        else if (Levels[QuaLevel].ShadowDistanceSett == 100)
        {
            ShadowDistanceDrop.value = 2;
        }
        else if (Levels[QuaLevel].ShadowDistanceSett == 150)
        {
            ShadowDistanceDrop.value = 3;
        }
        if (Levels[QuaLevel].ShadowCascadesSett == 0)
        {
            ShadowCascadeDrop.value = 0;
        }
        else if (Levels[QuaLevel].ShadowCascadesSett == 2)
        {
            ShadowCascadeDrop.value = 1;
        }
        else if (Levels[QuaLevel].ShadowCascadesSett == 4)
        {
            ShadowCascadeDrop.value = 2;
        }
        if (Levels[QuaLevel].TreeDistance == 75)
        {
            TreeDistanceDrop.value = 0;
        }
        else if (Levels[QuaLevel].TreeDistance == 100)
        {
            TreeDistanceDrop.value = 1;
        }
        else if (Levels[QuaLevel].TreeDistance == 150)
        {
            TreeDistanceDrop.value = 2;
        }
        else if (Levels[QuaLevel].TreeDistance == 200)
        {
            TreeDistanceDrop.value = 3;
        }
        if (Levels[QuaLevel].VsyncInt == 0)
        {
            VsyncToggle.isOn = false;
        }
        else if (Levels[QuaLevel].VsyncInt == 1)
        {
            VsyncToggle.isOn = true;
        }
        // Sensitivities below 0.5, including an unset 0, leave the slider at its current value.
        if (Levels[6].MouseSens>=0.5f)
        {
          MouseSens.value = Levels[6].MouseSens;
        }
        HeadBobToggle.isOn = Levels[6].HeadBob;
        PostProccesToggle.isOn = Levels[6].EnablePostProcces;
        AmbientToggle.isOn = Levels[QuaLevel].AmbientOcclusion;
        // Only LOD levels below 4 are copied to the slider.
        if (Levels[QuaLevel].MaxLodLevel<4)
        {
             LodLevelSlider.value = Levels[QuaLevel].MaxLodLevel;
        }
        // Only volumes up to 1 are copied into the slider.
        if (Levels[6].MasterVolume<=1)
        {
            MasterVolume.value = Levels[6].MasterVolume;
        }
        // Ends by making QuaLevel the active preset in the field, in the quality dropdown and in
        // Unity.
        CurrentQuality = QuaLevel;
        QualityDropdown.value = QuaLevel;
        QualitySettings.SetQualityLevel(QuaLevel);
    }
}
/// <summary>
/// Holds the settings of one preset; most methods both store a value and apply it. MSAA, render
/// scale, lights, shadow distance and cascades are written into the referenced URP asset, so
/// presets sharing one asset overwrite each other's values.
/// </summary>
[System.Serializable]
public class QualityLevel
{
    public UniversalRenderPipelineAsset ThisAsset;
    public UniversalRendererData RenderData;
    public int ResolusionX;
    public int ResolusionY;
    public int MSAASett;
    public float RenderScaleSett;
    public int LightsPerObject;
    public int ShadowDistanceSett;
    public int ShadowCascadesSett;
    public int TreeDistance;
    public int VsyncInt; //0 - disable, 1 - enable
    public int FullScreen; //0 - disable, 1 - enable
    public float MouseSens;
    public bool HeadBob;
    public float MasterVolume;
    public bool EnablePostProcces;
    public int MaxLodLevel;
    public float lodBias;
    public bool AmbientOcclusion;
    public  void ChangeAmbientOcclusion(bool toggle)
    {
        AmbientOcclusion = toggle;
        // Toggles the renderer feature at index 0 of RenderData.
        RenderData.rendererFeatures[0].SetActive(toggle);
    }
    /// <summary>
    /// Switches Unity to quality level 6 before setting lodBias, so the bias lands on the custom
    /// level rather than the previously active one; ChangeLodLevel does the same for
    /// maximumLODLevel.
    /// </summary>
    public void ChangeLodBias(float bias)
    {
        lodBias = bias;
        QualitySettings.SetQualityLevel(6);
        QualitySettings.lodBias = bias;
    }
    public void ChangeMasterVolume(float volume)
    {
        MasterVolume = volume;
    }
    public void ChangeMouseSens(float sens)
    {
        MouseSens = sens;
    }
    public void ChangeHeadBob(bool toggle)
    {
        HeadBob = toggle;
    }
    /// <summary>
    /// A width or height of zero or less is ignored and nothing is stored. A FullScreen value other
    /// than 0 or 1 stores the size but does not apply it.
    /// </summary>
    public void Resolusion(int X, int Y)
    {
        if (X > 0 && Y > 0)
        {
            ResolusionX = X;
            ResolusionY = Y;
            if (FullScreen == 0)
            {
                Screen.SetResolution(X, Y, false);  
            }
            else if (FullScreen == 1)
            {
                Screen.SetResolution(X, Y, true);  
            }
        }
    }
    public void ChangeFullScreen(bool toggle)
    {
        // The resolution is reapplied from the stored size with the new mode.
        if (toggle)
        {
            FullScreen = 1;
            Screen.SetResolution(ResolusionX, ResolusionY, true);
        }
        else if (!toggle)
        {
            FullScreen = 0;
            Screen.SetResolution(ResolusionX, ResolusionY, false);
        }    
    }
    public void ChangeLodLevel(int level)
    {
        MaxLodLevel = level;
        QualitySettings.SetQualityLevel(6);
        QualitySettings.maximumLODLevel = level;
    }
    public void ChangePostProcces(bool toggle)
    {
        EnablePostProcces = toggle;  
    }
    public void MSAA(int sampleCount)
    {
        ThisAsset.msaaSampleCount = sampleCount;
        MSAASett = sampleCount;
       
    }
    public void RenderScale(float scale)
    {
        ThisAsset.renderScale = scale;
        RenderScaleSett = scale;     
    }
    public void LightsPerObjectLimit(int Count)
    {
        ThisAsset.maxAdditionalLightsCount = Count;
        LightsPerObject = Count;
    }
    public void ShadowDistance(int Distance)
    {
        ThisAsset.shadowDistance = Distance;
        ShadowDistanceSett = Distance;      
    }
    /// <summary>
    /// Any count other than 0, 2 or 4 leaves the asset unchanged but is still stored in
    /// ShadowCascadesSett.
    /// </summary>
    public void ShadowCascades(int cascades)
    {
       switch (cascades)
        {
            case 0:
                ThisAsset.shadowCascadeOption = ShadowCascadesOption.NoCascades;   
                break;
            case 2:
                ThisAsset.shadowCascadeOption = ShadowCascadesOption.TwoCascades;       
                break;
            case 4:
                ThisAsset.shadowCascadeOption = ShadowCascadesOption.FourCascades;        
                break;
        }
        ShadowCascadesSett = cascades;   
    }
    public void ChangeTreeDistance(int Distance)
    {
        // The value is only stored here; Quality.TreeDistance copies it to SeeDistance.
        TreeDistance = Distance;
    }
    /// <summary>
    /// A vSyncCount of 1 waits for one vertical blank per frame; 0 turns syncing off.
    /// </summary>
    public void Vsync(bool toggle)
    {
        if (toggle)
        {
            VsyncInt = 1;
            QualitySettings.vSyncCount = 1;
        }
        else if(!toggle)
        {
            VsyncInt = 0;
            QualitySettings.vSyncCount = 0;
        }
       
    }
}
