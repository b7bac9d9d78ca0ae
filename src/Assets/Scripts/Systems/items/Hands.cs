/*
 * Keeps the hands object trailing the main camera and shows one held item at a time, hiding every
 * child of hands before activating the chosen one.
 */
using UnityEngine;


public class Hands : MonoBehaviour
{
    public Transform hands;
    public Transform Player;
    
    private void Start()
    {
        hands.position = Player.position;
    }
    public void DeleteAllinHands()
    {
        for (int i = 0; i < hands.childCount; i++)
        {
            hands.GetChild(i).gameObject.SetActive(false);
        }
    }
    public void ShowItemInHands(GameObject obj)
    {
        DeleteAllinHands();
        obj.SetActive(true);
    }
    private void Update()
    {
        // Moves at most one unit per frame toward the camera and closes a quarter of the remaining
        // rotation gap each frame, so turns ease in rather than snap.
        if (hands.transform.position != Camera.main.transform.position)
            hands.position = Vector3.MoveTowards(hands.transform.position, Camera.main.transform.position, 1);
        if (hands.transform.rotation != Camera.main.transform.rotation)
        {
            hands.transform.rotation = Quaternion.
                Lerp(hands.transform.rotation, 
                Camera.main.transform.rotation, .25f);
        }
    }
}
