/*
 * Exposes one static UnityEvent, ErrorPanel, which stays null until something assigns it.
 */
using UnityEngine;
using UnityEngine.Events;

public class TextEventManager : MonoBehaviour
{
    public static UnityEvent ErrorPanel;
}
