/// <summary>
/// Two states for a tamed creature: waiting or active.
/// </summary>
public enum TamedStatus
{
    Wait,
    Active
}
