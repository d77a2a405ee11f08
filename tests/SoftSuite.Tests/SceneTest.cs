using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the player's scene in a working folder of its own, reading what it prints.
public abstract class SceneTest : IDisposable
{
    private readonly StringWriter screen = new StringWriter();
    protected readonly string folder = Directory.CreateTempSubdirectory("softsuite").FullName;

    protected SceneTest()
    {
        Directory.SetCurrentDirectory(folder);
        Player.Screen = screen;
    }

    // A start of the program: a new scene over the same working folder.
    protected void Start()
    {
        ProtocolCOM.tipoDeExperimento = "Classic";
        ProtocolCOM.calibrating = false;
        screen.GetStringBuilder().Clear();
        Player.Build();
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines) Player.Command(line);
    }

    protected string Screen { get { return screen.ToString(); } }

    protected static void Save(string name, string text)
    {
        Directory.CreateDirectory(@"\Users\Public\LibrariesSE\");
        File.WriteAllText(@"\Users\Public\LibrariesSE\" + name + ".txt", text);
    }

    protected static string Saved(string name)
    {
        return File.ReadAllText(@"\Users\Public\LibrariesSE\" + name + ".txt");
    }

    public virtual void Dispose()
    {
        Player.Screen = Console.Out;
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(folder, true);
    }
}
