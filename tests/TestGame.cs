using System;
using System.IO;
using System.Text;
using System.Threading;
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
    readonly TextWriter _console = Console.Out;
    readonly ErrorLines _errors;

    public TestGame(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Host.Clear();
        Console.SetOut(_errors = new ErrorLines(_console));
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

    /// <summary>Error lines printed since the start (Debug.LogError*, and exceptions caught in scripts' messages).</summary>
    public int Errors
    {
        get => _errors.Count;
        set => _errors.Count = value;
    }

    public void Dispose()
    {
        Host.Clear();
        Console.SetOut(_console);
        Assert.True(Errors == 0, "errors were logged:\n" + Output);
    }

    // The console while the game runs: counts the "[error] " lines and passes every line on.
    sealed class ErrorLines : TextWriter
    {
        readonly TextWriter _next;
        public int Count;

        public ErrorLines(TextWriter next) => _next = next;

        public override Encoding Encoding => _next.Encoding;
        public override void Write(char value) => _next.Write(value);
        public override void Write(string value) => _next.Write(value);

        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("[error] ")) Interlocked.Increment(ref Count);
            _next.WriteLine(value);
        }
    }

    /// <summary>Writes to both: a test's copy of the console's lines, and the console it replaced (errors are counted there).</summary>
    public sealed class Tee : TextWriter
    {
        readonly TextWriter _copy, _console;

        public Tee(TextWriter copy, TextWriter console)
        {
            _copy = copy;
            _console = console;
        }

        public override Encoding Encoding => _console.Encoding;
        public override void Write(char value) { _copy.Write(value); _console.Write(value); }
        public override void Write(string value) { _copy.Write(value); _console.Write(value); }
        public override void WriteLine(string value) { _copy.WriteLine(value); _console.WriteLine(value); }
    }
}
