using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs in a folder of its own holding a copy of packdata/, from a world that the engine
/// stand-in clears; an exception that a frame, command or coroutine printed fails the test.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly string previous = Directory.GetCurrentDirectory();
    private readonly TextWriter console = Console.Out;
    private readonly Commands commands = new Commands();
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Directory.CreateDirectory(Path.Combine(folder, "packdata"));
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "packdata")))
            File.Copy(file, Path.Combine(folder, "packdata", Path.GetFileName(file)));
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(output);
        TileInspector.Focus = null;
    }

    protected void Load(string scene)
    {
        Scenes.Register();
        Engine.Start(scene);
    }

    /// <summary>Runs typed commands as the start does and returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var line in lines)
            commands.Execute(line);
        return output.ToString().Substring(start);
    }

    protected static GameObject Find(string name, int n = 0)
    {
        return Commands.Objects().Where(o => o.name == name && o.activeInHierarchy).ElementAtOrDefault(n);
    }

    protected static int Count(string name)
    {
        return Commands.Objects().Count(o => o.name == name && o.activeInHierarchy);
    }

    protected static string TextOf(string name, int n = 0)
    {
        return Find(name, n).GetComponent<Text>().text;
    }

    protected static Color ColorOf(string name, int n = 0)
    {
        return Find(name, n).GetComponent<Image>().color;
    }

    public void Dispose()
    {
        var errors = Engine.Errors.ToList();
        Engine.Reset();
        Console.SetOut(console);
        Directory.SetCurrentDirectory(previous);
        Directory.Delete(folder, true);
        Assert.Empty(errors);
    }
}
