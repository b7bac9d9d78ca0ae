/*
 * Holds the shared tooltip widgets and the offset used to place them beside the cursor. A
 * coroutine started in Awake checks every 2 seconds for a ResolusionSettings entry whose size
 * matches the screen exactly. For a match, it takes the alternate offsets when the mouse's y
 * position is above MaxMouseX, and the normal offsets otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ToolTipManager : MonoBehaviour
{
    public float offsetX = 0f;
    public float offsetY = 0f;
    /// <summary>
    /// When no entry matches the current screen size, the offsets keep whatever values they last
    /// had.
    /// </summary>
    public ToolTipResolusion[] ResolusionSettings;
    public GameObject tooltipobj;
    public Image icon;
    public Text itemName;
    public Text description;
    public Text durability;
    public Text EnchantLevel;
    [Header("Enchants")]
    public Text[] EnchantLevelsText;
    void Awake()
    {
        StartCoroutine(CheckResolusion());
    }
    public void CloseToolTip()
    {
        tooltipobj.SetActive(false);
    }
    IEnumerator CheckResolusion()
    {
        while (true)
        {
            for (int i = 0; i < ResolusionSettings.Length; i++)
            {
                if (ResolusionSettings[i].ScreenWidth == Screen.width && Screen.height == ResolusionSettings[i].ScreenHeight)
                {
                    if (Input.mousePosition.y > ResolusionSettings[i].MaxMouseX)
                    {
                        offsetX = ResolusionSettings[i].AnotherOffsetX;
                        offsetY = ResolusionSettings[i].AnotherOffsetY;
                    }
                    else
                    {
                        offsetX = ResolusionSettings[i].offsetX;
                        offsetY = ResolusionSettings[i].offsetY;
                    }
                }
            }
            yield return new WaitForSeconds(2);
        }
    }
}
/// <summary>
/// Offsets for one exact screen width and height. Tooltip adds the chosen pair to the mouse's pixel
/// position.
/// </summary>
[System.Serializable]
public class ToolTipResolusion
{        
    public int ScreenWidth;
    public int ScreenHeight;
    public int offsetX;
    public int offsetY;
    public int MaxMouseX;
    public int AnotherOffsetX;
    public int AnotherOffsetY;
}
