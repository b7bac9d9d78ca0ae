/*
 * Drives a held axe for felling trees. Each frame it casts a ray from the screen centre up to 3
 * units to find a Tree, either through a collider whose parent holds the Tree or through a
 * TreeImpact that points at one, and fills a tooltip with that tree's name, health and level. A
 * left click starts a swing coroutine, which waits for the hit moment and then casts a shorter ray
 * to deal damage. Each landed hit spends one use from the AmountItem and refreshes the inventory
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Axe : MonoBehaviour
{
    
    /// <summary>
    /// Base damage per hit. Statistic's AxeAttackBuff and the EnchantBuffs AttackBuff are added to
    /// it at the moment of the strike.
    /// </summary>
    [SerializeField] private float Attack;
    /// <summary>
    /// Axe strength. A tree takes damage only when this is at least its Lvl, and the tooltip level
    /// turns green under the same test.
    /// </summary>
    [SerializeField] private int Streng;
    private Animator anim;
    private AmountItem amount;
    private AudioSource AU;
    /// <summary>
    /// Tooltip root. Awake reads its first four children in order as the name text, HP text, level
    /// text and HP slider, so reordering those children breaks the lookup.
    /// </summary>
    [SerializeField] private GameObject TreeToolTip;
    private Text TreeNameText;
    private Text HpTreeText;
    private Text LVLTreeText;
    private Slider HpSlider;
    [SerializeField] private GameObject Particle;
    private Tree SelectTree;
    [SerializeField] private AudioClip Attacking;
    [SerializeField] private AudioClip BonusAttacking;
    [SerializeField] private AudioClip FailidAttack;
    [SerializeField] private AudioClip Swing;
    [SerializeField] private AudioClip DestroyingTree;
    /// <summary>
    /// Set from the start of a swing until its recovery ends, which blocks a second click.
    /// OnDisable clears it because a swing cut short never reaches its last line.
    /// </summary>
    private bool IsAttack;
    private Statistic statistics;
    public KeyCode Fire;

    private Camera MainCamera;
    void Awake()
    {
        amount = GetComponent<AmountItem>();
        statistics = FindObjectOfType<Statistic>();
        TreeNameText = TreeToolTip.transform.GetChild(0).GetComponent<Text>();
        HpTreeText = TreeToolTip.transform.GetChild(1).GetComponent<Text>();
        LVLTreeText = TreeToolTip.transform.GetChild(2).GetComponent<Text>();
        HpSlider = TreeToolTip.transform.GetChild(3).GetComponent<Slider>();
        anim = GetComponent<Animator>();
        // The AudioSource is taken from the parent, so the axe must sit under an object that has
        // one.
        AU = transform.parent.GetComponent<AudioSource>();
        MainCamera = Camera.main;
    }
    /// <summary>
    /// Copies itemDmg.Damage from the equipped inventory entry with this axe's id into Amount. If
    /// several entries match, the last one wins; if none matches, Amount keeps its old value.
    /// </summary>
    public void PickUp()
    {
        Inventory inventory = FindObjectOfType<Inventory>();

        for (int i = 0; i < inventory.item.Count; i++)
        {
            if (inventory.item[i].id == amount.IDInventory && inventory.item[i].Equiped)
            {
                amount.Amount = inventory.item[i].itemDmg.Damage;
            }
        }
    }
    private void Update()
    {
        // A swing starts only when none is running and neither the inventory nor another panel is
        // open. The tooltip check below runs either way.
        if (Input.GetKeyDown(KeyCode.Mouse0)&& !IsAttack&&Inventory.AnotherPanelOpen == false && Inventory.InvenOpen == false)
        {
            StartCoroutine(AnimAxeAttack());
        }
        // The 3-unit tooltip ray is longer than the 2-unit strike ray, so a tree can show its
        // tooltip while still out of reach.
        if (Physics.Raycast(MainCamera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)), out var hit, 3f))
        {
            // Cleared every frame so that a hit on a non-tree hides the tooltip instead of keeping
            // the last tree.
            SelectTree = null;
            if(hit.collider.transform.parent != null)
            {
                if (hit.collider.transform.parent.GetComponent<Tree>())
                {
                    SelectTree = hit.collider.transform.parent.GetComponent<Tree>();

                }
            }

            // When both lookups succeed, the TreeImpact result overrides the parent's Tree.
            if(hit.collider.GetComponent<TreeImpact>())
            {
                SelectTree = hit.collider.GetComponent<TreeImpact>().InAddedTree;
            }    
            if (SelectTree != null)
            {
                if (SelectTree.dead)
                {
                    TreeToolTip.SetActive(false);
                    return;
                }
                TreeToolTip.SetActive(true);
                TreeNameText.text = SelectTree.Name;
                // Shows max HP, then current HP to one decimal. For example, max 50 and health
                // 12.34 give "50HP/12.3HP".
                HpTreeText.text = SelectTree.maxHealth.ToString()+"HP/"+ SelectTree.health.ToString("0.0") +"HP";
                LVLTreeText.text = "LVL - " + SelectTree.Lvl;
                LVLTreeText.color = Streng >= SelectTree.Lvl ? Color.green : Color.red;
                HpSlider.maxValue = SelectTree.maxHealth;
                HpSlider.value = SelectTree.health;
            }
            else
            {
                TreeToolTip.SetActive(false);
            }
        }
        else
        {
            TreeToolTip.SetActive(false);
        }
    }

    /// <summary>
    /// Each wait is divided by SpeedBuff: 0.5 s until the hit test, then 0.1 s until the animation
    /// flag clears, then 0.4 s until a new swing is allowed. With SpeedBuff 2 the whole swing takes
    /// 0.5 s instead of 1 s.
    /// </summary>
    private IEnumerator AnimAxeAttack()
    {
        anim.speed = statistics.SpeedBuff;
        anim.SetBool("isdmg",true);
        IsAttack = true;
        AU.PlayOneShot(Swing);
        // The hit is tested after this delay, so the aim at that moment counts, not the aim at the
        // click.
        yield return new WaitForSeconds(0.5f/statistics.SpeedBuff);
        Ray ray = MainCamera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        if (Physics.Raycast(ray, out var hit, 2f))
        {
            if(hit.collider.transform.parent != null)
            {
                if (hit.collider.transform.parent.GetComponent<Tree>())
                {
                    Tree tree = hit.collider.transform.parent.GetComponent<Tree>();
                    
                        if (Streng >= tree.Lvl)
                        {
                         // The particle spawns one unit along the ray from the camera, because a
                         // ray's direction is normalized.
                         Instantiate(Particle,new Vector3(MainCamera.transform.position.x+ray.direction.x,MainCamera.transform.position.y + ray.direction.y, MainCamera.transform.position.z + ray.direction.z), MainCamera.transform.rotation);
                         // Damage is Attack plus AxeAttackBuff plus the enchant AttackBuff; for
                         // example, 10 + 2 + 3 deals 15. The axe must carry an EnchantBuffs
                         // component.
                         tree.Damage(Attack + statistics.AxeAttackBuff + GetComponent<EnchantBuffs>().AttackBuff);
                         // Health below 1 after the hit counts as the felling blow for the sound.
                         if (tree.health < 1)
                         {
                                AU.PlayOneShot(DestroyingTree);
                         }
                        AU.PlayOneShot(Attacking);
                            // Uses are spent only while Amount is nonzero; hits still land when it
                            // is zero.
                            if (amount.Amount != 0)
                            {
                                amount.DeleteAmount();
                                FindObjectOfType<Inventory>().DisplayItems();
                            }
                        }
                        else
                        {
                            AU.PlayOneShot(FailidAttack);
                        }

                    }
                }
            else
            {
                // This branch runs only when the hit collider has no parent. A parented collider
                // whose parent lacks a Tree does nothing.
                if (hit.collider.GetComponent<TreeImpact>())
                {
                    TreeImpact treeImpact = hit.collider.GetComponent<TreeImpact>();
                    if (Streng >= treeImpact.InAddedTree.Lvl)
                    {
                        treeImpact.DamageToTree(Attack + statistics.AxeAttackBuff + GetComponent<EnchantBuffs>().AttackBuff);
                        if (treeImpact.InAddedTree.health < 1)
                        {
                            AU.PlayOneShot(DestroyingTree);
                        }
                        AU.PlayOneShot(Attacking);
                        // Hits through a TreeImpact also play the bonus sound on top of the normal
                        // one.
                        AU.PlayOneShot(BonusAttacking);
                        if (amount.Amount != 0)
                        {
                            amount.DeleteAmount();
                            FindObjectOfType<Inventory>().DisplayItems();
                        }
                    }
                    else
                    {
                        AU.PlayOneShot(FailidAttack);
                    }
                }
            }    
        }
        yield return new WaitForSeconds(0.1f / statistics.SpeedBuff);
        anim.SetBool("isdmg", false);
        yield return new WaitForSeconds(0.4f / statistics.SpeedBuff);
        IsAttack = false;
    }
    /// <summary>
    /// Resets the swing state and the animation and hides the tooltip when the axe is put away.
    /// </summary>
    private void OnDisable()
    {
        IsAttack = false;
        anim.SetBool("isdmg", false);
        if(TreeToolTip != null)
        {
            TreeToolTip.SetActive(false);
        }
    }
}
