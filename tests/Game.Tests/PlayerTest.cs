using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test: a clean engine on a fresh data folder, the player's own commands, and what the game
/// printed and stored. A script exception fails the test.
/// </summary>
public abstract class PlayerTest : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected PlayerTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
        Console.SetOut(output);
        Engine.Reset(Scenes.Build);
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.errors);
    }

    /// <summary>Stores prefs as an earlier run would have left them.</summary>
    protected static void Prefs(params (string key, object value)[] prefs)
    {
        foreach (var (key, value) in prefs)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, (string)value);
        }
        PlayerPrefs.Save();
    }

    /// <summary>The two cubes at the left and the one at the right make a line of three with a swipe.</summary>
    protected static readonly string[] lineOfThree = { "1 1 . . . 1 . . ." };

    /// <summary>
    /// A saved game to resume, past the tutorial: rows as show prints them, the bottom row last; rows
    /// not given above them are empty.
    /// </summary>
    protected static void SavedBoard(params string[] rows)
    {
        rows = Enumerable.Repeat(". . . . . . . . .", 9 - rows.Length).Concat(rows).ToArray();
        LoadGame.savedGames = new List<TileSprite>();
        for (int col = 0; col < 9; col++)
        {
            for (int row = 0; row < 9; row++)
            {
                char cell = rows[8 - row].Replace(" ", "")[col];
                LoadGame.savedGames.Add(cell == '.' ? TileSprite.empty : (TileSprite)(cell - '1'));
            }
        }
        LoadGame.Save();
        Prefs(("savedgame", 1), ("isFirstPlay", 1));
    }

    /// <summary>Starts the player (the menu) and runs the commands; returns what they printed.</summary>
    protected string Start(params string[] commands)
    {
        Player.Start();
        return Run(commands);
    }

    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands) Player.Run(command);
        return output.ToString().Substring(from);
    }

    /// <summary>The board as show prints it, top row first.</summary>
    protected string[] Board()
    {
        var lines = Run("show").Split('\n');
        return lines.SkipWhile(line => !line.StartsWith("shown:")).Skip(1).Take(9).Select(line => line.Trim()).ToArray();
    }

    protected int Cubes() => Board().Sum(row => row.Count(char.IsDigit));

    /// <summary>Sources of the sound pool now playing the clip.</summary>
    protected static int Playing(string clip) => Engine.FindAll<AudioSource>().Count(source => source.clip?.name == clip && source.isPlaying);
}
