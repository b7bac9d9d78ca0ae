/*
 * Holds one UnityEvent that the dialog SelectAction methods insert into an answer's event list.
 */
using UnityEngine;
using UnityEngine.Events;
public class DialogEvent : MonoBehaviour
{
    public UnityEvent Event;
}
