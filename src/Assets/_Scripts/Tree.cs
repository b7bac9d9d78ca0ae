/*
 * A damageable tree: once health falls below 1, it tips 90 degrees about its local X axis over
 * FallTime seconds, spawns its drops and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class Tree : MonoBehaviour
{
    public int id;
    public string Name;
    public int Lvl;
    public float maxHealth = 100f;
    public float health;
    public bool dead;
    public bool Flip;
    [SerializeField] private float FallTime = 1.5f;
    public DropEnemyOrAnimal[] Drop;

    void Awake()
    {
        health = maxHealth;
    }

    public void Damage(float dmg)
    {
        if (dead)
        {
            return;
        }
        health -= dmg;
        // dead makes later hits return early, so the fall starts once.
        if (health < 1)
        {
            health = 0;
            dead = true;
            StartCoroutine(Falling());
        }
    }

    IEnumerator Falling()
    {
        float angle = 0;
        while (angle < 90f)
        {
            // The step is capped at the remaining angle, so the total is exactly 90. FallTime 1.5
            // at 60 fps turns 1 degree a frame.
            float step = Mathf.Min(90f * Time.deltaTime / FallTime, 90f - angle);
            angle += step;
            transform.Rotate(new Vector3(step, 0, 0));
            yield return null;
        }
        ItemDrop.Spawn(Drop, transform.position);
        Destroy(gameObject);
    }
}
