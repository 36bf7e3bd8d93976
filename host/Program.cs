/*
 * The player: does Unity's part for the game's scripts. It builds each scene, runs the frame loop and
 * reads one typed command a line from standard input (see README.md).
 */
using System;
using System.Linq;

public static class Program
{
    public static void Main(string[] args)
    {
        Player.Start(args.Contains("--english"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Player.Execute(line)) return;
        }
    }
}
