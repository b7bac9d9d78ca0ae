/*
 * Holding StretchingKey builds draw strength up to MaxStretching, and letting go drains it at 1
 * per second down to zero. AttackKey, with no panel open, fires only if the inventory holds the
 * arrow item and the draw is above 20. The arrow flies at the draw value as its speed and carries
 * the bow's Damage. Firing spends one bow use, removes one arrow from the first matching stack,
 * and resets the draw.
 */
using UnityEngine;
using UnityEngine.UI;
public class bow : MonoBehaviour
{
	public int Damage;
	public float MaxStretching = 25;
	public float StretchingPower = 2;
	private float Stretching;
	public Transform ArrowSpawn;
	public int ArrowInventoryId;
	public GameObject arrowPrefab;
	public KeyCode AttackKey;
	public KeyCode StretchingKey;
	private AmountItem amount;

	private AudioSource AU;

	[SerializeField] private AudioClip ArrowReleseSound;
	[SerializeField] private AudioClip BowImpactSound;


	void Start()
    {
		AU = GetComponentInParent<AudioSource>();
        amount = GetComponent<AmountItem>();
    }
    public void PickUP()
    {
        Inventory inventory = GameObject.FindObjectOfType<Inventory>();
        amount = GetComponent<AmountItem>();
        Stretching = 0;
        for (int i = 0; i < inventory.item.Count; i++)
        {
            if (inventory.item[i].id == amount.IDInventory && inventory.item[i].Equiped)
            {
                amount.Amount = inventory.item[i].itemDmg.Damage;
            }
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(AttackKey)&&Inventory.AnotherPanelOpen==false&&Inventory.InvenOpen==false)
        {
            ArrowRelese();
        }
        if (Input.GetKeyDown(StretchingKey))
        {
			AU.PlayOneShot(BowImpactSound);
        }
        if (Input.GetKey(StretchingKey))
        {
            // With the defaults of 2 per second and a cap of 25, reaching the firing threshold of
            // 20 takes more than 10 seconds of holding.
            Stretching += StretchingPower * Time.deltaTime;
            if(Stretching>= MaxStretching)
            {
                Stretching = MaxStretching;

            }
        }
        else
        {
            Stretching-=1 * Time.deltaTime;
            if(Stretching < 0)
            {
                Stretching = 0;
            }
        }
    }

    private void ArrowRelese()
    {
        Inventory inventory = GameObject.FindObjectOfType<Inventory>();
        bool HaveArrow = false;
        for (int i = 0; i < inventory.item.Count; i++)
        {
            if (inventory.item[i].id == ArrowInventoryId)
            {
                HaveArrow = true;
            }
        }
        
        // The threshold of 20 is fixed, so MaxStretching must be above 20 or the bow can never
        // fire.
        if(HaveArrow && Stretching > 20)
        {
            GameObject arrow= Instantiate(arrowPrefab, ArrowSpawn.position, ArrowSpawn.rotation);
            arrow.GetComponent<Rigidbody>().velocity = arrow.transform.forward * Stretching;
            arrow.GetComponent<arrow>().Damage = Damage;
            amount.DeleteAmount();

			for (int i = 0; i < inventory.item.Count; i++)
			{
				if (inventory.item[i].id == ArrowInventoryId)
				{
					// A stack of one is replaced by an empty Item instead of being decremented to
					// zero.
					if (inventory.item[i].countItem > 1)
					{
						inventory.item[i].countItem--;
					}
					else if (inventory.item[i].countItem <= 1)
					{
						inventory.item[i] = new Item();
					}
					break;
				}
			}

			AU.PlayOneShot(ArrowReleseSound);
			inventory.DisplayItems();
			Stretching = 0;
        }
	}
}
