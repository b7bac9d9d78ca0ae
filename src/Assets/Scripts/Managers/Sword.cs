/*
 * Runs a melee combo for the held weapon. Each left click plays the next combo animation, waits
 * for the swing, then casts a ray up to two units from the screen centre. The ray either damages a
 * Mob and spawns blood, or spawns an impact effect tinted with the struck mesh's material. Damage
 * adds the base value to attack buffs from food, Statistic and EnchantBuffs, and the perk speed
 * buff scales both animation speed and swing delay. Any hit also uses up the AmountItem and
 * refreshes the inventory. Update resets the combo after an idle time or after the fourth click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Sword : MonoBehaviour
{
    Statistic statistics;
    [SerializeField] private int Dmg;
    Animator anim;
    food buffs;
    AmountItem amount;
    [SerializeField] AudioSource AU;
    [SerializeField] AudioClip Swing;
    bool IsAttack;
    bool Combo;
    [SerializeField]
    int AttackIndex;
    public GameObject BloodParticle;
    public GameObject ImpactParticle;
    public KeyCode Fire;
    float Timer = 0;
    Camera MainCamera;
    private void Awake()
    {
        statistics = FindObjectOfType<Statistic>();
        amount = GetComponent<AmountItem>();
        anim = GetComponent<Animator>();
        buffs = FindObjectOfType<food>();
        MainCamera = Camera.main;
    }
    /// <summary>
    /// Copies the equipped inventory entry's damage value into AmountItem.Amount, matching on
    /// IDInventory; if several entries match, the last one wins.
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
    /// <summary>
    /// AttackIndex picks the Combo bool and then advances. On the click where it was 3 it becomes
    /// 4, so no swing or hit happens and Update returns the combo to 0.
    /// </summary>
    IEnumerator AnimSwordAttack()
    {
        anim.speed = statistics.SpeedBuff;
        anim.SetBool("Combo" + AttackIndex.ToString(), true);
        IsAttack = true;
        Combo = true;
        Timer = 0;
        AttackIndex += 1;

        if (AttackIndex == 4)
        {
            IsAttack = false;
            yield break;
        }
        AU.PlayOneShot(Swing);
        // With SpeedBuff 1.5 the ray is cast about 0.8 / 1.5 ≈ 0.53 s after the click.
        yield return new WaitForSeconds(0.8f / statistics.SpeedBuff);
        Ray ray = MainCamera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        if (Physics.Raycast(ray, out RaycastHit hit, 2))
        {
            if (hit.collider.GetComponent<Mob>())
            {
                hit.collider.GetComponent<Mob>().TakeDamage((Dmg + this.buffs.AttackBuff + statistics.AttackBuff + GetComponent<EnchantBuffs>().AttackBuff), true);
                // The effect spawns one unit along the ray from the camera, not at the hit point.
                Instantiate(BloodParticle, new Vector3(MainCamera.transform.position.x + ray.direction.x,
               MainCamera.transform.position.y + ray.direction.y, MainCamera.transform.position.z + ray.direction.z),
               MainCamera.transform.rotation);
            }
            else if (hit.collider.GetComponent<MeshRenderer>())
            {
                // Impact particles take the material of the mesh that was struck.
                Instantiate(ImpactParticle, new Vector3(MainCamera.transform.position.x + ray.direction.x,
               MainCamera.transform.position.y + ray.direction.y, MainCamera.transform.position.z + ray.direction.z),
               MainCamera.transform.rotation).GetComponent<ParticleSystemRenderer>().material = hit.collider.GetComponent<MeshRenderer>().material;
            }
            if (amount.Amount != 0)
            {
                amount.DeleteAmount();
                FindObjectOfType<Inventory>().DisplayItems();
            }
        }
        IsAttack = false;
        // Clears the Combo bools above the current index, up to 2. With AttackIndex 1 it clears
        // only Combo2; with 2 or more it clears nothing.
        for (int i = 2; i > AttackIndex; i--)
        {
            anim.SetBool("Combo" + i.ToString(), false);
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0) && !IsAttack && !Inventory.AnotherPanelOpen && !Inventory.InvenOpen)
        {
            StartCoroutine(AnimSwordAttack());
        }
        if (Combo)
        {
            Timer += 1 * Time.deltaTime;
            // The idle window shrinks as speed grows: SpeedBuff 1 allows 1 s and 1.5 allows 0.5 s,
            // while at 2 or more any elapsed time ends the combo.
            if (Timer > 2 - statistics.SpeedBuff)
            {
                Timer = 0;
                Combo = false;
                anim.SetBool("Combo0", false);
                anim.SetBool("Combo1", false);
                anim.SetBool("Combo2", false);
                AttackIndex = 0;
            }
        }
        // Catches the index reaching 4 in the coroutine, so the next click starts again from
        // Combo0.
        if (AttackIndex == 4)
        {
            Timer = 0;
            Combo = false;
            anim.SetBool("Combo0", false);
            anim.SetBool("Combo1", false);
            anim.SetBool("Combo2", false);
            AttackIndex = 0;
        }
    }
    /// <summary>
    /// Clears IsAttack so an attack cut short by disabling does not block clicks once the component
    /// is active again.
    /// </summary>
    private void OnDisable()
    {
        IsAttack = false;
        anim.SetBool("isdmg", false);
    }
}
