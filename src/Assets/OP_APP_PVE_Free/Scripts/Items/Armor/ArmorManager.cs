/*
 * Holds the armor piece worn in each of three slots and shows it in the matching UI images.
 * DisplayArmor shows an opaque image with the piece's sprite when a slot is filled, and a fully
 * transparent image when it is empty. OnApplicationQuit clears all three slots.
 */
using UnityEngine;
using UnityEngine.UI;
public class armorManager : MonoBehaviour
{
    public armorItem Helmet;
    public armorItem Top;
    public armorItem Pants;
    public Image TopImage;
    public Image HelmetImage;
    public Image PantsImage;
    public void DisplayArmor()
    {
        // An empty slot is hidden through alpha 0 rather than by disabling the Image, so the Image
        // component stays enabled.
        if (Top != null)
        {
            TopImage.color = new Color(1f, 1f, 1f, 1);
            TopImage.sprite = Top.ArmorSprite;
        }
        else
        {
            TopImage.color = new Color(1f, 1f, 1f, 0);
        }
        if (Helmet != null)
        {
            HelmetImage.color = new Color(1f, 1f, 1f, 1);
            HelmetImage.sprite = Helmet.ArmorSprite;
        }
        else
        {
            HelmetImage.color = new Color(1f, 1f, 1f, 0);
        }
        if (Pants!= null)
        {
            PantsImage.color = new Color(1f, 1f, 1f, 1);
            PantsImage.sprite = Pants.ArmorSprite;
        }
        else
        {
            PantsImage.color = new Color(1f, 1f, 1f, 0);
        }
    }
    private void OnApplicationQuit()
    {
        Helmet = null;
        Top = null;
        Pants = null;
    }
}
