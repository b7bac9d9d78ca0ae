/*
 * Converts one tree's prefab id, position and rotation to and from a TreeSaveValues record. Save
 * reads the rotation from the first child, while LoadPos applies the stored rotation to this
 * object's own transform.
 */
using UnityEngine;

public class TreeSave : MonoBehaviour
{
    public int ID;
    public Vector3 Pos;
    public Vector3 Rotation;
    public TreeSaveValues Save()
    {
        // The id comes from the Tree component and is used on load as an index into the tree
        // prefab list.
        ID = GetComponent<Tree>().id;
        TreeSaveValues values = new TreeSaveValues();
        
        Pos = GetComponent<Transform>().position;
        Rotation = transform.GetChild(0).GetComponent<Transform>().rotation.eulerAngles;

        values.ID = ID;
        values.PosX = Pos.x;
        values.PosY = Pos.y;
        values.PosZ = Pos.z;

        values.RotX = Rotation.x;
        values.RotY = Rotation.y;
        values.RotZ = Rotation.z;

        return values;
    }
    public void LoadPos(TreeSaveValues values)
    {
        ID = values.ID;

        Pos.x = values.PosX;
        Pos.y = values.PosY;
        Pos.z = values.PosZ;

        Rotation.x = values.RotX;
        Rotation.y = values.RotY;
        Rotation.z = values.RotZ;

        transform.position = Pos;
        transform.rotation = Quaternion.Euler(Rotation);
    }
}
