/// <summary>
/// Build indices of the two scenes; Host registers and loads them by these values.
/// </summary>
public enum Scenes
{
    MainMenu = 0,
    Scene1 = 1
}
