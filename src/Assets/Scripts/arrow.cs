/*
 * A projectile that damages the first Mob it hits and then destroys itself. Any other collision
 * freezes it in place as kinematic, and a 10-second timer removes it in every case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class arrow : MonoBehaviour
{
    public int Damage;

    private void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.GetComponent<Mob>())
        {
            other.gameObject.GetComponent<Mob>().TakeDamage(Damage,true);
            Destroy(gameObject);
         }
        
        GetComponent<Rigidbody>().isKinematic = true;
    }
    private void Start()
    {
        StartCoroutine(TimeToDestroy());
    }
    private IEnumerator TimeToDestroy()
    {
        yield return new WaitForSeconds(10);
        Destroy(this.gameObject);
    }
}
