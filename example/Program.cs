// Starts the game as Unity's player would: the main menu first, then the typed commands the README lists, one a line.
public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(args.Length > 0 ? args[0] : "./gamedata");
        string line;
        while (!host.Quit && (line = System.Console.ReadLine()) != null) host.Do(line);
        if (!host.Quit) host.Do("quit");
    }
}
