/// <summary>
/// Five command kinds, each naming the action a command performs.
/// </summary>
public enum CommandTypes
{
    AddItem,
    ChangeTime,
    ChangeWeather,
    SpawnEntity,
    AddmMoney
}
