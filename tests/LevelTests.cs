using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example in "main" and plays it with typed commands, as a user does.
/// </summary>
public class LevelTests
{
    readonly StringWriter output = new StringWriter();

    public LevelTests()
    {
        Console.SetOut(output);
        Program.Start();
    }

    static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Program.Do(line);
    }

    static void Level() => Do("press menu StartButtonClick", "press levels Button_start");

    static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    [Fact]
    public void Sending_takes_half_the_troops_and_the_ball_travels_the_line_to_the_target()
    {
        Level();
        Do("wait 0.5", "click home", "hover neutral");
        var line = Get<LineRenderer>("game");
        Assert.Equal(Engine.Find("home").transform.position, line.GetPosition(0));
        Assert.Equal(Engine.Find("neutral").transform.position, line.GetPosition(1));

        Do("click enemy");
        var home = Get<PlayerController>("home");
        float before = home.cur_hp;
        Do("wait 0.3");
        var ball = Get<BallController>("ball(Clone)");
        Assert.Equal(before / 2, home.cur_hp);
        Assert.Equal((int)(before / 2), ball.my_attack);
        Assert.Equal(Engine.Find("enemy").transform, ball.GetComponent<Pathfinding.AIDestinationSetter>().target);
        Assert.Contains("clip send", output.ToString());

        Do("wait 4");
        Assert.Null(Engine.Find("ball(Clone)"));
        Assert.Contains("clip hit", output.ToString());
    }
}
