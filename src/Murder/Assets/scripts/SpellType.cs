/// <summary>
/// Three spell kinds: attack, durability and speed.
/// </summary>
public enum SpellType
{
    attack,
    durability,
    speed
}
