/*
 * Drives the perk panel. In Start, each child under PerksParent is bound to select the Perks entry
 * with the same index on pointer down. DisplayPerks gives each icon a sprite by perk class and
 * dims perks that are not active. The open key toggles the panel: while it is open, the cursor is
 * freed and the inventory's Player component is disabled. The static Inventory flags keep it from
 * opening over another panel and mark it as that open panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StatisticUI : MonoBehaviour
{
    [SerializeField] private Statistic statistic;
    public GameObject StatisticPanel;
    public Transform PerksParent;

    #region UI

    [Header("UI")]
    [SerializeField] TextMeshProUGUI PerkNameText, PerkDesctiptionText, PerkNeedPointsText, UnusedPointsText;

    #endregion

    #region Sprites

    [Header("Sprites")]
    [SerializeField] Sprite AttackSprite, DefenceSprite, SpeedSprite, EnergyRecoverySprite, EnergySpendingSprite, MaxHealthSprite;

    #endregion

    #region Other

    [Header("Other")]
    [SerializeField] KeyCode OpenKey;
    bool open;

    #endregion
    void Start()
    {
        for (int i = 0; i < PerksParent.childCount; i++)
        {
            // Copies the loop variable so each listener keeps its own index instead of the final
            // value.
            int index = i;
            EventTrigger Etrigger = PerksParent.GetChild(i).gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener((data) =>
            {
                statistic.SelectPerk(index);
            });
            Etrigger.triggers.Add(entry);
        }
    }
    public void DisplayPerks()
    {
        // Child i maps to Perks[i], so Perks needs at least as many entries as PerksParent has
        // children.
        for (int i = 0; i < PerksParent.childCount; i++)
        {
            Image icon = PerksParent.GetChild(i).GetChild(0).GetComponent<Image>();
            switch (statistic.Perks[i].Class)
            {
                case PerkClass.Attack:
                    icon.sprite = AttackSprite;
                    break;
                // AxeAttack perks reuse the attack icon.
                case PerkClass.AxeAttack:
                    icon.sprite = AttackSprite;
                    break;
                case PerkClass.Defence:
                    icon.sprite = DefenceSprite;
                    break;
                case PerkClass.Speed:
                    icon.sprite = SpeedSprite;
                    break;
                case PerkClass.EnergyRecovery:
                    icon.sprite = EnergyRecoverySprite;
                    break;
                case PerkClass.Energyspending:
                    icon.sprite = EnergySpendingSprite;
                    break;
                case PerkClass.Health:
                    icon.sprite = MaxHealthSprite;
                    break;
                default:
                    break;
            }
            if (!statistic.Perks[i].Active)
            {
                // Perks that are not active are drawn at half opacity.
                icon.color = new Color(1, 1, 1, 0.5f);
            }
            else
            {
                icon.color = new Color(1, 1, 1, 1);
            }
        }
        UnusedPointsText.text = "Unused points:" + FindObjectOfType<LevelSystem>().NonActivePoints.ToString();
    }
    public void DisplayPerk(Perk perk)
    {
        PerkNameText.text = perk.PerkName;
        PerkDesctiptionText.text = perk.PerkDescription;
        PerkNeedPointsText.text = "Need Point:" + perk.cost.ToString();
    }
    void Update()
    {
        if (Input.GetKeyDown(OpenKey))
        {
            // Opening needs every panel closed. Closing needs both this panel's own flag and the
            // shared flag, which this panel sets when it opens.
            if (!Inventory.AnotherPanelOpen && !Inventory.InvenOpen && !open)
                OpenStatistic();
            else if (Inventory.AnotherPanelOpen && open)
                CloseStatistic();
        }
    }
    private void OpenStatistic()
    {
        open = true;
        Inventory.AnotherPanelOpen = true;
        // Turns off the Inventory's Player component while the panel holds the mouse.
        FindObjectOfType<Inventory>().Player.enabled = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        StatisticPanel.SetActive(true);
        DisplayPerks();
        // Shows the last selected perk, or the first one on the first open.
        DisplayPerk(statistic.Perks[statistic.SelectedId]);
    }
    void CloseStatistic()
    {
        open = false;
        Inventory.AnotherPanelOpen = false;
        FindObjectOfType<Inventory>().Player.enabled = true;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        StatisticPanel.SetActive(false);
    }

}
