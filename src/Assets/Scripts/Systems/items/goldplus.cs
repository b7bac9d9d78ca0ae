/*
 * Raises a popup one unit per frame and destroys it after its TimeToDie frame counter passes 120.
 */
using UnityEngine;

public class goldplus : MonoBehaviour
{
    public float TimeToDie;
    private void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y+5, transform.position.z), 1);
        TimeToDie++;
        if(TimeToDie > 120)
        {
            Destroy(gameObject);
        }
    }
}
