/*
 * Each test builds level 1 with Level and drives it through the same typed commands that Program
 * takes. A wait counts frames of 1/16 second, so "wait 0.5" runs eight frames, and a paused level
 * still runs frames, with no time passing in them. Sounds and scene loads are checked as the "clip
 * NAME" and "scene NAME" lines that the stubs print. A script exception shows up only as its type
 * name in the output, because Engine.Send prints it and the frame goes on.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A level: troops, sending, upgrades, capture, towers, spells, the enemy AI and the pause menu.
/// </summary>
public class LevelTests : Session
{
    static PlayerController Building(string name) => Get<PlayerController>(name);

    /// <summary>
    /// Instantiate names copies of the ball prefab ball(Clone). This returns null when no ball of
    /// that side is in the scene, which tests use to show that nothing was sent.
    /// </summary>
    static BallController Ball(string side) => Engine.objects.Find(g => g.name == "ball(Clone)" && g.tag == side + "_tag")?.GetComponent<BallController>();

    static GameController Game => Get<GameController>("game");

    /// <summary>
    /// Sets the magic building's spell as bought and charged, then casts it on the target.
    /// </summary>
    static void Cast(Skill_State skill, string target)
    {
        var magic = Get<MagicController>("magic");
        (magic.my_skill, magic.my_state) = (skill, Magic_State.magic_is_ready);
        Do("click magic", "click " + target);
    }

    [Fact]
    public void Sending_takes_half_the_troops_and_the_ball_travels_the_line_to_the_target()
    {
        Level();
        // The line runs from the selected home at (-4, 0) to the hovered neutral at (0, -2).
        Do("wait 0.5", "click home", "hover neutral");
        var line = Get<LineRenderer>("game");
        Assert.Equal(Engine.Find("home").transform.position, line.GetPosition(0));
        Assert.Equal(Engine.Find("neutral").transform.position, line.GetPosition(1));

        Do("click enemy");
        var home = Building("home");
        // Troops are read after the target click but before the ball leaves. The ball carries half
        // of them, cut to an int, and home keeps the other half.
        float before = home.cur_hp;
        Do("wait 0.3");
        var ball = Ball("players");
        Assert.Equal(before / 2, home.cur_hp);
        Assert.Equal((int)(before / 2), ball.my_attack);
        Assert.Equal(Engine.Find("enemy").transform, ball.GetComponent<Pathfinding.AIDestinationSetter>().target);
        Assert.Contains("clip send", output.ToString());

        Do("wait 4");
        Assert.Null(Ball("players"));
        Assert.Contains("clip hit", output.ToString());
    }

    [Fact]
    public void After_ice_on_the_neutral_building_the_enemy_still_sends_its_garrison()
    {
        Level();
        // Ice is bought while hovering the magic building, charged for more than 10 seconds, then
        // cast on the neutral building, which stays neutral.
        Do("hover magic", "click ice", "wait 10.5", "click magic", "click neutral");
        Assert.Equal("middles", Engine.Find("neutral").tag);

        var enemy = Building("enemy");
        enemy.cur_hp = enemy.max_hp;
        // At full troops the enemy sends one more enemys_tag ball within 0.1 second, and no
        // exception type name is printed.
        int balls = Engine.objects.FindAll(g => g.tag == "enemys_tag").Count;
        Do("wait 0.1");
        Assert.Equal(balls + 1, Engine.objects.FindAll(g => g.tag == "enemys_tag").Count);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void Troops_regrow_each_second_up_to_max_and_decay_above_it_but_neutral_buildings_do_not_tick()
    {
        Level();
        Do("wait 2");
        // Home at level 0 grows by 1 a second, so 20 becomes 22, shown with one decimal.
        Assert.Equal(22f, Building("home").cur_hp);
        Assert.Equal("22.0", Get<TextMesh>("home_troops").text);
        Assert.Equal(10f, Building("neutral").cur_hp);

        // Above the maximum, troops decay toward it but not below it: fort drops from 45 to 43 and
        // magic from 40.5 to 40. Home, below its maximum, grows from 29.5 and stops at its 30.
        Building("home").cur_hp = 29.5f;
        Building("fort").cur_hp = 45f;
        Building("magic").cur_hp = 40.5f;
        Do("wait 1");
        Assert.Equal(30f, Building("home").cur_hp);
        Assert.Equal(43f, Building("fort").cur_hp);
        Assert.Equal(40f, Building("magic").cur_hp);
    }

    [Fact]
    public void Hovering_a_building_shows_its_stats_and_leaving_clears_them()
    {
        Level();
        Do("hover fort");
        // Fort at level 1 shows max 40, production 1 + 1, speed 2 and defense 1 + 1.
        Assert.Equal("血量:40  生产:2\n速度:2  防御:2", Get<TextMesh>("fort_info").text);
        Do("hover enemy");
        Assert.Equal("", Get<TextMesh>("fort_info").text);
    }

    [Fact]
    public void The_level_button_shows_when_affordable_greys_on_hover_and_upgrades()
    {
        Level();
        var button = Engine.Find("home_up");
        Assert.True(button.activeSelf);
        // Home at level 0 costs level_cost[0] = 10, which its 20 troops afford. Hovering tints the
        // button grey, 150/255.
        Assert.Equal("10", button.GetComponent<TextMesh>().text);
        Do("hover home_up");
        Assert.Equal(new Color(150 / 255f, 150 / 255f, 150 / 255f), button.GetComponent<SpriteRenderer>().color);

        Do("click home_up");
        var home = Building("home");
        // Upgrading spends 10 of the 20 troops and raises the max to level_hp[1] = 40. The button
        // then hides because 10 troops are short of level_cost[1] = 20.
        Assert.Equal((1, 40, 10f, 2f, 2f), (home.cur_level, home.max_hp, home.cur_hp, home.cur_production_speed, home.cur_defense));
        Assert.Contains("clip upgrade", output.ToString());
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void Upgrades_are_refused_when_troops_are_short_or_at_max_level()
    {
        Level();
        var home = Building("home");
        // 9 troops is one short of the cost of 10. Later, at max_level, even 100 troops buy
        // nothing.
        home.cur_hp = 9;
        home.OnButtonClick();
        Assert.Equal((0, 9f), (home.cur_level, home.cur_hp));

        home.cur_level = home.max_level;
        home.cur_hp = 100;
        home.OnButtonClick();
        Assert.Equal((3, 100f), (home.cur_level, home.cur_hp));
    }

    [Fact]
    public void A_double_click_on_the_target_sends_the_whole_garrison_once()
    {
        Level();
        // The second click on the target sends all 20 troops in one ball instead of a second half.
        Do("click home", "click enemy", "click enemy", "wait 0.3");
        Assert.Equal(20, Ball("players").my_attack);
        Assert.False(Game.can_click);
    }

    [Fact]
    public void A_right_click_or_a_second_click_on_the_same_building_cancels_the_send()
    {
        Level();
        // Both cancellations leave no ball and no selected start, but the line's far end stays at
        // the fort.
        Do("click home", "rclick", "click enemy", "wait 0.5");
        Do("click fort", "click fort", "wait 0.5");
        Assert.Null(Ball("players"));
        Assert.False(Game.start_pos);
        Assert.Equal(Engine.Find("fort").transform.position, Get<LineRenderer>("game").GetPosition(1));
    }

    [Fact]
    public void A_ball_reinforces_its_own_side_and_captures_a_building_it_outnumbers_keeping_the_excess()
    {
        Level();
        // Half of home's 20, that is 10 troops, join the fort's own troops, which with regrowth
        // reach 38.
        Do("click home", "click fort", "wait 3.5");
        Assert.Equal(38f, Building("fort").cur_hp);

        // Magic sends its whole 40 at the neutral building of defense 1: 10 - 40 / 1 = -30, and
        // the 30 beyond zero stay as the new garrison.
        Do("click magic", "click neutral", "click neutral", "wait 2");
        var neutral = Building("neutral");
        Assert.Equal(("players", 30f), (neutral.tag, neutral.cur_hp));
        Assert.Equal(Engine.Find("magic").GetComponent<SpriteRenderer>().color, neutral.GetComponent<SpriteRenderer>().color);
        Assert.Equal((4, 0), (Game.players_num, Game.other_num));
        Assert.Contains(neutral.gameObject, Game.players);
        Assert.DoesNotContain(neutral.gameObject, Game.middles);
        Assert.False(neutral.GetComponent<AI>().enabled);
    }

    [Fact]
    public void An_attack_is_divided_by_defense_and_an_enemy_capture_hands_over_AI_and_tower()
    {
        Level();
        var fort = Building("fort");
        // Attack divides the incoming troops by the defense: 20 - 10 / 2 = 15, then 15 - 50 / 2 =
        // -10, which captures the fort with 10 left.
        fort.Attack(-10, new Color(), "enemys");
        Assert.Equal(15f, fort.cur_hp);

        fort.Attack(-50, new Color(1f, 0f, 0f), "enemys");
        Assert.Equal(("enemys", 10f), (fort.tag, fort.cur_hp));
        Assert.True(fort.GetComponent<AI>().enabled);
        Assert.Equal("enemys_tag", Engine.Find("tower").tag);
        Assert.Equal((2, 2), (Game.players_num, Game.enemys_num));
        Assert.Contains(fort.gameObject, Game.enemys);
        Assert.DoesNotContain(fort.gameObject, Game.players);
    }

    [Fact]
    public void The_tower_wears_down_hostile_balls_near_it_and_spares_its_own_side()
    {
        Level();
        Do("click home", "click enemy", "wait 3");
        // The player's ball passes its own tower and keeps all 10 troops, though the tower clip is
        // printed.
        Assert.Equal(10, Ball("players").my_attack);
        Assert.Contains("clip tower", output.ToString());

        Do("press ui Restart", "wait 11");
        var ball = Ball("enemys");
        // 0.75 second after the enemy ball is read, it has 2 fewer troops.
        int troops = ball.my_attack;
        Do("wait 0.75");
        Assert.Equal(troops - 2, ball.my_attack);
    }

    [Fact]
    public void The_magic_building_offers_spells_by_level_and_charges_a_bought_one_for_10_seconds()
    {
        Level();
        Do("hover magic");
        Assert.Equal((true, false, false), (Engine.Find("ice").activeSelf, Engine.Find("poison").activeSelf, Engine.Find("charm").activeSelf));

        Do("click ice");
        var magic = Get<MagicController>("magic");
        // Buying ice takes 25 of magic's 40 troops and starts the charge, which ends between 9.8
        // and 10.1 seconds later.
        Assert.Equal((Magic_State.magic_is_charge, Skill_State.skill_is_ice, 15f), (magic.my_state, magic.my_skill, Building("magic").cur_hp));
        Do("wait 9.8");
        Assert.False(Engine.Find("ice_ready").activeSelf);
        Do("wait 0.3");
        Assert.Equal(Magic_State.magic_is_ready, magic.my_state);
        Assert.True(Engine.Find("ice_ready").activeSelf);
    }

    [Fact]
    public void A_spell_is_refused_while_charging_or_ready_or_when_troops_are_short_and_a_charging_building_cannot_send()
    {
        Level();
        var magic = Get<MagicController>("magic");
        Building("magic").cur_level = 3;
        // Poison is refused with 40 troops even at level 3, while charm takes 35 of them, leaving
        // 5.
        Do("hover magic", "click poison");
        Assert.Equal(Magic_State.magic_is_default, magic.my_state);

        Do("hover magic", "click charm", "hover magic", "click ice");
        Assert.Equal((Skill_State.skill_is_charm, 5f), (magic.my_skill, Building("magic").cur_hp));
        Do("click magic", "click enemy", "wait 0.5");
        Assert.Null(Ball("players"));

        magic.my_state = Magic_State.magic_is_ready;
        Building("magic").cur_hp = 40;
        Do("hover magic", "click ice");
        Assert.Equal((Skill_State.skill_is_charm, 40f), (magic.my_skill, Building("magic").cur_hp));
    }

    [Fact]
    public void Casting_ice_neutralises_poison_drains_and_charm_captures()
    {
        Level();
        Cast(Skill_State.skill_is_ice, "fort");
        var fort = Building("fort");
        // Ice turns the fort neutral and black, moving one building from players to neutrals: 3 -
        // 1 = 2 and 1 + 1 = 2.
        Assert.Equal(("middles", new Color(0, 0, 0)), (fort.tag, fort.GetComponent<SpriteRenderer>().color));
        Assert.Equal((2, 2), (Game.players_num, Game.other_num));

        Cast(Skill_State.skill_is_charm, "neutral");
        Assert.Equal("players", Building("neutral").tag);

        Cast(Skill_State.skill_is_poison, "enemy");
        var enemy = Building("enemy");
        float troops = enemy.cur_hp;
        Do("wait 2");
        // Poison drains the enemy over time, and the magic building returns to its default state.
        Assert.True(enemy.cur_hp < troops);
        Assert.Equal(Magic_State.magic_is_default, Get<MagicController>("magic").my_state);
    }

    [Fact]
    public void The_enemy_upgrades_then_sends_its_garrison_at_the_nearest_neutral_else_the_nearest_player_building()
    {
        Level();
        // The enemy's 30 troops pay level_cost[1] = 20 within a second, taking it to level 2.
        Do("wait 1");
        Assert.Equal(2, Building("enemy").cur_level);
        Do("wait 10");
        // The target is the neutral building, √20 ≈ 4.5 units away, and every troop is sent.
        Assert.Equal(Engine.Find("neutral").transform, Ball("enemys").GetComponent<Pathfinding.AIDestinationSetter>().target);
        Assert.Equal(0f, Building("enemy").cur_hp);

        Do("press ui Restart");
        // With no neutral listed, the nearest player building is fort, √8 ≈ 2.8 units from the
        // enemy, against about 7.6 for magic and 8 for home.
        Game.middles.Clear();
        Building("enemy").cur_level = 2;
        Building("enemy").cur_hp = 50;
        Do("wait 0.1");
        Assert.Equal(Engine.Find("fort").transform, Ball("enemys").GetComponent<Pathfinding.AIDestinationSetter>().target);
        Assert.Equal(50, Ball("enemys").my_attack);
    }

    [Fact]
    public void The_level_ends_when_the_enemies_or_the_player_are_gone()
    {
        Level();
        Cast(Skill_State.skill_is_ice, "enemy");
        Do("wait 0.1");
        Assert.Contains("scene end_scene", output.ToString());

        Program.Start();
        Level();
        Game.players_num = 0;
        Do("wait 0.1");
        // Splitting by the scene line counts its occurrences: two loads give three pieces.
        Assert.Equal(2, output.ToString().Split("scene end_scene").Length - 1);
    }

    [Fact]
    public void Pause_stops_time_and_the_menu_continues_restarts_or_goes_back()
    {
        Level();
        Do("press ui Pause", "wait 2");
        // A time scale of 0 makes each frame's deltaTime 0, so home's 20 troops do not grow while
        // paused.
        Assert.Equal((0f, true, 20f), (Time.timeScale, Engine.Find("pause").activeSelf, Building("home").cur_hp));
        Do("press ui Continue", "wait 1");
        Assert.Equal((1f, false, 21f), (Time.timeScale, Engine.Find("pause").activeSelf, Building("home").cur_hp));

        Do("press ui Pause", "press ui Restart");
        Assert.Equal(2, output.ToString().Split("scene SampleScene").Length - 1);
        Assert.Equal(1f, Time.timeScale);

        // Restart loads the scene that cur_scene names: 4 gives scene_4, and 0 gives the level
        // menu.
        Get<UIController>("ui").cur_scene = 4;
        Do("press ui Restart");
        Get<UIController>("ui").cur_scene = 0;
        Do("press ui Restart", "press levels Button_start", "press ui Pause", "press ui GoBack");
        // Carriage returns are dropped so the check holds with either line ending.
        Assert.EndsWith("scene scene_4\nscene begin_main\nscene SampleScene\nscene main", output.ToString().Replace("\r", "").TrimEnd());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Muting_in_the_level_silences_the_music_and_the_clips()
    {
        Level();
        Do("press ui MuteMusic", "press ui MuteClip");
        Assert.True(Get<AudioSource>("game").mute);
        Do("click home", "click enemy", "wait 4");
        // Only the output after the level loaded is searched, so lines printed by the menu cannot
        // affect the check.
        Assert.DoesNotContain("clip", output.ToString().Split("scene SampleScene")[1]);
        Do("press ui MuteMusic", "press ui MuteClip", "click home", "click enemy", "wait 0.5");
        Assert.False(Get<AudioSource>("game").mute);
        Assert.Contains("clip send", output.ToString());
    }
}
