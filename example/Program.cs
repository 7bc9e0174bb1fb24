// The start: does the engine's part only. It builds the scenes in code, runs frames and reads the
// player's commands from standard input, one a line (see README.md).
using System;
using System.IO;

public static class Program
{
    public static void Main()
    {
        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        string seed = Environment.GetEnvironmentVariable("TRUCK_RANDOM_SEED");
        if (seed != null) UnityEngine.EngineHost.SeedRandom(int.Parse(seed));
        GameConsole.Boot(Environment.GetEnvironmentVariable("TRUCK_DATA_PATH") ?? Path.Combine(home, ".truck-delivery"),
            Environment.GetEnvironmentVariable("TRUCK_BUNDLE_ID") ?? "com.example.truckdelivery",
            Environment.GetEnvironmentVariable("TRUCK_DEVELOPMENT_BUILD") != "0");
        string line;
        while ((line = Console.ReadLine()) != null && GameConsole.Run(line))
        {
        }
        UnityEngine.EngineHost.Quit();
    }
}
