/*
 * Saves and restores the trees in the scene. SaveTrees walks two levels under TreeParent and
 * collects a record from every object that has a TreeSave. LoadTrees uses a storage whose
 * FirstSave is false. It destroys those scene trees and instantiates one prefab per record under
 * NewTreeParent, picking the prefab by ID from the children of TreePrefabsParent. When FirstSave
 * is true, LoadTrees leaves the scene's trees as placed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TreeSaveValues
{
    public int index;

    public int ID;

    public float PosX;
    public float PosY;
    public float PosZ;
    public float RotX;
    public float RotY;
    public float RotZ;
}
public class TreeSaveManager : MonoBehaviour
{
    public Transform TreeParent;
    public Transform NewTreeParent;
    public Transform TreePrefabsParent;
    /// <summary>
    /// Requires each saved ID to be a valid child index of TreePrefabsParent, in the same order the
    /// prefabs had when saved.
    /// </summary>
    public void LoadTrees(TreesStorage trees)
    {
        if (!trees.FirstSave)
        {
            for(int i = 0; i < TreeParent.childCount; i++)
            {
                for(int j = 0; j < TreeParent.GetChild(i).childCount; j++)
                {
                    if (TreeParent.GetChild(i).GetChild(j).GetComponent<TreeSave>())
                    {
                        // Destroy is deferred to the end of the frame, so the nested loops still
                        // see every child.
                        Destroy(TreeParent.GetChild(i).GetChild(j).gameObject);
                    }
                }
            }
        }
        if (trees.FirstSave) return;
        
        GameObject[] TreePrefabs = new GameObject[TreePrefabsParent.childCount];
        for(int i = 0; i < TreePrefabs.Length; i++)
        {
            TreePrefabs[i] = TreePrefabsParent.GetChild(i).gameObject;
        }
        for(int i = 0; i < trees.TreeSaves.Count; i++)
        {
            var spawnedprefab = Instantiate(TreePrefabs[trees.TreeSaves[i].ID], new Vector3(trees.TreeSaves[i].PosX, trees.TreeSaves[i].PosY, trees.TreeSaves[i].PosZ), Quaternion.identity);
            spawnedprefab.transform.parent = NewTreeParent;

            if (!spawnedprefab.GetComponent<Tree>().Flip)
            {
                // Only the Y rotation is restored, applied to the first child. Flipped trees get
                // an extra -90° about x.
                spawnedprefab.transform.GetChild(0).rotation = Quaternion.Euler(0, trees.TreeSaves[i].RotY, 0);
            }
            else
            {
                spawnedprefab.transform.GetChild(0).rotation = Quaternion.Euler(-90, trees.TreeSaves[i].RotY, 0);
            }
        }
    }
    public TreesStorage SaveTrees()
    {
        TreesStorage trees = new TreesStorage();
        trees.TreeSaves = new List<TreeSaveValues>();
        for (int i = 0; i < TreeParent.childCount; i++)
        {
            for (int j = 0; j < TreeParent.GetChild(i).childCount; j++)
            {
                if (TreeParent.GetChild(i).GetChild(j).GetComponent<TreeSave>())
                {
                    trees.TreeSaves.Add(TreeParent.GetChild(i).GetChild(j).GetComponent<TreeSave>().Save());

                }
            }
        }
        // Marks the storage as holding real data, so a later LoadTrees replaces the scene trees.
        trees.FirstSave = false;

        return trees;
    }

}
[System.Serializable]
public class TreesStorage
{
    public List<TreeSaveValues> TreeSaves;
    /// <summary>
    /// True means no trees were recorded and LoadTrees should keep the scene's own trees.
    /// </summary>
    public bool FirstSave;
}
