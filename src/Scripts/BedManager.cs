/*
 * Handles respawning the player at the chosen bed. Beds add themselves to the list, and sleeping
 * in one makes its spawn point mainSpawn and hands it to the EnemyRaid. SpawnPlayer calls
 * Food.Alive and then teleports the player to mainSpawn, taking the temperature from that bed.
 * With no spawn set, it deletes the save and reloads the first scene instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BedManager : MonoBehaviour
{
    public List<bed> beds;

    public food Food;

    [SerializeField] ErrorPanel errorPanel;

    public Transform mainSpawn;
    public Transform Player;

    public void SpawnPlayer()
    {
        Food.Alive();

        StartCoroutine(Teleport());
    }

    public void SetSpawn(Transform spawn)
    {
        mainSpawn = spawn;
        for (int i = 0; i < beds.Count; i++)
        {
            beds[i].IsMain = false;
        }
        FindObjectOfType<EnemyRaid>().bed = spawn;
    }

    public void DontSleep()
    {
        errorPanel.Error("Сон", "Спать можно только ночью");
    }

    IEnumerator Teleport()
    {
        var inven = FindObjectOfType<Inventory>();
        inven.Player.enabled = false;
        if (mainSpawn != null)
        {
            var temp = FindObjectOfType<Temperature>();
            // The bed component is taken from the third child of the spawn point's parent, so a
            // bed prefab must keep that child order.
            var bd = mainSpawn.gameObject.transform.parent.GetChild(2).GetComponent<bed>();

            temp.LocationTemp = bd.CurrTemperature;

            Player.transform.position = new Vector3(mainSpawn.position.x, mainSpawn.position.y, mainSpawn.position.z);
            yield return new WaitForSeconds(0.2f);
            inven.Player.enabled = true;
            yield break;
        }
        SaveScript.DeleteSave();
        UnityEngine.SceneManagement.SceneManager.LoadScene((int)Scenes.Scene1);
    }
}
