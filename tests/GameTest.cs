// Loads the example's "game" scene on the stand-in engine for each test, with saved data of its own.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        Scenes.Register();
    }

    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "island-test-" + Guid.NewGuid() + ".txt");

    // Each test is a new program: a new engine, ad network and ads SDK.
    protected GameTest()
    {
        Host.EchoToConsole = false;
        PlayerPrefs.FilePath = prefsFile;
        Host.Reset();
        AdsManager.adController = null;
        FyberPlugin.FyberCallback.Reset();
    }

    // Loads "game" and steps one frame, so every Start has run.
    protected GameController Load(bool tutorSeen = true)
    {
        if (tutorSeen && !PlayerPrefs.HasKey("tutor_")) PlayerPrefs.SetInt("tutor_", 1);
        Host.LoadScene("game");
        Host.Step();
        return GameController.Instance;
    }

    protected static int Count(ItemType type)
    {
        InventoryBackpack backpack = InventoryBackpack.Instance;
        return backpack.itemsDictionary.ContainsKey(type) ? backpack.itemsDictionary[type].count : 0;
    }

    protected static bool Logged(string text)
    {
        return Host.Log.Any(line => line.Contains(text));
    }

    public void Dispose()
    {
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
        Host.Reset();
        File.Delete(prefsFile);
    }
}
