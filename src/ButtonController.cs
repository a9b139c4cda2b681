using UnityEngine;

/// <summary>
/// Click area of a building's upgrade button.
/// </summary>
public class ButtonController : MonoBehaviour
{
    public PlayerController my_player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown()
    {
        my_player.OnButtonClick();
    }

    private void OnMouseEnter()
    {
        // Greyed while hovered, restored to white on exit.
        GetComponent<SpriteRenderer>().color = new Color32(150, 150, 150, 255);
    }

    private void OnMouseExit()
    {
        GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
    }
}
