// Builds each scene that the scripts load, as the scene files of the game would hold it. The values are the
// example's own, chosen so that every job can be played within a minute.
using System;
using System.Linq;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Register maps each scene name to a builder, and Engine calls that builder on load after clearing
/// the previous scene's objects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set when a scene has been built, so the start lets its first half second run.
    /// </summary>
    public static bool loaded;

    static readonly Color blue = new Color(0f, 0.4f, 1f), red = new Color(1f, 0.2f, 0.2f), grey = new Color(0.6f, 0.6f, 0.6f);

    public static void Register()
    {
        Add("main", MainMenu);
        Add("begin_main", LevelMenu);
        Add("SampleScene", () => Level(1));
        for (int n = 2; n <= 9; n++)
        {
            // Each pass gets its own number, so scene_4 builds Level(4); a lambda that captured n
            // would see 10, its value after the loop.
            int number = n;
            Add("scene_" + n, () => Level(number));
        }
        Add("end_scene", () => Make("end", 0, 0).AddComponent<TextMesh>().text = "The game has ended.");
    }

    /// <summary>
    /// loaded is set only once the build has returned, and adding a name again replaces its
    /// builder.
    /// </summary>
    static void Add(string name, Action build) => Engine.scenes[name] = () =>
    {
        build();
        loaded = true;
    };

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects. An inactive object is skipped
    /// by frames, colliders and Show until SetActive(true).
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", bool active = true)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static void MainMenu()
    {
        var menu = Make("menu", 0, 0).AddComponent<MainController>();
        menu.gameObject.AddComponent<AudioSource>();
        menu.ac = new[] { new AudioClip { name = "click" } };
        menu.about = Make("about", 0, 0, active: false);
        menu.other = Make("other", 0, 0, active: false);
    }

    static void LevelMenu()
    {
        var levels = Make("levels", 0, 0).AddComponent<Beagin_Controller>();
        levels.cur_scene = Make("preview", 0, 0).AddComponent<SpriteRenderer>();
        // Fills Beagin_Controller's fields scene_1 to scene_9 by name through reflection, each
        // with a sprite named like its field.
        for (int n = 1; n <= 9; n++)
            typeof(Beagin_Controller).GetField("scene_" + n).SetValue(levels, new Sprite { name = "scene_" + n });
    }

    /// <summary>
    /// One small level: three player buildings (plain, defense, magic), an enemy and a neutral one.
    /// </summary>
    static void Level(int number)
    {
        var game = Make("game", 0, 0).AddComponent<GameController>();
        game.gameObject.AddComponent<LineRenderer>();
        game.gameObject.AddComponent<AudioSource>();
        game.ac = new[] { "send", "upgrade", "hit", "tower" }.Select(n => new AudioClip { name = n }).ToArray();
        Make("camera", 0, 0, "MainCamera").AddComponent<Camera>();
        var ui = Make("ui", 0, 0).AddComponent<UIController>();
        ui.cur_scene = number;
        ui.ob = Make("pause", 0, 0, active: false);

        // Layer 8 is Test_Layer in the LayerMask stub, so GetMask("Test_Layer") gives 1 << 8 =
        // 256, and an overlap query with that mask finds only the ball copies.
        var ball = Make("ball", 0, 0);
        ball.layer = 8;
        ball.AddComponent<BallController>();
        ball.AddComponent<AIPath>();
        ball.AddComponent<AIDestinationSetter>();
        ball.AddComponent<Collider2D>().radius = 0.2f;
        // Because it is parented after it is made, the troop text joins the ball's hierarchy, so
        // Prefab removes it too and Instantiate copies it as the clone's child.
        Make("ball_troops", 0, 0).AddComponent<TextMesh>().transform.parent = ball.transform;
        // Once out of Engine.objects, the template never gets Start or Update; only its copies
        // run.
        game.ball_frefab = Engine.Prefab(ball);

        // After the colour come x, y, level and troops: home at (-4, 0) is level 0 with 20 troops
        // out of a maximum of level_hp[0] = 30.
        var home = Building("home", "players", blue, -4, 0, 0, 20, ball);
        var fort = Building("fort", "players", blue, 2, 2, 1, 20, ball);
        var magic = Building("magic", "players", blue, -3, -3, 1, 40, ball);
        var enemy = Building("enemy", "enemys", red, 4, 0, 1, 30, ball);
        var neutral = Building("neutral", "middles", grey, 0, -2, 0, 10, ball);
        game.players.AddRange(new[] { home.gameObject, fort.gameObject, magic.gameObject });
        game.enemys.Add(enemy.gameObject);
        game.middles.Add(neutral.gameObject);
        // The counts are kept by hand and must match the lists: 3 + 1 + 1 = 5.
        game.players_num = 3;
        game.enemys_num = 1;
        game.other_num = 1;
        game.all_num = 5;

        fort.is_defense = true;
        // The tower stands one unit below the fort and is tagged with the side's tag plus _tag.
        Make("tower", 2, 1, "players_tag").AddComponent<DefenseController>().player = fort.gameObject;

        magic.is_magic = true;
        var spells = magic.my_magic = magic.gameObject.AddComponent<MagicController>();
        spells.ice_ready = Make("ice_ready", -4, -5, active: false);
        spells.poison_ready = Make("poison_ready", -3, -5, active: false);
        spells.charm_ready = Make("charm_ready", -2, -5, active: false);
        // The spell buttons start hidden. Each is wired to the MagicController and to the
        // building, which keeps the button's object.
        var ice = Clickable("ice", -4, -4, false).AddComponent<Skill_ice>();
        (ice.my_magic, ice.my_player, magic.skill_ice) = (spells, magic, ice.gameObject);
        var poison = Clickable("poison", -3, -4, false).AddComponent<Skill_poison>();
        (poison.my_magic, poison.my_player, magic.skill_poison) = (spells, magic, poison.gameObject);
        var charm = Clickable("charm", -2, -4, false).AddComponent<Skill_charm>();
        (charm.my_magic, charm.my_player, magic.skill_charm) = (spells, magic, charm.gameObject);
    }

    /// <summary>
    /// Radius 0.4 against a building's default 0.5 keeps a button one unit above the building apart
    /// from it: 0.4 + 0.5 = 0.9 &lt; 1.
    /// </summary>
    static GameObject Clickable(string name, float x, float y, bool active)
    {
        var g = Make(name, x, y, active: active);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<Collider2D>().radius = 0.4f;
        return g;
    }

    /// <summary>
    /// A building at a level, with its hover and troop texts, its level button and an AI, on for an enemy.
    /// </summary>
    static PlayerController Building(string name, string tag, Color color, float x, float y, int level, float troops, GameObject ball)
    {
        var g = Make(name, x, y, tag);
        g.AddComponent<SpriteRenderer>().color = color;
        g.AddComponent<Collider2D>();
        var building = g.AddComponent<PlayerController>();
        // Costs and maxima are indexed by level, from 0 to max_level = 3, so fort at level 1 gets
        // max_hp 40, production 2 and defense 2.
        building.level_cost = new[] { 10, 20, 30 };
        building.level_hp = new[] { 30, 40, 50, 60 };
        building.max_level = 3;
        building.cur_level = level;
        building.max_hp = building.level_hp[level];
        building.cur_hp = troops;
        building.cur_production_speed = 1 + level;
        building.cur_defense = 1 + level;
        building.add_production_speed = 1;
        building.add_defense = 1;
        building.cur_speed = 2;
        building.my_text = Make(name + "_info", x, y - 1).AddComponent<TextMesh>();
        building.hp_text = Make(name + "_troops", x, y).AddComponent<TextMesh>();
        building.level_button = Clickable(name + "_up", x, y + 1, true);
        building.level_button.AddComponent<TextMesh>();
        building.level_button.AddComponent<ButtonController>().my_player = building;
        var ai = g.AddComponent<AI>();
        ai.ball_prefab = ball;
        // Every building has an AI, but it is on only for the enemy side.
        ai.enabled = tag == "enemys";
        return building;
    }
}
