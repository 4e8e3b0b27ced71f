using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game in a temporary save folder, driven by the example's commands.</summary>
public static class Play
{
    public static Game New()
    {
        string folder;
        return New(out folder);
    }

    public static Game New(out string folder)
    {
        folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        return new Game(folder);
    }

    public static bool Active(string name) { return Game.Find(name).activeInHierarchy; }
}
