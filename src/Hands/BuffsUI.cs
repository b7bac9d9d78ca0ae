/*
 * Rebuilds the row of buff icons. It destroys the existing icons, then creates one per buff and
 * picks its sprite by using the buffType's enum value as an index into BuffSprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuffsUI : MonoBehaviour
{
    [SerializeField] private Transform BuffsParent;
    [SerializeField] private GameObject BuffPrefab;
    [SerializeField] private Sprite[] BuffSprites;

    public void ShowBuffs(List<buffs> buff)
    {

        for (int i = 0; i < BuffsParent.childCount; i++)
        {
            Destroy(BuffsParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < buff.Count; i++)
        {
            GameObject buffPrefab = Instantiate(BuffPrefab, BuffsParent);
            // BuffSprites needs one sprite for every FoodBuffs value, in enum order.
            buffPrefab.transform.GetChild(0).GetComponent<Image>().sprite = BuffSprites[(int)buff[i].buffType];
        }

    }
}
