/*
 * Runs a non-player building's turn every frame. Once its hit points reach 80% of max_hp, it does
 * one of two things. While at or below half of max_level it buys a level-up; above that it
 * launches a ball at the nearest target. The target is picked by Manhattan distance from
 * GameController's middles list, and from the players list only when middles is empty. The ball is
 * set up as GameController.CloseLine sets up a player's ball: path target, owner tag plus "_tag",
 * colour, speed and attack.
 */
using UnityEngine;

public class AI : MonoBehaviour
{
    public PlayerController my_player;

    public GameObject ball_prefab;

    public GameObject attackto;
    // Start is called before the first frame update
    void Start()
    {
        // Overwrites whatever was assigned in the Inspector with the PlayerController on this same
        // object.
        my_player = GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Example: with max_hp 50 nothing happens until cur_hp reaches 40.
        if (my_player.cur_hp >= 0.8 * my_player.max_hp)
        {
            // Integer division: with max_level 3, levels 0 and 1 upgrade and levels 2 and up
            // attack.
            if (my_player.cur_level <= my_player.max_level/2)
                GoLevelUp();
            else
                AttackToOthers();
        }
            
    }

    public void GoLevelUp()
    {
        // can_upgrade is refreshed each frame by PlayerController.Update, and OnButtonClick checks
        // the cost again on its own.
        if (my_player.can_upgrade)
        {
            my_player.OnButtonClick();
        }
    }

    public void AttackToOthers()
    {
        if (GameController.Instance.middles.Count != 0)
        {
            Debug.Log(1);
            // 10000 is the starting bound, so a building farther than that in summed axis distance
            // is never chosen.
            float minDis = 10000f;
            foreach (GameObject player in GameController.Instance.middles)
            {
                var pos = player.transform.position;
                // Manhattan distance, e.g. an offset of (3, -4, 0) gives 7.
                float cur_dis = Mathf.Abs(pos.x - transform.position.x) + Mathf.Abs(pos.y - transform.position.y) + Mathf.Abs(pos.z - transform.position.z);
                // The lower bound of 1 skips any entry within distance 1, which keeps this object
                // from targeting itself if it is in middles. With <= a tie goes to the later
                // entry.
                if (cur_dis <= minDis && cur_dis >= 1)
                {
                    minDis = cur_dis;
                    attackto = player;
                }
                Debug.Log("检测到的游戏对象：" + player);
            }
        }
        else if (GameController.Instance.players.Count != 0)
        {
            Debug.Log(2);
            float minDis = 10000f;
            foreach (GameObject player in GameController.Instance.players)
            {
                var pos = player.transform.position;
                float cur_dis = Mathf.Abs(pos.x - transform.position.x) + Mathf.Abs(pos.y - transform.position.y) + Mathf.Abs(pos.z - transform.position.z);
                if (cur_dis <= minDis)
                {
                    minDis = cur_dis;
                    attackto = player;
                }
            }
        }
        
        // attackto keeps its value between calls, so with both lists empty the previous target is
        // used again. A destroyed object converts to false here.
        if (attackto)
        {
            var ball = Instantiate(ball_prefab, transform.position, Quaternion.identity);
            ball.GetComponent<Pathfinding.AIDestinationSetter>().target = attackto.transform;
            ball.tag = gameObject.tag + "_tag";
            ball.GetComponent<BallController>().ball_color = gameObject.GetComponent<SpriteRenderer>().color;
            ball.GetComponent<BallController>().ball_tag = gameObject.tag;
            ball.GetComponent<BallController>().my_speed = gameObject.GetComponent<PlayerController>().cur_speed;
            // When reached from Update the same 80% test still holds, so the ball carries all hit
            // points and cur_hp drops to 0.
            if(my_player.cur_hp >= 0.8 * my_player.max_hp)
                ball.GetComponent<BallController>().my_attack = (int)gameObject.GetComponent<PlayerController>().AttackToOtherAll();
            else
                ball.GetComponent<BallController>().my_attack = (int)gameObject.GetComponent<PlayerController>().AttackToOther();

        }
    }
}
