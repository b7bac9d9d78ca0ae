/*
 * Component holding one UnityEvent, set up in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class QuestSavedEvent : MonoBehaviour
{
    public UnityEvent Event;
}
