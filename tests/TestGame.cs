using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game started as the start program starts it: its own data folder, the start's scene builder and
// typed commands, frames of 1/60 s. The engine stand-in is static, so tests run one at a time.
public sealed class TestGame : IDisposable
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Commands Commands;
    public readonly string DataPath;

    public TestGame(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Host.Clear();
        Host.ErrorCount = 0;
        Commands = new Commands(Output);
        Commands.Start(DataPath);
    }

    // Runs command lines as typed into the start program; returns what they printed.
    public string Run(params string[] lines)
    {
        int start = Output.GetStringBuilder().Length;
        foreach (var line in lines) Commands.Run(line);
        return Output.ToString().Substring(start);
    }

    public void Wait(float seconds) => Commands.Wait(seconds);

    public static object Read(string expression) => Commands.Read(expression);

    public void Dispose()
    {
        Host.Clear();
        Assert.True(Host.ErrorCount == 0, "errors were logged:\n" + Output);
    }
}
