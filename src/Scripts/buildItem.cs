/*
 * CreateBuild starts building mode with the stored building and inventory ids. Disabling the
 * component cancels the selection unless a placement is in progress.
 */
using UnityEngine;

public class buildItem : MonoBehaviour
{
    [SerializeField] private int id;
    [SerializeField] private int idInventory;

    [SerializeField] private BuildScript build;

    public void CreateBuild()
    {
        build = FindObjectOfType<BuildScript>();
        build.SelectBuild(id, idInventory);
    }

    private void OnDisable()
    {
        build = FindObjectOfType<BuildScript>();
        if(build != null)
        {
            if (!build._IsBuilding)
            {
                build.UnSelectBuild();
            }
        }
    }
}
