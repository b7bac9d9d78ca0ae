/*
 * Sets the scene Temperature's location value when a Player-tagged collider enters; leaving keeps
 * that value.
 */
using UnityEngine;

public class TemperatureArea : MonoBehaviour
{
    public int Temperature;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<Temperature>().ChangeTemperature(Temperature);
        }
    }
}
