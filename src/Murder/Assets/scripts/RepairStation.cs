/*
 * Holds a bench's accepted item ids and matching per-id repair rates, and opens the MainRepair
 * panel with them.
 */
using UnityEngine;

public class RepairStation : MonoBehaviour
{
    public int[] AcceptedId;
    public float[] CostRepair;
  

  
    public void OpenRepair() {
        FindObjectOfType<MainRepair>().OpenRepair(GetComponent<RepairStation>());
    }
}
