using UnityEngine;
using Xunit;

/// <summary>
/// The main menu and the level menu.
/// </summary>
public class MenuTests : Session
{
    [Fact]
    public void Left_and_right_step_through_the_levels_within_1_to_9()
    {
        Do("press menu StartButtonClick", "press levels Button_left");
        var levels = Get<Beagin_Controller>("levels");
        Assert.Equal(1, levels.cur_checkpoint);
        Assert.Equal(levels.scene_1, levels.cur_scene.sprite);

        Do("press levels Button_right", "press levels Button_right");
        Assert.Equal(3, levels.cur_checkpoint);
        Assert.Equal(levels.scene_3, levels.cur_scene.sprite);

        Do("press levels Button_start");
        Assert.Contains("scene scene_3", output.ToString());
    }
}
