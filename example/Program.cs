using System;

/// <summary>
/// The program's start: opens the home scene and reads the player's commands from standard input,
/// one a line, until quit or the end of input. An optional argument names the save folder.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Player player = new Player(args.Length > 0 ? args[0] : null);
        player.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!player.Run(line)) return;
        }
        player.Run("quit");
    }
}
