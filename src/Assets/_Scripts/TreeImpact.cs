/*
 * A hit zone that passes damage to its tree multiplied by BonusMultiplier, and removes itself once
 * that tree is dead or destroyed.
 */
using UnityEngine;

public class TreeImpact : MonoBehaviour
{
    public Tree InAddedTree;
    [SerializeField] private float BonusMultiplier = 2f;

    public void DamageToTree(float dmg)
    {
        InAddedTree.Damage(dmg * BonusMultiplier);
    }

    void Update()
    {
        if (InAddedTree == null || InAddedTree.dead)
        {
            Destroy(gameObject);
        }
    }
}
