// Test harness: a fresh engine with its own data folder for each test, the scenes registered, Game_Manager built.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Harness
{
    public static Game_Manager NewGame()
    {
        EngineHost.Echo = false;
        EngineHost.Reset(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        Game_Manager.Instance = null;
        Scenes.RegisterAll();
        return Scenes.GameManager();
    }

    /// The texts of the toasts shown so far.
    public static string[] Toasts() => Debug.Lines.Where(l => l.StartsWith("Toast Message : \n")).Select(l => l.Substring(16)).ToArray();

    public static void NoErrors() => Xunit.Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
}
