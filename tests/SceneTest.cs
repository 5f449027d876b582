using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh MainScene, played one frame, with no key held; keeps the lines
/// that a player would see and hear.
/// </summary>
public abstract class SceneTest
{
    protected readonly List<string> Seen = new List<string>();
    protected readonly GameController Game;

    protected SceneTest()
    {
        foreach (string name in new[] { "Horizontal", "Vertical", "Horizontal2", "Vertical2", "Fire1", "Fire2" })
        {
            Input.SetAxis(name, 0);
            Input.SetButton(name, false);
        }
        Engine.Output = Seen.Add;
        MainScene.Register();
        Application.LoadLevel("MainScene");
        Game = GameObject.Find("GameController").GetComponent<GameController>();
        Engine.Step();
    }

    protected int Heard(string line) => Seen.Count(seen => seen.EndsWith(line));

    // Presses a button for one frame.
    protected static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Step();
        Input.SetButton(button, false);
    }

    protected static void PlayUntil(Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    protected static string SpriteOf(GameObject ui) => ui.GetComponent<UnityEngine.UI.Image>().sprite.name;
}
