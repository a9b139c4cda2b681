/*
 * Drives pause-menu buttons: Pause freezes time and shows ob, and the other buttons restore time
 * scale 1. Restart and GoBack load a scene, with Restart choosing it from cur_scene. The mute
 * toggles flip flags on the GameController singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class UIController : MonoBehaviour
{
    /// <summary>
    /// Restart maps 1 to SampleScene, 0 to begin_main, and any other value N to scene_N, so 3 loads
    /// scene_3.
    /// </summary>
    public int cur_scene;
    public GameObject ob;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Pause()
    {
        // Time scale 0 halts scaled time until a button sets it to 1.
        Time.timeScale = 0.0f;
        ob.SetActive(true);
    }

    public void Restart()
    {
        if(cur_scene == 1)
        {
            Time.timeScale = 1.0f;
            ob.SetActive(false);
            SceneManager.LoadScene("SampleScene");
        }
        else if (cur_scene != 0)
        {
            Time.timeScale = 1.0f;
            ob.SetActive(false);
            string nextsceneid = "scene_" + cur_scene.ToString();
            SceneManager.LoadScene(nextsceneid);
        }
        else if(cur_scene == 0)
        {
            Time.timeScale = 1.0f;
            SceneManager.LoadScene("begin_main");
        }
    }

    public void GoBack()
    {
        ob.SetActive(false);
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("main");
    }

    public void Continue()
    {
        ob.SetActive(false);
        Time.timeScale = 1.0f;
        // Scene 0 leaves for begin_main; other scenes just resume.
        if(cur_scene == 0)
        {
            Time.timeScale = 1.0f;
            SceneManager.LoadScene("begin_main");
        }
    }

    public void MuteMusic()
    {
        // The flag read and inverted is on the AudioSource of the GameController object.
        GameController.Instance.gameObject.GetComponent<AudioSource>().mute = !(GameController.Instance.gameObject.GetComponent<AudioSource>().mute);
    }

    public void MuteClip()
    {
        GameController.Instance.ismute = !GameController.Instance.ismute;
    }
}
