/*
 * Holds the container that is open now and runs its window. OpenCreate stores the container,
 * disables the player, frees the cursor and builds the cells, then draws the items after a short
 * wait. DisplayItems redraws on demand, and Escape or CloseCreate undoes the open steps.
 */
using System.Collections;
using UnityEngine;
public class MainCreate : MonoBehaviour
{
    [SerializeField] CreateUI createUI;
    public Create SelectedCreate;

    public bool open;
    public void OpenCreate(Create selectedCreate)
    {
        SelectedCreate = selectedCreate;
        FindObjectOfType<Inventory>().Player.enabled = false;
        Inventory.AnotherPanelOpen = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        createUI.OpenCreate(SelectedCreate.CountCells);

        // The short wait lets the old cells destroyed by CreateUI.OpenCreate go away, so
        // DisplayItems indexes only the new children.
        StartCoroutine(WaitOpen());

        open = true;
    }

    IEnumerator WaitOpen()
    {
        yield return new WaitForSeconds(0.01f);
        createUI.DisplayItems(SelectedCreate.items, FindObjectOfType<Inventory>().item);
    }

    public void DisplayItems()
    {
        createUI.DisplayItems(SelectedCreate.items, FindObjectOfType<Inventory>().item);
    }

    public void CloseCreate()
    {
        // Gives back player control and cursor lock, the reverse of OpenCreate.
        FindObjectOfType<Inventory>().Player.enabled = true;
        Inventory.AnotherPanelOpen = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        createUI.CloseCreate();
        open = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && open)
        {
            CloseCreate();
        }
    }
}
