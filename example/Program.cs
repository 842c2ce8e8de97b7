// The player: starts at the Login scene and runs one command a line from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Player.Start();
        string line;
        while (!Player.Quit && (line = Console.ReadLine()) != null)
        {
            string output = Player.Exec(line);
            if (output.Length > 0) Console.Write(output);
        }
    }
}
