using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example in "main" and plays it with typed commands, as a user does; the printed
/// lines are kept in output.
/// </summary>
public abstract class Session
{
    protected readonly StringWriter output = new StringWriter();

    protected Session()
    {
        Console.SetOut(output);
        Program.Start();
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Program.Do(line);
    }

    protected static void Level() => Do("press menu StartButtonClick", "press levels Button_start");

    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();
}
