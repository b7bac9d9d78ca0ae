/*
 * Toggles the hand workstation with OpenKey. Each frame it copies the workstation's open state.
 * The key opens the workstation when it is closed and no panel is open, and closes it only while a
 * panel counts as open. Escape always closes an open workstation.
 */
using UnityEngine;

public class HandsWork : MonoBehaviour
{
    public workstation HandWorkstation;

    public KeyCode OpenKey;


    bool Open;
    private void Update()
    {
        Open = HandWorkstation.Open;
        if (Input.GetKeyDown(OpenKey))
        {
            if (!Open && !Inventory.AnotherPanelOpen)
            {
                HandWorkstation.OpenWorkstation();
                Open = true;
            }else
            if(Open && Inventory.AnotherPanelOpen)
            {
                HandWorkstation.Close();
                Open = false;
            }
        }

        if(Open)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                HandWorkstation.Close();
                Open = false;
            }
        }
    }
}
