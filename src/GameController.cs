/*
 * Holds the shared game state and the player's send-by-clicking input, reached through the static
 * Instance. It keeps per-side building counts and lists that PlayerController.NumberController
 * updates on capture, and it loads end_scene when a side runs out. Input is a two-click sequence.
 * PlayerController.OnMouseDown sets start_pos on an own building, then end_pos on a second
 * building. Update draws a line from start_pos to the mouse, then cancels, casts a magic skill, or
 * schedules CloseLine to launch a ball.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{

    /// <summary>
    /// Set in Start, so scripts that read Instance before this Start has run see null.
    /// </summary>
    public static GameController Instance;
    /// <summary>
    /// True while a source is selected and a destination click is awaited.
    /// </summary>
    public bool cur_mouse;
    public GameObject start_pos;
    public GameObject end_pos;

    LineRenderer line;

    public GameObject ball_frefab;

    public bool can_click;

    public int enemys_num;
    public int enemys_2_num;
    public int enemys_3_num;
    public int players_num;
    public int other_num;
    public int all_num;

    public List<GameObject> players = new List<GameObject>();
    public List<GameObject> enemys = new List<GameObject>();
    public List<GameObject> enemys_2 = new List<GameObject>();
    public List<GameObject> enemys_3 = new List<GameObject>();
    public List<GameObject> middles = new List<GameObject>();

    /// <summary>
    /// Clips by index as used across scripts: 0 when sending, 1 on level-up, 2 when damaged, 3 on a
    /// defense tick.
    /// </summary>
    public AudioClip[] ac;

    public bool ismute;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        cur_mouse = false;

        ismute = false;

        line = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update() 
    {

        // && binds tighter than ||, so this reads as (all three enemy counts are 0) or
        // (players_num is 0). Both branches load the same scene.
        if (enemys_num == 0 && enemys_2_num == 0 && enemys_3_num == 0 || players_num == 0)
        {
            if (enemys_num == 0)
                GameOver();
            else
                GameWin();
        }

        // Right click cancels a pending selection: the line collapses onto the source and
        // cur_mouse flips.
        if (Input.GetMouseButtonDown(1) && start_pos)
        {
            line.SetPosition(0, start_pos.transform.position);
            line.SetPosition(1, start_pos.transform.position);
            cur_mouse = !cur_mouse;
            start_pos = null;
        }

        if (start_pos)
        {
            // A magic building still charging cannot act as a source, so the selection is dropped
            // at once.
            if(start_pos.GetComponent<PlayerController>().is_magic &&
                start_pos.GetComponent<MagicController>().my_state == Magic_State.magic_is_charge)
            {
                cur_mouse = false;
                start_pos = null;
                return;
            }
            line.SetPosition(0, start_pos.transform.position);
            line.gameObject.SetActive(true);
            if (end_pos)
            {
                // Clicking the source again cancels the send and clears any chosen skill.
                if (start_pos == end_pos)
                {
                    if (start_pos.GetComponent<PlayerController>().is_magic)
                    {
                        start_pos.GetComponent<MagicController>().my_state = Magic_State.magic_is_default;
                        start_pos.GetComponent<MagicController>().my_skill = Skill_State.skill_is_default;
                    }

                    line.SetPosition(1, start_pos.transform.position);
                    start_pos = null;
                    end_pos = null;
                    return;
                }
                // A magic building whose skill is ready casts it on the destination instead of
                // sending a ball.
                if (start_pos.GetComponent<PlayerController>().is_magic &&
                    start_pos.GetComponent<MagicController>().my_state == Magic_State.magic_is_ready)
                {
                    Skill();
                    return;
                }
                // Sending waits 0.3 s, so a second click within that time can set can_click first
                // and send the whole garrison; one send is queued at a time.
                if (!IsInvoking("CloseLine"))
                    Invoke("CloseLine", 0.3f);
            }
            else
            {
                // Until a destination is chosen, the line's far end follows the mouse.
                Vector3 mpos = Input.mousePosition;
                Vector3 wpos = Camera.main.ScreenToWorldPoint(mpos);
                line.SetPosition(1, wpos);
                
                
            }
        }

        
    }

    public void GameOver()
    {
        SceneManager.LoadScene("end_scene");
    }

    public void GameWin()
    {
        SceneManager.LoadScene("end_scene");
    }

    public void Skill()
    {
        // Ice passes -2 × (int)(cur_hp × defense), and Attack divides that by the same defense, so
        // the loss is about twice cur_hp. Example: hp 20 and defense 1.5 give -60, then -40,
        // leaving -20. That captures the building for "middles" in black with 20 hit points.
        if (start_pos.GetComponent<MagicController>().my_skill == Skill_State.skill_is_ice)
        {
            Color color = new Color(0, 0, 0);
            float defense = end_pos.GetComponent<PlayerController>().cur_defense;
            int half = (int)(end_pos.GetComponent<PlayerController>().cur_hp * defense);
            end_pos.GetComponent<PlayerController>().Attack(0 - 2 * half, color,"middles");
        }
        else if (start_pos.GetComponent<MagicController>().my_skill == Skill_State.skill_is_poison)
        {
            // With production set to -1, PlayerController.Update drains one more hit point each
            // second while hp is below max.
            end_pos.GetComponent<PlayerController>().cur_hp -= 1;
            end_pos.GetComponent<PlayerController>().cur_production_speed = -1;
        }
        else if (start_pos.GetComponent<MagicController>().my_skill == Skill_State.skill_is_charm)
        {
            // Charm uses the ice formula, but the captured building joins the caster's side and
            // colour.
            string tag = start_pos.tag;
            Color color = start_pos.GetComponent<SpriteRenderer>().color;
            float defense = end_pos.GetComponent<PlayerController>().cur_defense;
            int half = (int)(end_pos.GetComponent<PlayerController>().cur_hp * defense);
            end_pos.GetComponent<PlayerController>().Attack(0 - 2 * half, color,tag);
        }

        // Every cast returns the caster to default, and MagicController then hides its ready
        // markers.
        start_pos.GetComponent<MagicController>().my_state = Magic_State.magic_is_default;
        start_pos.GetComponent<MagicController>().my_skill = Skill_State.skill_is_default;

        line.SetPosition(1, start_pos.transform.position);
        start_pos = null;
        end_pos = null;
    }

    public void CloseLine()
    {
        // CloseLine runs 0.3 s after the second click; if the selection was cleared in the
        // meantime, nothing is sent.
        if (start_pos == null || end_pos == null)
            return;

        var ball = Instantiate(ball_frefab, start_pos.transform.position, Quaternion.identity);
        ball.GetComponent<AIDestinationSetter>().target = end_pos.transform;
        ball.tag = start_pos.tag + "_tag";
        ball.GetComponent<BallController>().ball_color = start_pos.GetComponent<SpriteRenderer>().color;
        ball.GetComponent<BallController>().ball_tag = start_pos.tag;

        ball.GetComponent<BallController>().my_speed = start_pos.GetComponent<PlayerController>().cur_speed;
        // A double click makes one send carry all hit points; the flag is used up here.
        if(can_click)
        {
            ball.GetComponent<BallController>().my_attack = (int)start_pos.GetComponent<PlayerController>().AttackToOtherAll();
            can_click = false;
        }
        else
        {
            // Otherwise AttackToOther halves the source's hit points, and the ball carries the
            // half that remains.
            ball.GetComponent<BallController>().my_attack = (int)start_pos.GetComponent<PlayerController>().AttackToOther();
        }
        

        if (!ismute)
        {
            AudioSource.PlayClipAtPoint(ac[0], start_pos.transform.position, 1);
        }
        line.SetPosition(1, start_pos.transform.position);

        start_pos = null;
        end_pos = null;
    }
}
