using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time, each from a fresh start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the little scenes a test needs with the example's builders, and loads them.
static class World
{
    public static GameMaster Gm => Program.Find<GameMaster>("GameMaster");

    // Scene 0 as the example builds it, then these scenes in build order; runs until scene 0 has started.
    public static void Begin(params (string name, Action build)[] scenes)
    {
        Engine.Reset();
        Engine.AddScene("Main_Menu", Program.MainMenu);
        foreach ((string name, Action build) in scenes)
            Engine.AddScene(name, build);
        Load(0);
    }

    public static void Load(int index)
    {
        SceneManager.LoadScene(index);
        Program.Run(0.06f);
    }

    // One room, entered from scene 0.
    public static Player Room(Action build)
    {
        Begin(("Room", build));
        Load(1);
        return Program.Find<Player>("Player");
    }
}
