using System;

// The start: builds the main menu, then runs one command a line from standard input.
public static class Program
{
    public static void Main()
    {
        Player.Start();
        string line;
        while (!UnityEngine.Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Player.Command(line);
        }
    }
}
