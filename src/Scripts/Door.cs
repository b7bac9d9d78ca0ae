/*
 * Each DoorOpen call flips the animator's Open flag, and the state is tracked locally so that
 * successive calls open and close the door.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    bool IsOpen;
    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void DoorOpen()
    {
        if (!IsOpen)
        {
            anim.SetBool("Open", true);
            IsOpen = true;
        }
        else if (IsOpen)
        {
            anim.SetBool("Open", false);
            IsOpen = false;
        }
    }
}
