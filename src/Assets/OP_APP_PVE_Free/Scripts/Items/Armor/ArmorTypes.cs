/// <summary>
/// Three armour slot kinds an armour item can belong to.
/// </summary>
public enum ArmorTypes
{
    Helmet,
    Top,
    Pants
}
