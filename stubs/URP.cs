// Small working replacement of the Universal Render Pipeline (UnityEngine.Rendering.Universal): pipeline asset, renderer data, renderer features
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Rendering.Universal
{
    public enum ShadowCascadesOption { NoCascades, TwoCascades, FourCascades }

    public class UniversalRenderPipelineAsset : ScriptableObject
    {
        [SerializeField] private int m_MSAA = 1;
        [SerializeField] private float m_RenderScale = 1f;
        [SerializeField] private int m_AdditionalLightsPerObjectLimit = 4;
        [SerializeField] private float m_ShadowDistance = 50f;
        [SerializeField] private ShadowCascadesOption m_ShadowCascades = ShadowCascadesOption.NoCascades;

        public int msaaSampleCount { get { return m_MSAA; } set { m_MSAA = value; } }
        public float renderScale { get { return m_RenderScale; } set { m_RenderScale = value; } }
        public int maxAdditionalLightsCount { get { return m_AdditionalLightsPerObjectLimit; } set { m_AdditionalLightsPerObjectLimit = value; } }
        public float shadowDistance { get { return m_ShadowDistance; } set { m_ShadowDistance = value; } }
        public ShadowCascadesOption shadowCascadeOption { get { return m_ShadowCascades; } set { m_ShadowCascades = value; } }
    }

    public class UniversalRendererData : ScriptableObject
    {
        [SerializeField] private List<ScriptableRendererFeature> m_RendererFeatures = new List<ScriptableRendererFeature>();
        public List<ScriptableRendererFeature> rendererFeatures { get { return m_RendererFeatures ?? (m_RendererFeatures = new List<ScriptableRendererFeature>()); } }
    }

    public class ScriptableRendererFeature : ScriptableObject
    {
        /// <summary>
        /// Does nothing and keeps no state, unlike URP, which sets the feature's isActive flag that
        /// decides whether the renderer runs it.
        /// </summary>
        public void SetActive(bool active) { }
    }
}
