/*
 * Tracks level and experience. Each level-up subtracts the current threshold, raises the threshold
 * by half and grants one unspent perk point.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelSystem : MonoBehaviour
{
    public int Level = 1;
    public LevelSysytemUI UI;
    public float NeedExp = 50;
    public int NonActivePoints;
    public int Exp;
    [SerializeField] AudioSource Sounds;
    [SerializeField] AudioClip LevelUpSound;
    public void ShowSlider()
    {
        UI.DisplayExp(Exp, NeedExp);
        UI.DisplayLevel(Level);
    }
    public void AddExp(int exp)
    {
        Exp += exp;
        UI.DisplayAddExp(exp);
        // The loop handles several level-ups from one gain. With NeedExp 50, adding 130 leaves 80
        // after the first level-up; the threshold becomes 75, which leaves 5, and then 112.5, for
        // two levels gained.
        while (Exp >= NeedExp)
        {
            LevelUp();
        }
        ShowSlider();
    }
    public void LevelUp()
    {
        Sounds.PlayOneShot(LevelUpSound);
        // The cast truncates the remainder when the threshold is fractional.
        Exp = (int)(Exp - NeedExp);
        NeedExp *= 1.5f;
        Level += 1;
        NonActivePoints += 1;
    }
}
