/*
 * Plays ambient world sound. Every five seconds (a 1 s wait, a check, then a 4 s wait) it picks
 * the clip from the day cycle's Day and IsRain flags: the current location's day or night clip, or
 * the rain clip. A clip is set and restarted only when it differs from the one already assigned,
 * so a clip keeps playing across checks until the state or location changes. While it rains in
 * winter no branch matches, and whatever clip is assigned keeps playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class worldSounds : MonoBehaviour
{
    [SerializeField] private DayCicle DayCycle;
    [SerializeField] private AudioSource WorldSound;
    public LocationSounds Sounds;
    public AudioClip RainSound;
    [Range(0f, 1f)] [SerializeField] private float DayVolume;
    [Range(0f, 1f)] [SerializeField] private float NightVolume;
    void Start()
    {
        StartCoroutine(CheckDay());
    }
    IEnumerator CheckDay()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // SoundsTrigger replacing Sounds makes the clip comparison fail, so the new location's
            // clip starts at the next check.
            if (DayCycle.Day && !DayCycle.IsRain && WorldSound.clip != Sounds.DaySound)
            {
                WorldSound.clip = Sounds.DaySound;
                WorldSound.volume = DayVolume;
                WorldSound.Play();
            }
            else if (!DayCycle.Day && !DayCycle.IsRain && WorldSound.clip != Sounds.NightSound)
            {
                WorldSound.clip = Sounds.NightSound;
                WorldSound.volume = NightVolume;
                WorldSound.Play();
            }else if(DayCycle.IsRain && WorldSound.clip != RainSound && !DayCycle.IsWinter)
            {
                WorldSound.clip = RainSound;
                // The rain clip reuses NightVolume.
                WorldSound.volume = NightVolume;
                WorldSound.Play();
            }
            yield return new WaitForSeconds(4f);
        }
    }
}
/// <summary>
/// Day and night ambient clips for one location. SoundsTrigger hands it to worldSounds.
/// </summary>
[System.Serializable]
public class LocationSounds
{
    public AudioClip DaySound;
    public AudioClip NightSound;
}
