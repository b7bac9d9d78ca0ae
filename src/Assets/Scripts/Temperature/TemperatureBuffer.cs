/*
 * Gives Temperature a buff while a Player-tagged collider is inside this trigger and sets it to
 * zero on exit. Overlapping buffers replace each other's value rather than adding up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TemperatureBuffer : MonoBehaviour
{
    public int TemperatureAdd = 3;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<Temperature>().TemperatureBuff = TemperatureAdd;
        }
    }private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<Temperature>().TemperatureBuff = 0;
        }
    }
}
