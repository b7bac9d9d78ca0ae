/// <summary>
/// Three mob temperaments: friendly, wild or angry.
/// </summary>
public enum MobType
{
    Friendly,
    Wild,
    Angry
}
