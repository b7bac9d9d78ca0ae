/*
 * Runs an in-game developer console. Typed text is matched against the configured Commands by
 * prefix, and the text after the prefix becomes the command's argument. Each command calls into
 * other scene objects: the inventory, the day cycle, weather or the entity list, and every outcome
 * is logged as a new line in the console panel. Opening and closing the console uses the static
 * Inventory.AnotherPanelOpen flag, so it cannot open while another panel or the inventory is
 * showing. Opening also frees the cursor and disables the player; closing reverses both.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// One console command: the prefix to match and the action EnterCommand runs for it.
/// </summary>
[System.Serializable]
public class ConsoleCommad
{
    public CommandTypes CommandType;
    /// <summary>
    /// Matched as a prefix of the input, so any separator between it and the argument is part of
    /// the argument text.
    /// </summary>
    public string commandName;
}

public class Console : MonoBehaviour
{
    [Header("Commands")]
    public ConsoleCommad[] Commands;
    /// <summary>
    /// Text printed as a single log line when the input is exactly "help".
    /// </summary>
    [Multiline(5)]
    public string HelpCommand;
    public TMP_InputField InputText;

    [Header("UI")]
    public GameObject ConsolePanel;
    public Transform CommandsPanel;
    public GameObject CommandPrefab;

    /// <summary>
    /// True while this console is showing; Update uses it together with the shared inventory flags
    /// to decide whether F12 opens or closes.
    /// </summary>
    bool open;

    [Header("Other")]
    [SerializeField] EntityList entityList;


    /// <summary>
    /// The id is 1-based: id 1 takes the first child of the prefab parent. EnterCommand checks the
    /// range 1..childCount before calling this.
    /// </summary>
    public void AddItem(int id)
    {
        Item item = Inventory.PrefabsParentStatic.transform.GetChild(id-1).GetComponent<Item>();
        // A fresh Item is filled from the prefab's component with SetPropertis, and that object is
        // passed to the inventory.
        Item itm = new Item();
        itm.SetPropertis(item);
        FindObjectOfType<Inventory>().AddItem(itm, true, 1);
    }
    public void SpawnEntity(int id)
    {
        // Needs an object tagged "Player" in the scene. The entity appears 5 units along world z
        // from the player, whichever way the player faces.
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        Instantiate(entityList.Entity[id], new Vector3(player.position.x, player.position.y, player.position.z + 5), Quaternion.identity);
    }
    public void EnterCommand()
    {
        // Empty input returns at once, with no log line and no clearing of the field.
        if(InputText.text == "")
        {
            return;
        }
        bool IsDone = false;
        for(int i = 0; i < Commands.Length; i++)
        {
            // "help" is tested inside the loop, so it is answered on the first pass before any
            // prefix matching.
            if (InputText.text == "help")
            {
                SpawnCommand(HelpCommand);
                IsDone = true;
                break;
            }
            string spawncommand = "";

            // Only input longer than the name yields a prefix. Example: name "time" and input
            // "time night" gives Remove(4), which is "time". Input equal to the name alone leaves
            // spawncommand empty, so it does not match.
            if(InputText.text.Length > Commands[i].commandName.Length)
            {
                spawncommand = InputText.text.Remove(Commands[i].commandName.Length);
            }

            if(spawncommand == Commands[i].commandName)
            {
                string additionalcommand;

                switch (Commands[i].CommandType)
                {
                    case CommandTypes.AddItem:
                        // Unlike the other cases, nothing after the prefix is skipped.
                        // int.TryParse accepts leading spaces, so both "name5" and "name 5" parse
                        // to 5.
                        additionalcommand = InputText.text.Remove(0, Commands[i].commandName.Length);
                        if (int.TryParse(additionalcommand, out _))
                        {
                            // Valid ids run from 1 to the number of item prefabs, matching the
                            // 1-based GetChild(id-1) in AddItem.
                            if(int.Parse(additionalcommand) <= Inventory.PrefabsParentStatic.transform.childCount && int.Parse(additionalcommand) > 0)
                            {
                                AddItem(int.Parse(additionalcommand));
                                SpawnCommand("Added item - " + Inventory.PrefabsParentStatic.transform.GetChild(int.Parse(additionalcommand) - 1).GetComponent<Item>().nameItem);
                            }
                            else
                            {
                                SpawnCommand("No id");
                            }
                        }
                        else
                        {
                            SpawnCommand("No id");
                        }
                        break;
                    case CommandTypes.ChangeTime:
                        // The +1 drops one separator character. For name "time" and input "time
                        // night", Remove(0, 5) leaves "night". An unknown word falls to the
                        // default and logs "No index".
                        additionalcommand = InputText.text.Remove(0, Commands[i].commandName.Length+1);
                        switch(additionalcommand)
                        {
                            case "morning":
                                // DayCicle treats TimeOfDay below 0.5 as day and above as night.
                                // Morning, day and sunset are therefore daytime values and 0.6 is
                                // night; the day cycle's coroutine switches skybox and stars on
                                // its next tick.
                                FindObjectOfType<DayCicle>().TimeOfDay = 0.05f;
                                SpawnCommand("Time - morning");
                                break;
                            case "day":
                                FindObjectOfType<DayCicle>().TimeOfDay = 0.2f;
                                SpawnCommand("Time - day");
                                break;
                            case "sunset":
                                FindObjectOfType<DayCicle>().TimeOfDay = 0.45f;
                                SpawnCommand("Time - sunset");
                                break;
                            case "night":
                                FindObjectOfType<DayCicle>().TimeOfDay = 0.6f;
                                SpawnCommand("Time - night");
                                break;
                            default:
                                SpawnCommand("No index");
                                break;
                        }
                        break;
                    case CommandTypes.ChangeWeather:
                        additionalcommand = InputText.text.Remove(0, Commands[i].commandName.Length+1);
                        switch(additionalcommand)
                        {
                            case "rain":
                                // Each weather word clears the other state before setting its own,
                                // and "sun" only clears both.
                                Weather weatherRain = FindObjectOfType<Weather>();
                                weatherRain.DeleteCloudy();
                                weatherRain.SetRain();
                                SpawnCommand("Weather - rain");
                                break;
                            case "cloudy":
                                Weather weatherCloudy = FindObjectOfType<Weather>();
                                weatherCloudy.SetCloudy();
                                weatherCloudy.DeleteRain();
                                SpawnCommand("Weather - cloudy");
                                break;
                            case "sun":
                                Weather weatherSun = FindObjectOfType<Weather>();
                                weatherSun.DeleteCloudy();
                                weatherSun.DeleteRain();
                                SpawnCommand("Weather - Sun");
                                break;
                            default:
                                SpawnCommand("No index");
                                break;
                        }
                        break;
                    case CommandTypes.SpawnEntity:
                        additionalcommand = InputText.text.Remove(0, Commands[i].commandName.Length+1);
                        if(int.TryParse(additionalcommand, out _))
                        {
                            // Entity ids are 0-based, unlike item ids. The same number indexes
                            // both the names array and the Entity array.
                            if(int.Parse(additionalcommand) < entityList.EntiryNames.Length && int.Parse(additionalcommand) >= 0)
                            {
                                SpawnEntity(int.Parse(additionalcommand));
                                SpawnCommand("Spawned - " + entityList.EntiryNames[int.Parse(additionalcommand)]);
                            }
                            else
                            {
                                SpawnCommand("No id");
                            }
                        }
                        else
                        {
                            SpawnCommand("No id");
                        }
                        break;
                    case CommandTypes.AddmMoney:
                        additionalcommand = InputText.text.Remove(0, Commands[i].commandName.Length + 1);
                        if(int.TryParse(additionalcommand, out _))
                        {
                            // The parsed amount is passed to the inventory's CheckGold with true.
                            // A value that does not fit in an int fails TryParse and logs "No
                            // money".
                            FindObjectOfType<Inventory>().CheckGold(int.Parse(additionalcommand), true);
                            SpawnCommand("Money add:"+int.Parse(additionalcommand).ToString());
                        }
                        else
                        {
                            SpawnCommand("No money");
                        }
                        break;
                }
                // The first entry whose prefix matches handles the input, even if its argument was
                // rejected, so no later entry is tried.
                IsDone = true;
                break;
            }
        }
        if(!IsDone)
        {
            SpawnCommand("Non command");
        }
        // Cleared after every non-empty input, whether or not a command ran.
        InputText.text = "";
    }
    void SpawnCommand(string command)
    {
        // Each log line is a new prefab instance under CommandsPanel, so lines build up until the
        // console is opened again.
        var commandobj = Instantiate(CommandPrefab, CommandsPanel);
        commandobj.GetComponent<TextMeshProUGUI>().text = command;
    }
    public void OpenConsole()
    {
        ConsolePanel.SetActive(true);
        // Sets the shared flag that Update checks on the next F12 press to allow closing.
        Inventory.AnotherPanelOpen = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        FindObjectOfType<Inventory>().Player.enabled = false;
        open = true;

        //Clear 
        for(int i = 0; i < CommandsPanel.childCount; i++)
        {
            Destroy(CommandsPanel.GetChild(i).gameObject);
        }
    }

    public void CloseConsole()
    {
        ConsolePanel.SetActive(false);
        Inventory.AnotherPanelOpen = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        FindObjectOfType<Inventory>().Player.enabled = true;
        open = false;
    }
    private void Update()
    {
        // F12 opens only when nothing else is open. It closes only when this console is open, the
        // shared flag is set and the inventory is closed.
        if(Input.GetKeyDown(KeyCode.F12))
        {
            if(!open && !Inventory.AnotherPanelOpen && !Inventory.InvenOpen)
            {
                OpenConsole();
            }
            else if(open && Inventory.AnotherPanelOpen && !Inventory.InvenOpen)
            {
                CloseConsole();
            }
        }
    }
}
