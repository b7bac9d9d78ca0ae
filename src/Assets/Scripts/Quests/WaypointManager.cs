/*
 * Every 0.1 s, places a screen-space marker over the current waypoint and shows its distance from
 * the camera in whole metres. The marker is clamped so it stays fully on screen. SelectActiveQuest
 * takes the list and index from the last active quest, and the marker hides while the list is
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class waypoint : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

    }
}


public class WaypointManager : MonoBehaviour
{
    public int WaypointIndex;
    public Image WaypointImage;
    public Text DistanceText;
    public List<waypoint> waypoints;
    void Start()
    {
        StartCoroutine(CheckWayPoint());
    }
    IEnumerator CheckWayPoint()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (waypoints.Count != 0)
            {
                WaypointImage.gameObject.SetActive(true);
                // Half the image size keeps the whole marker inside the screen. For example, a
                // 40-pixel-wide image on a 1920-pixel screen limits x to 20..1900.
                float minX = WaypointImage.GetPixelAdjustedRect().width / 2;
                float maxX = Screen.width - minX;

                float minY = WaypointImage.GetPixelAdjustedRect().height / 2;
                float maxY = Screen.height - minY;

                // The unclamped position is written here first and is replaced after clamping
                // below.
                Vector2 pos = WaypointImage.transform.position = Camera.main.WorldToScreenPoint(waypoints[WaypointIndex].transform.position);

                // A negative dot product means the target is behind the camera, so the marker is
                // pushed to the edge opposite its projected side. For example, a point projected
                // left of centre goes to maxX.
                if (Vector3.Dot((waypoints[WaypointIndex].transform.position - Camera.main.transform.position), Camera.main.transform.forward) < 0)
                {
                    if (pos.x < Screen.width / 2)
                    {
                        pos.x = maxX;
                    }
                    else
                    {
                        pos.x = minX;
                    }
                }
                pos.x = Mathf.Clamp(pos.x, minX, maxX);
                pos.y = Mathf.Clamp(pos.y, minY, maxY);

                WaypointImage.transform.position = pos;

                DistanceText.text = Vector3.Distance(waypoints[WaypointIndex].transform.position, Camera.main.transform.position).ToString("0") + "m";
            }
            else WaypointImage.gameObject.SetActive(false);
        }
    }
    public void SelectActiveQuest(QuestsManager Qmag)
    {
        // If several quests are active the last one wins; if none is active, the previous list and
        // index stay.
        for (int i = 0; i < Qmag.Quests.Count; i++)
        {
            if (Qmag.Quests[i].Actived)
            {
                waypoints = Qmag.Quests[i].WayPoints;
                WaypointIndex = Qmag.Quests[i].WaypointIndex;
            }
        }
    }


    /// <summary>
    /// The index must be below the waypoint count, since the coroutine indexes the list directly.
    /// </summary>
    public void SelectIndex(int index)
    {
        WaypointIndex = index;
    }
    public void WaypointsClear()
    {
        waypoints.Clear();
    }
}
