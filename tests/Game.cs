using System.IO;
using GameDataEditor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new start of the host, played with its own commands; Do returns what they printed.
/// </summary>
public class Game
{
    public static readonly string[] ToGarage = { "click Cover OnSetting", "click Cover OnPlayer", "frames 130" };
    public static readonly string[] ToLevel1 = { "click Cover OnSetting", "click Cover OnPlayer", "frames 130", "click Garage Play", "frames 130", "click LevelSelect OnLevel 1", "frames 70" };
    public static readonly string[] DriveToStop = { "key UpArrow 120", "frames 90" };

    readonly StringWriter output = new StringWriter();

    public Game(params string[] commands)
    {
        Engine.Out = output;
        Program.Start();
        Do(commands);
    }

    public static GDEUserData User { get { return Main.Sington().GetUserData(); } }

    public static CarParkGameRule Rule { get { return CarParkGameRule.instanse; } }

    public string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Program.Command(command);
        }
        string text = output.ToString().Replace("\r", "");
        Assert.DoesNotContain("error ", text);
        return text;
    }

    /// <summary>
    /// The lines of show, each framed by newlines.
    /// </summary>
    public string Show()
    {
        return "\n" + Do("show");
    }
}
