/*
 * Each test plays the menus the way a user would, sending "press <object> <method>" commands
 * through the inherited Session. It then checks either the printed lines, such as "clip click" for
 * a sound or "scene X" for a scene load, or the state of components found by name. Output keeps
 * every line printed since the session started.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu and the level menu.
/// </summary>
public class MenuTests : Session
{
    [Fact]
    public void Start_clicks_and_loads_the_level_menu()
    {
        Do("press menu StartButtonClick");
        // Removing carriage returns lets this two-line expectation match whatever line ending is
        // used. It requires the click to be printed directly before the scene load.
        Assert.Contains("clip click\nscene begin_main", output.ToString().Replace("\r", ""));
    }

    [Theory]
    [InlineData("About", "about")]
    [InlineData("Other", "other")]
    public void A_panel_opens_and_closes(string button, string panel)
    {
        Do("press menu " + button + "ButtonClick");
        Assert.True(Engine.Find(panel).activeSelf);
        Do("press menu " + button + "ButtonClick_close");
        Assert.False(Engine.Find(panel).activeSelf);
        // Splitting on the clip name and subtracting one counts its occurrences. Three pieces mean
        // two clicks: one for opening and one for closing.
        Assert.Equal(2, output.ToString().Split("clip click").Length - 1);
    }

    [Fact]
    public void Sound_off_silences_the_menu_clicks_and_on_brings_them_back()
    {
        // Output holds everything printed so far, so this also shows that the Sound press itself
        // printed no click.
        Do("press menu SoundButtonClick", "press menu AboutButtonClick");
        Assert.DoesNotContain("clip click", output.ToString());
        // The second Sound press turns sound back on, so closing About clicks again.
        Do("press menu SoundButtonClick", "press menu AboutButtonClick_close");
        Assert.Contains("clip click", output.ToString());
    }

    [Fact]
    public void Music_toggle_mutes_and_unmutes_the_menu_audio()
    {
        var music = Get<AudioSource>("menu");
        Do("press menu MusicButtonClick");
        Assert.True(music.mute);
        Do("press menu MusicButtonClick");
        Assert.False(music.mute);
    }

    [Fact]
    public void A_level_button_picks_its_level_and_preview()
    {
        Do("press menu StartButtonClick", "press levels Button_5");
        var levels = Get<Beagin_Controller>("levels");
        Assert.Equal(5, levels.cur_checkpoint);
        Assert.Equal("scene_5", levels.cur_scene.sprite.name);
    }

    [Fact]
    public void Left_and_right_step_through_the_levels_within_1_to_9()
    {
        Do("press menu StartButtonClick", "press levels Button_left");
        var levels = Get<Beagin_Controller>("levels");
        // Pressing left straight after opening the level menu must give level 1.
        Assert.Equal(1, levels.cur_checkpoint);
        Assert.Equal(levels.scene_1, levels.cur_scene.sprite);

        // Two presses to the right step the level from 1 to 3.
        Do("press levels Button_right", "press levels Button_right");
        Assert.Equal(3, levels.cur_checkpoint);
        Assert.Equal(levels.scene_3, levels.cur_scene.sprite);

        Do("press levels Button_start");
        Assert.Contains("scene scene_3", output.ToString());
    }

    [Fact]
    public void Start_loads_SampleScene_for_level_1_and_scene_N_for_the_others()
    {
        // Level() starts without choosing a level, so this checks the default choice.
        Level();
        Assert.Contains("scene SampleScene", output.ToString());

        Do("press ui GoBack", "press menu StartButtonClick", "press levels Button_9", "press levels Button_start");
        Assert.Contains("scene scene_9", output.ToString());
    }

    [Fact]
    public void Back_returns_to_the_main_menu()
    {
        Do("press menu StartButtonClick", "press levels Button_back");
        // TrimEnd drops the final newline, so the main-scene load must be the last printed line.
        Assert.EndsWith("scene main", output.ToString().TrimEnd());
        Assert.NotNull(Engine.Find("menu"));
    }
}
