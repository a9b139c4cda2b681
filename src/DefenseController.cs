/*
 * Wears down balls that pass a building. Each frame it finds colliders on Test_Layer within radius
 * 3. About once per second of accumulated time it cuts a foreign ball's attack by an amount chosen
 * by the building's level. Start registers the tower on the building's PlayerController, which
 * retags it on capture.
 */
using UnityEngine;

public class DefenseController : MonoBehaviour
{
    public GameObject player;

    private float timer;

    /// <summary>
    /// Indexed by the building's cur_level, e.g. level 2 removes 4 attack per tick; there are
    /// entries for levels 0 to 4.
    /// </summary>
    public int[] my_defense = new int[] { 0, 2, 4, 6, 8 };

    private int my_level;

    // Start is called before the first frame update
    void Start()
    {
        player.GetComponent<PlayerController>().my_defense = this;
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        my_level = player.GetComponent<PlayerController>().cur_level;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 3f, LayerMask.GetMask("Test_Layer"));
        foreach (Collider2D collider in colliders)
        {
            // timer advances once per collider per frame, so several balls in range fill it
            // faster.
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                    // The tower's tag is its side plus "_tag", the same form as a ball's tag, so
                    // balls of its own side are left untouched.
                    if (collider.gameObject.tag != gameObject.tag)
                { 
                    collider.GetComponentInParent<BallController>().my_attack -= my_defense[my_level];
                }
                timer = 0;
                if (!GameController.Instance.ismute)
                {
                    AudioSource.PlayClipAtPoint(GameController.Instance.ac[3], transform.position);
                }
            }
            Debug.Log("检测到的游戏对象：" + collider);
        }
    }
}
