/*
 * Serializable set of sky colours and cloud fade, scale and speed values.
 */
using UnityEngine;

[System.Serializable]
public class SkyBoxSettings
{
    public Color AtmosphereColor;
    public Color GroundColor;
    public Color HorizonColor;
    public Color CloudColor;
    public float CloudDistanceFadePower;
    public Vector4 CloudScale;
    public Vector4 CloudSpeed;
}
