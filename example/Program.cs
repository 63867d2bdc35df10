using System;

/// <summary>
/// Starts the game at the Bootstrap scene, then runs the typed commands until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.WriteLine("Pads 0 to 3 plugged in. Commands: wait S, press P B, stick P X Y, unplug P, plug P, show.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Host.Run(line));
        }
    }
}
