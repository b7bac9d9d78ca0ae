/*
 * Shows a header and description on a child panel for two seconds, then hides it. Error stops any
 * running display first, so a new message replaces the old one and gets its own full two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ErrorPanel : MonoBehaviour
{
    Text ErrorHeader;
    Text ErrorDesc;
    GameObject ErrorPanels;
    void Start()
    {
        // Expects the first child to be the panel, with the header and description Text components
        // as its first two children.
        ErrorPanels = transform.GetChild(0).gameObject;
        ErrorHeader = transform.GetChild(0).GetChild(0).GetComponent<Text>();
        ErrorDesc = transform.GetChild(0).GetChild(1).GetComponent<Text>();
    }

    public void Error(string header, string desc)
    {
        StopAllCoroutines();
        StartCoroutine(ErrorSet(header,desc));
    }
    IEnumerator ErrorSet(string header,string desc)
    {
        ErrorHeader.text = header;
        ErrorDesc.text = desc;
        ErrorPanels.SetActive(true);
        yield return new WaitForSeconds(2);
        ErrorPanels.SetActive(false);
    }
}
