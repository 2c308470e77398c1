/*
 * Wraps one game run for tests. Each construction resets the game assembly's mutable statics to
 * their first-seen values, points the save location at its own folder and captures console output.
 * Do slices that output per batch of commands, and Dispose scans it for exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the game as the host starts it: fresh statics, a fresh save folder, the output caught.
public sealed class Harness : IDisposable
{
    /// <summary>
    /// The snapshot is taken once, when Harness is first used. It holds every static field that is
    /// neither const nor readonly, and skips open generic types, whose fields cannot be read.
    /// </summary>
    private static readonly Dictionary<FieldInfo, object> initialStatics = typeof(GameInformation).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    public readonly GameHost Host = new GameHost();
    public readonly string SaveFolder;

    // A run that shares saveFolder with an earlier one finds that run's save.
    public Harness(bool start = true, string saveFolder = null)
    {
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "idle-dungeon-test-" + Guid.NewGuid().ToString("N"));
        foreach (KeyValuePair<FieldInfo, object> field in initialStatics) field.Key.SetValue(null, field.Value);
        // This variable is process-wide, like the restored statics and Console.SetOut, which is
        // why parallel test runs are turned off.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        Console.SetOut(output);
        if (start) Host.Start();
    }

    public string SavePath { get { return Path.Combine(SaveFolder, "playerInfo.dat"); } }

    // Runs typed commands; returns what they printed.
    public string Do(params string[] lines)
    {
        // Output before this offset belongs to earlier calls, so only the text past it is
        // returned.
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines) Host.Execute(line);
        return output.ToString().Substring(from);
    }

    public T Get<T>(string name) where T : class
    {
        return Host.Find(name)?.GetComponent<T>();
    }

    public List<Character> Party
    {
        get { return GameObject.FindGameObjectsWithTag("Active Party Member").Select(o => o.GetComponent<Character>()).ToList(); }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // Any captured text that mentions Exception fails the test at the end of the using block.
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
