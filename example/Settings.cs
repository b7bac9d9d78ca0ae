/*
 * Builds the settings panel both scenes use. One Quality component gets seven QualityLevel
 * presets, each with a fresh render pipeline asset and renderer data. Then come the dropdowns,
 * toggles, sliders and value texts that Quality drives. Preset rows are copied into the level
 * fields column by column. SetDropDowns shows the starting level before every widget's
 * onValueChanged is wired to its Quality method.
 */
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using static Kit;

// The settings panel both scenes share: Quality with its seven levels and the widgets wired to it.
public static class Settings
{
    /// <summary>
    /// Names[i] labels preset row i, and the Quality dropdown lists them in this order.
    /// </summary>
    static readonly string[] Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra", "Custom" };
    // msaa, render scale, lights, shadow distance, cascades, tree distance, vsync, lod bias, max lod, ambient occlusion
    static readonly float[,] Presets =
    {
        { 0, 0.5f, 2, 25, 0, 75, 0, 0.4f, 3, 0 },
        { 0, 0.75f, 2, 50, 0, 75, 0, 0.4f, 2, 0 },
        { 2, 1, 4, 50, 2, 100, 1, 1, 1, 0 },
        { 4, 1, 6, 100, 2, 150, 1, 1.5f, 0, 1 },
        { 8, 1, 8, 150, 4, 200, 1, 2, 0, 1 },
        { 8, 1.5f, 8, 150, 4, 200, 1, 2, 0, 1 },
        { 2, 1, 4, 50, 2, 100, 1, 1, 1, 0 },
    };

    public static GameObject Build(Transform parent, GameObject postProcess, out Quality quality)
    {
        GameObject panel = Obj("Settings", parent, false);
        Quality q = quality = Add<Quality>(panel);
        q.Levels = new QualityLevel[Names.Length];
        for (int i = 0; i < Names.Length; i++)
        {
            // Each level creates its own renderer data with one renderer feature, so no two levels
            // share these assets.
            var data = ScriptableObject.CreateInstance<UniversalRendererData>();
            data.rendererFeatures.Add(ScriptableObject.CreateInstance<ScriptableRendererFeature>());
            // Floats are cast per column. For example, row 2 (Medium) gives MSAA 2, render scale
            // 1, 4 lights, shadow distance 50, 2 cascades, tree distance 100, vsync 1, lod bias 1
            // and max lod 1. Its column 9 is 0, which becomes false by the comparison with 1.
            // Custom, row 6, holds the same numbers as Medium.
            q.Levels[i] = new QualityLevel
            {
                ThisAsset = ScriptableObject.CreateInstance<UniversalRenderPipelineAsset>(), RenderData = data,
                MSAASett = (int)Presets[i, 0], RenderScaleSett = Presets[i, 1], LightsPerObject = (int)Presets[i, 2],
                ShadowDistanceSett = (int)Presets[i, 3], ShadowCascadesSett = (int)Presets[i, 4], TreeDistance = (int)Presets[i, 5],
                VsyncInt = (int)Presets[i, 6], lodBias = Presets[i, 7], MaxLodLevel = (int)Presets[i, 8], AmbientOcclusion = Presets[i, 9] == 1,
                ResolusionX = 1920, ResolusionY = 1080, FullScreen = 1, MouseSens = 2, MasterVolume = 1, HeadBob = true, EnablePostProcces = true
            };
        }
        // Medium, index 2, is the starting level shown by SetDropDowns.
        q.CurrentQuality = 2;
        q.QualityDropdown = Dropdown("Quality", panel.transform, Names);
        // The option texts cover every value the preset columns use: MSAA 0/2/4/8, render scale
        // 0.5 to 1.5, lights 2 to 8, shadow distance 25 to 150, cascades 0/2/4, tree distance 75
        // to 200, lod bias 0.4 to 2. Resolution lists 1920x1080 first, the size every level starts
        // with.
        q.MSAADrop = Dropdown("MSAA", panel.transform, new[] { "Off", "2x", "4x", "8x" });
        q.RenderDrop = Dropdown("RenderScale", panel.transform, new[] { "0.5", "0.75", "1", "1.5" });
        q.LightsDrop = Dropdown("Lights", panel.transform, new[] { "2", "4", "6", "8" });
        q.ShadowDistanceDrop = Dropdown("ShadowDistance", panel.transform, new[] { "25", "50", "100", "150" });
        q.ShadowCascadeDrop = Dropdown("ShadowCascades", panel.transform, new[] { "0", "2", "4" });
        q.TreeDistanceDrop = Dropdown("TreeDistance", panel.transform, new[] { "75", "100", "150", "200" });
        q.ResolusionDrop = Dropdown("Resolution", panel.transform, new[] { "1920x1080", "1600x900", "1440x900", "1366x768", "1280x720" });
        q.LodBiasDrop = Dropdown("LodBias", panel.transform, new[] { "0.4", "1", "1.5", "2" });
        q.VsyncToggle = Toggle("Vsync", panel.transform);
        q.FullScreenToggle = Toggle("FullScreen", panel.transform);
        q.HeadBobToggle = Toggle("HeadBob", panel.transform);
        q.PostProccesToggle = Toggle("PostProcess", panel.transform);
        q.AmbientToggle = Toggle("AmbientOcclusion", panel.transform);
        q.MouseSens = Slider("MouseSensitivity", panel.transform, 10, 2, 0.5f);
        q.MasterVolume = Slider("Volume", panel.transform, 1, 1);
        q.LodLevelSlider = Slider("LodLevel", panel.transform, 3, 1);
        q.SensText = Text("SensitivityValue", panel.transform);
        q.VolumeText = Text("VolumeValue", panel.transform);
        q.QualevelText = Text("LodLevelValue", panel.transform);
        // The post-process object is passed under the name "PostProcces". From the menu it is
        // null.
        Set(q, "PostProcces", postProcess);
        q.SetDropDowns(q.CurrentQuality);

        // Wired after the widgets hold their first values, as the Inspector's events do not fire while a scene loads.
        UnityEventTools.AddVoidPersistentListener(q.QualityDropdown.onValueChanged, q.ChangeQuality);
        UnityEventTools.AddVoidPersistentListener(q.MSAADrop.onValueChanged, q.ChangeMSAA);
        UnityEventTools.AddVoidPersistentListener(q.RenderDrop.onValueChanged, q.ChangeRender);
        UnityEventTools.AddVoidPersistentListener(q.LightsDrop.onValueChanged, q.ChangeLights);
        UnityEventTools.AddVoidPersistentListener(q.ShadowDistanceDrop.onValueChanged, q.ShadowDistance);
        UnityEventTools.AddVoidPersistentListener(q.ShadowCascadeDrop.onValueChanged, q.ShadowCascade);
        UnityEventTools.AddVoidPersistentListener(q.TreeDistanceDrop.onValueChanged, q.TreeDistance);
        UnityEventTools.AddVoidPersistentListener(q.ResolusionDrop.onValueChanged, q.ChangeResolusion);
        UnityEventTools.AddVoidPersistentListener(q.LodBiasDrop.onValueChanged, q.ChangeLodBias);
        UnityEventTools.AddVoidPersistentListener(q.VsyncToggle.onValueChanged, q.ChanceVsync);
        UnityEventTools.AddVoidPersistentListener(q.FullScreenToggle.onValueChanged, q.ChanceFullScreen);
        UnityEventTools.AddVoidPersistentListener(q.HeadBobToggle.onValueChanged, q.ChanceHeadBob);
        UnityEventTools.AddVoidPersistentListener(q.PostProccesToggle.onValueChanged, q.ChangePostProcces);
        UnityEventTools.AddVoidPersistentListener(q.AmbientToggle.onValueChanged, q.ChangeAmbient);
        UnityEventTools.AddVoidPersistentListener(q.MouseSens.onValueChanged, q.ChangeMouseSens);
        UnityEventTools.AddVoidPersistentListener(q.MasterVolume.onValueChanged, q.ChangeMasterVolume);
        UnityEventTools.AddVoidPersistentListener(q.LodLevelSlider.onValueChanged, q.ChangeMaxLodLevel);
        return panel;
    }
}
