/*
 * Handles the title screen buttons. Each click plays ac[0] unless ismute is set, then loads
 * "begin_main" or shows or hides the about and other panels. The sound button flips ismute, which
 * only affects this screen, since GameController has its own flag that its Start sets to false.
 * The music button toggles mute on this object's AudioSource.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{
    public Button start_button;
    public Button about_button;
    public Button other_button;
    public Button sound_button;
    public Button music_button;

    public GameObject about;
    public GameObject other;

    public AudioClip[] ac;

    /// <summary>
    /// Muting here silences only MainController's click sound.
    /// </summary>
    public bool ismute;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartButtonClick()
    {
        if (!ismute)
        {
            AudioSource.PlayClipAtPoint(ac[0], transform.position);
        }
        SceneManager.LoadScene("begin_main");
    }

    public void AboutButtonClick()
    {
        if (!ismute)
        {
            AudioSource.PlayClipAtPoint(ac[0], transform.position);
        }
        about.SetActive(true);
    }

    public void AboutButtonClick_close()
    {
        if (!ismute)
        {
            AudioSource.PlayClipAtPoint(ac[0], transform.position);
        }
        about.SetActive(false);
    }

    public void OtherButtonClick()
    {
        if (!ismute)
        {
            AudioSource.PlayClipAtPoint(ac[0], transform.position);
        }
        other.SetActive(true);
    }

    public void OtherButtonClick_close()
    {
        if (!ismute)
        {
            AudioSource.PlayClipAtPoint(ac[0], transform.position);
        }
        other.SetActive(false);
    }

    public void SoundButtonClick()
    {
        // Affects PlayClipAtPoint calls in this class only; music is toggled separately.
        ismute = !ismute;
    }

    public void MusicButtonClick()
    {
        // Flips mute on the AudioSource attached to this same object.
        GetComponent<AudioSource>().mute = !GetComponent<AudioSource>().mute;
    }
}
