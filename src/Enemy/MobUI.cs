/*
 * Overhead mob panel: a health slider, a level label, a name and a friendly, wild or angry icon.
 * Every 2 seconds it shows or hides its children depending on whether the player is within 30
 * units. While shown, it turns to face the player every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MobUI : MonoBehaviour
{
    public Slider HealthSlider;
    public Text LevelText;
    public Text MobName;
    public GameObject AngryImage;
    public GameObject WildImage;
    public GameObject FriendlyImage;
    Transform player;
    bool Show;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine(CheckDistance());
    }
    private void LateUpdate()
    {
        if (Show)
        {
            // Runs after Update, so the panel faces the player's position after movement.
            transform.LookAt(player.position);
        }
    }
    IEnumerator CheckDistance()
    {
        while (true)
        {
            // At exactly 30 units neither branch runs, so the panel keeps its last state.
            if (Vector3.Distance(transform.position, player.position) > 30f)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
                Show = false;
            }
            if (Vector3.Distance(transform.position, player.position) < 30f)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                Show = true;
            }

            yield return new WaitForSeconds(2);
        }
    }
    public void DisplaySlider(float MaxHealth, float Health)
    {
        HealthSlider.maxValue = MaxHealth;
        HealthSlider.value = Health;
    }
    public void DisplayPanel(MobType mobtype, int level, string Name)
    {
        // Level 3 shows as "lvl-3".
        LevelText.text = "lvl-" + level;
        MobName.text = Name;
        // Exactly one icon is left active; a MobType outside these three leaves the icons as they
        // were.
        switch (mobtype)
        {
            case MobType.Friendly:
                FriendlyImage.SetActive(true);
                WildImage.SetActive(false);
                AngryImage.SetActive(false);
                break;
            case MobType.Wild:
                FriendlyImage.SetActive(false);
                WildImage.SetActive(true);
                AngryImage.SetActive(false);
                break;
            case MobType.Angry:
                FriendlyImage.SetActive(false);
                WildImage.SetActive(false);
                AngryImage.SetActive(true);
                break;

        }
    }
}
