/*
 * Shows a use prompt while this object's collider overlaps a useArea trigger, and fires that
 * area's event when F is pressed with neither the inventory nor another panel open. A check once
 * per second hides the prompt if the remembered area has been destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class useArea : MonoBehaviour
{
    public string AreaName;
    public UnityEvent AreaEvent;

    void Start()
    {

    }

}
public class useScript : MonoBehaviour
{

    [SerializeField] Text NameText;
    [SerializeField] GameObject usePanel;
    [SerializeField] useArea uarea;
    bool InArea;
    void Start()
    {
        StartCoroutine(CheckZone());
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<useArea>())
        {
            uarea = other.GetComponent<useArea>();
            usePanel.SetActive(true);
            NameText.text = uarea.AreaName;
            InArea = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<useArea>())
        {
            // uarea is kept after exit, so InArea alone stops F from firing the old area's event.
            InArea = false;
            usePanel.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F) && InArea && uarea != null &&
            !Inventory.InvenOpen && !Inventory.AnotherPanelOpen)
        {
            uarea.AreaEvent.Invoke();
        }
    }
    IEnumerator CheckZone()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Handles an area destroyed while overlapped, which the exit handler never reports;
            // Unity's overloaded null test is true for destroyed objects.
            if (uarea == null)
            {
                InArea = false;
                usePanel.SetActive(false);
            }
        }
    }
}
