/*
 * Drives the level-select screen. It holds a checkpoint number from 1 to 9, shows that
 * checkpoint's preview sprite on cur_scene, and loads the matching scene on start. The numbered
 * buttons set both the number and the sprite directly. The left and right buttons step the number,
 * stop at 1 and 9, and redraw through ShowCheckpoint.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Beagin_Controller : MonoBehaviour
{
    /// <summary>
    /// 1-based; ShowCheckpoint indexes its array with cur_checkpoint - 1, so only 1..9 are valid
    /// there.
    /// </summary>
    public int cur_checkpoint;

    public SpriteRenderer cur_scene;

    /// <summary>
    /// Preview sprites in checkpoint order; ShowCheckpoint's array relies on this order.
    /// </summary>
    public Sprite scene_1;
    public Sprite scene_2;
    public Sprite scene_3;
    public Sprite scene_4;
    public Sprite scene_5;
    public Sprite scene_6;
    public Sprite scene_7;
    public Sprite scene_8;
    public Sprite scene_9;

    // Start is called before the first frame update
    void Start()
    {
        // Only the number is reset; cur_scene keeps the sprite set in the scene until a button is
        // pressed.
        cur_checkpoint = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Button_1 to Button_9 each set the number and sprite directly without going through
    /// ShowCheckpoint.
    /// </summary>
    public void Button_1()
    {
        cur_checkpoint = 1;
        cur_scene.sprite = scene_1;
    }
    public void Button_2()
    {
        cur_checkpoint = 2;
        cur_scene.sprite = scene_2;
    }
    public void Button_3()
    {
        cur_checkpoint = 3;
        cur_scene.sprite = scene_3;
    }
    public void Button_4()
    {
        cur_checkpoint = 4;
        cur_scene.sprite = scene_4;
    }
    public void Button_5()
    {
        cur_checkpoint = 5;
        cur_scene.sprite = scene_5;
    }
    public void Button_6()
    {
        cur_checkpoint = 6;
        cur_scene.sprite = scene_6;
    }
    public void Button_7()
    {
        cur_checkpoint = 7;
        cur_scene.sprite = scene_7;
    }
    public void Button_8()
    {
        cur_checkpoint = 8;
        cur_scene.sprite = scene_8;
    }
    public void Button_9()
    {
        cur_checkpoint = 9;
        cur_scene.sprite = scene_9;
    }
    public void Button_left()
    {
        // At 1 the number stays 1 and the same sprite is redrawn.
        if (cur_checkpoint > 1)
            cur_checkpoint -= 1;
        ShowCheckpoint();
    }
    public void Button_right()
    {
        // At 9 the number stays 9.
        if (cur_checkpoint < 9)
            cur_checkpoint += 1;
        ShowCheckpoint();
    }
    void ShowCheckpoint()
    {
        // Built on every call, so it always reflects the current sprite fields.
        Sprite[] scenes = { scene_1, scene_2, scene_3, scene_4, scene_5, scene_6, scene_7, scene_8, scene_9 };
        cur_scene.sprite = scenes[cur_checkpoint - 1];
    }
    public void Button_back()
    {
        // Loads the scene named main, leaving this screen.
        SceneManager.LoadScene("main");
    }
    public void Button_start()
    {
        // Checkpoint 1 maps to "SampleScene" and 2 to 9 map to "scene_N"; any other value loads
        // nothing.
        if (cur_checkpoint == 1)
            SceneManager.LoadScene("SampleScene");
        else if (cur_checkpoint == 2)
            SceneManager.LoadScene("scene_2");
        else if (cur_checkpoint == 3)
            SceneManager.LoadScene("scene_3");
        else if (cur_checkpoint == 4)
            SceneManager.LoadScene("scene_4");
        else if (cur_checkpoint == 5)
            SceneManager.LoadScene("scene_5");
        else if (cur_checkpoint == 6)
            SceneManager.LoadScene("scene_6");
        else if (cur_checkpoint == 7)
            SceneManager.LoadScene("scene_7");
        else if (cur_checkpoint == 8)
            SceneManager.LoadScene("scene_8");
        else if (cur_checkpoint == 9)
            SceneManager.LoadScene("scene_9");
    }
}
