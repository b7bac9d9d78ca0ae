/*
 * In-game pause menu toggled with Escape. Opening it shows the panel, frees the cursor, disables
 * the player component, sets Inventory.AnotherPanelOpen and freezes time. Closing it, by Escape or
 * ClosePanel, reverses each of these. Awake puts the same state in place when the scene loads.
 * LoadScene is a static helper that StartMenu also calls. LoadMenu saves through SaveQua and Save
 * before returning to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class menu : MonoBehaviour
{
    [SerializeField]
    Save save;
    public GameObject Menu;
    public GameObject StartMenu;
    public GameObject SettingsMenu;
    bool MenuOpen;

    private void Awake()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Inventory.AnotherPanelOpen = false;
        FindObjectOfType<Inventory>().Player.enabled = true;
        Time.timeScale = 1f;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Opens only if no other panel or the inventory is open. Setting AnotherPanelOpen then
            // signals to other panels that this menu is open.
            if (!MenuOpen && !Inventory.AnotherPanelOpen && !Inventory.InvenOpen)
            {
                Inventory inventory = FindObjectOfType<Inventory>();
                Menu.SetActive(true);
                StartMenu.SetActive(true);
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                Inventory.AnotherPanelOpen = true;
                inventory.Player.enabled = false;
                MenuOpen = true;
                Time.timeScale = 0f;
                return;
            }
            else if (MenuOpen)
            {
                Inventory inventory = FindObjectOfType<Inventory>();
                Menu.SetActive(false);
                // StartMenu is re-enabled and SettingsMenu hidden, so the next open starts on the
                // first page.
                StartMenu.SetActive(true);
                SettingsMenu.SetActive(false);
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                Inventory.AnotherPanelOpen = false;
                inventory.Player.enabled = true;
                MenuOpen = false;
                Time.timeScale = 1f;
            }
        }
    }
    public void ClosePanel()
    {
        Inventory inventory = FindObjectOfType<Inventory>();
        Menu.SetActive(false);
        StartMenu.SetActive(true);
        SettingsMenu.SetActive(false);
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Inventory.AnotherPanelOpen = false;
        inventory.Player.enabled = true;
        MenuOpen = false;
        Time.timeScale = 1f;
    }
    public static void LoadScene(int SceneID)
    {
        SceneManager.LoadScene(SceneID);
    }
    public void LoadMenu()
    {
        FindObjectOfType<SaveQua>().Save();
        // Time.timeScale persists across scene loads, so it is reset before leaving a paused
        // scene.
        Time.timeScale = 1f;
        save.Saveing();
        SceneManager.LoadScene((int)Scenes.MainMenu);
    }
    public void Exit()
    {
        // Application.Quit is ignored in the editor, so the following lines restore normal play
        // there.
        Application.Quit();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Inventory.AnotherPanelOpen = false;
        FindObjectOfType<Inventory>().Player.enabled = true;
    }

}
