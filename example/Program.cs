/*
 * Reads a game length in seconds and an optional input file of lines "time name value", keeps the
 * readable lines sorted by time, loads MainScene and steps the engine one frame at a time. Before
 * each frame it applies every input whose time has come, as an axis value, a button press or a
 * click on a shown object. After every 60th frame it prints one state line read from the
 * GameController, while the engine's own lines reach the console through Engine.Output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The start: loads MainScene and plays SECONDS of game time at 60 frames a second, fed by a timed
/// input file, printing what a player would see and hear and, once a second, the state of play.
/// </summary>
public static class Program
{
    /// <summary>
    /// The only names accepted as input: click takes an object name as its value, and every other
    /// name takes a number.
    /// </summary>
    static readonly string[] Names = { "Horizontal", "Vertical", "Horizontal2", "Vertical2", "Fire1", "Fire2", "click" };

    public static int Main(string[] args)
    {
        // Invariant culture makes "0.5" parse and times print with a dot, whatever the machine's
        // settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length < 1 || !float.TryParse(args[0], out float seconds))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SECONDS [INPUT]");
            return 1;
        }
        var input = new List<(float time, string name, string value)>();
        string[] lines = args.Length > 1 ? File.ReadAllLines(args[1]) : new string[0];
        for (int i = 0; i < lines.Length; i++)
        {
            string[] parts = lines[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Exactly three parts are needed, e.g. "1.5 Fire1 1" is kept, while "1.5 Jump 1" or
            // "1.5 Fire1" is reported and skipped; blank lines give no parts and are skipped
            // silently.
            if (parts.Length == 3 && float.TryParse(parts[0], out float time) && Names.Contains(parts[1]) && (parts[1] == "click" || float.TryParse(parts[2], out _)))
            {
                input.Add((time, parts[1], parts[2]));
            }
            else if (parts.Length > 0)
            {
                Console.WriteLine($"input line {i + 1} can't be read and is skipped: {lines[i]}");
            }
        }
        // OrderBy is stable, so inputs with equal times keep their file order.
        input = input.OrderBy(line => line.time).ToList();

        Engine.Output = Console.WriteLine;
        MainScene.Register();
        Application.LoadLevel("MainScene");
        int next = 0;
        // E.g. 2.5 seconds rounds to 150 frames; frame n ends at time n / 60, so an input at time
        // 1.0 is applied just before frame 60, and any time up to 1 / 60 before frame 1.
        for (int frame = 1; frame <= Math.Round(seconds * 60); frame++)
        {
            for (; next < input.Count && input[next].time <= frame / 60f; next++)
            {
                Apply(input[next].name, input[next].value);
            }
            Engine.Step();
            if (frame % 60 == 0)
            {
                PrintState();
            }
        }
        return 0;
    }

    static void Apply(string name, string value)
    {
        if (name == "click")
        {
            IPointerClickHandler clickable = GameObject.Find(value)?.GetComponent<IPointerClickHandler>();
            if (clickable == null)
            {
                Console.WriteLine($"{Time.time,7:F2} click {value}: no such button shown");
                return;
            }
            clickable.OnPointerClick(new PointerEventData());
        }
        else if (name.StartsWith("Fire"))
        {
            // Only a value of exactly 1 presses the button; any other number releases it.
            Input.SetButton(name, float.Parse(value) == 1);
        }
        else
        {
            Input.SetAxis(name, float.Parse(value));
        }
    }

    static void PrintState()
    {
        GameController game = GameObject.Find("GameController").GetComponent<GameController>();
        ScoreCounter left = game.LeftScoreCounter, right = game.RightScoreCounter;
        Console.WriteLine($"{Time.time,7:F2} state: player 1 {Ship(game.Player1)}; player 2 {Ship(game.Player2)}; ball {Position(game.BallScript)}; kraken {Position(game.KrakenScript)}; "
            + $"lives {left.CurrentLives}-{right.CurrentLives}; score {left.CurrentScore}-{right.CurrentScore}; ReleaseKrakenUI {Shown(game.ReleaseKrakenUI)}; WinUI {Shown(game.WinUI)}");
    }

    static string Position(Component component)
    {
        // The comparison uses the engine's Object equality, so a destroyed component also prints
        // none.
        return component == null ? "none" : $"({component.transform.position.x:F2}, {component.transform.position.y:F2})";
    }

    static string Ship(Player player)
    {
        return player == null ? "none" : $"at {Position(player)} heading {player.transform.rotation.eulerAngles.z:F0} MaxSpeed {player.MaxSpeed}";
    }

    static string Shown(GameObject ui) => ui.activeSelf ? "shown" : "hidden";
}
