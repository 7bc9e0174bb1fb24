// Each test starts the game afresh, as a new install would: a new engine, an empty persistent data
// folder (no save, no prefs), then the Menu scene. Commands go through the example's console.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "truck-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Boot();
    }

    protected void Boot(bool developmentBuild = true, string bundleIdentifier = "com.example.truckdelivery")
    {
        typeof(MIBEVO_Show).GetField("first_time_shown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameConsole.Boot(dataPath, bundleIdentifier, developmentBuild);
    }

    // Runs console commands as the player would and returns what they printed.
    protected string Run(params string[] commands)
    {
        var output = new StringWriter();
        GameConsole.Out = output;
        try
        {
            foreach (string command in commands)
            {
                GameConsole.Run(command);
            }
        }
        finally
        {
            GameConsole.Out = Console.Out;
        }
        return output.ToString();
    }

    // The value that `show` prints for a Text (or "NAME fill") now; null when it is not shown.
    protected string Shown(string name)
    {
        string line = Run("show").Split('\n').Select(l => l.TrimEnd('\r')).LastOrDefault(l => l.StartsWith(name + ": "));
        return line == null ? null : line.Substring(name.Length + 2);
    }

    // A new game in Denver on the first run, with the first-run screens closed and time running.
    protected void NewGame()
    {
        Run("call DENVER LocationClick", "wait 0.1", "call TutorialCloseButton OnPointerClick", "call SettingsCloseButton OnPointerClick");
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try
        {
            Directory.Delete(dataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
