/*
 * Rolls each drop entry's percentage chance and, on success, instantiates a random count of that
 * item's prefab. The copies stack one unit apart upward from the position, each with a small
 * random push.
 */
using UnityEngine;

public static class ItemDrop
{
    public static void Spawn(DropEnemyOrAnimal[] Drop, Vector3 position)
    {
        for (int i = 0; i < Drop.Length; i++)
        {
            // Range(0,100) yields 0 to 99, so Chance 30 passes 30 times in 100 and 100 always
            // passes.
            if (Random.Range(0, 100) < Drop[i].Chance)
            {
                // The int Range excludes its maximum, hence the +1: MinCount 1 and MaxCount 3 give
                // 1, 2 or 3.
                int count = Random.Range(Drop[i].MinCount, Drop[i].MaxCount + 1);
                int height = 1;
                for (int j = 0; j < count; j++)
                {
                    // DropID is 1-based: ID n is the n-th child of the shared prefabs parent.
                    GameObject drop = Object.Instantiate(Inventory.PrefabsParentStatic.transform.GetChild(Drop[i].DropID - 1).gameObject, new Vector3(position.x, position.y + height, position.z), Quaternion.identity);
                    drop.AddComponent<ItemPos>();
                    if (drop.GetComponent<Rigidbody>())
                    {
                        float force = Random.Range(-2f, 2f);
                        drop.GetComponent<Rigidbody>().AddForce(new Vector3(force, 0, force));
                    }
                    height++;
                }
            }
        }
    }
}
