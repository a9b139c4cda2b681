/*
 * Carries hit points as a projectile that the pathfinding components steer to the target set by
 * the launcher. On reaching that target it adds its attack to a building of its own side or
 * subtracts it from a building of another side, then destroys itself. The ball's tag is the
 * owner's tag plus "_tag". ball_tag and ball_color go to PlayerController.Attack so that a
 * captured building takes the attacker's side and colour. DefenseController lowers my_attack while
 * the ball passes.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
    public float my_speed;
    public int my_attack;

    public Color ball_color;

    public string ball_tag;

    private void Awake()
    {
        // Awake runs inside Instantiate, before the launcher writes my_speed, so 1.5 stays only if
        // the launcher leaves it unset.
        my_speed = 1.5f;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // The label and the AIPath speed are refreshed every frame, so later changes to my_attack
        // or my_speed show at once.
        GetComponentInChildren<TextMesh>().text = my_attack.ToString();
        GetComponent<Pathfinding.AIPath>().maxSpeed = my_speed;

        // A ball worn down to zero or less by defense towers vanishes without reaching its target.
        if (my_attack <= 0) {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Anything other than the assigned target is ignored, so the ball passes through other
        // buildings on its way.
        if (collision.gameObject.transform != GetComponent<Pathfinding.AIDestinationSetter>().target)
            return;

        // Same side: the positive value makes Attack add it to the target's hit points as
        // reinforcement.
        if (collision.gameObject.tag+"_tag" == gameObject.tag)
        {
            Debug.Log("在攻击队友");
            collision.gameObject.GetComponent<PlayerController>().Attack(my_attack,ball_color,ball_tag);
            Destroy(this.gameObject);
        }
        else
        {
            // Each ball side lists the four other sides and passes a negated attack, which Attack
            // divides by defense. A target tag missing from the list leaves the ball alive.
            if(gameObject.tag == "players_tag")
                if (collision.gameObject.tag == "enemys" || collision.gameObject.tag == "enemys_2"
                    || collision.gameObject.tag == "enemys_3" || collision.gameObject.tag == "middles")
                {
                    collision.gameObject.GetComponent<PlayerController>().Attack(0 - my_attack, ball_color,ball_tag);
                    Destroy(this.gameObject);
                }
            if (gameObject.tag == "enemys_tag")
                if (collision.gameObject.tag == "players" || collision.gameObject.tag == "enemys_2"
                    || collision.gameObject.tag == "enemys_3" || collision.gameObject.tag == "middles")
                {
                    collision.gameObject.GetComponent<PlayerController>().Attack(0 - my_attack, ball_color, ball_tag);
                    Destroy(this.gameObject);
                }
            if (gameObject.tag == "enemys_2_tag")
                if (collision.gameObject.tag == "players" || collision.gameObject.tag == "enemys"
                    || collision.gameObject.tag == "enemys_3" || collision.gameObject.tag == "middles")
                {
                    collision.gameObject.GetComponent<PlayerController>().Attack(0 - my_attack, ball_color, ball_tag);
                    Destroy(this.gameObject);
                }
            if (gameObject.tag == "enemys_3_tag")
                if (collision.gameObject.tag == "players" || collision.gameObject.tag == "enemys_2"
                    || collision.gameObject.tag == "enemys" || collision.gameObject.tag == "middles")
                {
                    collision.gameObject.GetComponent<PlayerController>().Attack(0 - my_attack, ball_color, ball_tag);
                    Destroy(this.gameObject);
                }
        }
    }

        
}
