using UnityEngine;
using Xunit;

/// <summary>
/// A level: troops, sending, upgrades, capture, towers, spells, the enemy AI and the pause menu.
/// </summary>
public class LevelTests : Session
{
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

    [Fact]
    public void After_ice_on_the_neutral_building_the_enemy_still_sends_its_garrison()
    {
        Level();
        Do("hover magic", "click ice", "wait 10.5", "click magic", "click neutral");
        Assert.Equal("middles", Engine.Find("neutral").tag);

        var enemy = Get<PlayerController>("enemy");
        enemy.cur_hp = enemy.max_hp;
        int balls = Engine.objects.FindAll(g => g.tag == "enemys_tag").Count;
        Do("wait 0.1");
        Assert.Equal(balls + 1, Engine.objects.FindAll(g => g.tag == "enemys_tag").Count);
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
