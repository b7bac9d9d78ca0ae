/*
 * Saves the player's world position as three floats and moves the player back to that position on
 * load.
 */
using UnityEngine;

public class PlayerSavePos : MonoBehaviour
{
    public Vector3 Pos;
    public void LoadPos(PlayerPosValues values)
    {
        Pos.x = values.xPos;
        Pos.y = values.yPos;
        Pos.z = values.zPos;
        // The CharacterController is turned off around the move because, while enabled, it can
        // override a direct change to transform.position.
        GetComponent<CharacterController>().enabled = false;
        transform.position = Pos;
        GetComponent<CharacterController>().enabled = true;
    }
    public PlayerPosValues SavePosition()
    {
        Pos = transform.position;
        return new PlayerPosValues {xPos = Pos.x, yPos = Pos.y, zPos = Pos.z }  ;
        
    }
}
[System.Serializable]
public class PlayerPosValues
{
    public float xPos;
    public float yPos;
    public float zPos;
}
