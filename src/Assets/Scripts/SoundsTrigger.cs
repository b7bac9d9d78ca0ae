/*
 * When a Player-tagged collider enters this trigger, swaps the ambient clip pair used by
 * worldSounds.
 */
using UnityEngine;

public class SoundsTrigger : MonoBehaviour
{
    public LocationSounds sounds;
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            FindObjectOfType<worldSounds>().Sounds = sounds;
        }
    }
}
