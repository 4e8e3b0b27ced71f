using System;

/// <summary>Starts the game in scene 0 and reads one command a line from standard input.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var game = new Game(args.Length > 0 ? args[0] : "save");
        Console.WriteLine("Scene 0 loaded. Commands: click, toggle, slide, tap, touch, key, wait, show, quit.");
        string line;
        while (!game.Quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(game.Run(line));
    }
}
