/*
 * Holds each building's hit points, level and side. Update regenerates or decays hit points toward
 * max_hp once per second, refreshes the label and shows the level-up button when the next level is
 * affordable. OnMouseDown feeds GameController's start and end selection, and hovering shows stats
 * and, on magic buildings, the unlocked skill buttons. Attack applies balls and skills; below zero
 * it transfers the building's counters, lists, colour, tag, AI state and tower tag. AttackToOther
 * and AttackToOtherAll take out hit points for a launched ball.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// level_cost[i] is the price from level i to i+1, and level_hp[i] is max_hp at level i, so
    /// level_hp needs max_level + 1 entries.
    /// </summary>
    public int[] level_cost;
    public int[] level_hp;

    public int max_hp;
    /// <summary>
    /// A float, because production and division by defense give fractions; it is shown with one
    /// decimal.
    /// </summary>
    public float cur_hp;

    public int max_level;
    public int cur_level;

    public float cur_production_speed;
    public float cur_speed;
    public float cur_defense;

    public float add_defense;
    public float add_production_speed;

    public TextMesh my_text;
    public TextMesh hp_text;

    public GameObject level_button;

    public bool can_upgrade;

    private float timer;

    /// <summary>
    /// Time.time of the last click on this building, used for the 0.3 s double-click test.
    /// </summary>
    public float two_click;


    public bool is_default;
    public bool is_defense;
    public bool is_magic;

    public DefenseController my_defense;

    public MagicController my_magic;

    public GameObject skill_ice;
    public GameObject skill_poison;
    public GameObject skill_charm;

    /// <summary>
    /// Reset only in OnMouseEnter, so skill buttons hide one second after the pointer enters even
    /// while it stays.
    /// </summary>
    private float magic_timer;

    // Start is called before the first frame update
    void Start()
    {
        can_upgrade = false;
        two_click = Time.time;
        
        hp_text.text = cur_hp.ToString("0.0");
        if(level_button)
            level_button.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
        timer += Time.deltaTime;
        magic_timer += Time.deltaTime;

        // Neutral buildings hold timer at 0, so their hit points never regenerate or decay.
        if (gameObject.tag == "middles")
            timer = 0f;
        

        if(magic_timer >= 1 && is_magic)
        {
            skill_ice.SetActive(false);
            skill_poison.SetActive(false);
            skill_charm.SetActive(false);
        }

        if (timer >= 1)
        {
            timer = 0f;
            // Above max_hp + 1 it decays by production, or by 1 if production is 0 or less.
            // Example: max 50, hp 53 and speed 2 give 51, which is then snapped to 50.
            if (cur_hp > max_hp + 1)
            {
                if(cur_production_speed <= 0)
                    cur_hp -= 1;
                else
                    cur_hp -= cur_production_speed;

                if (cur_hp > max_hp && cur_hp <= max_hp + 1)
                    cur_hp = max_hp;

            }
            else if (cur_hp < max_hp)
            {
                // Below max it adds production; with poison's -1 it loses one each second.
                // Example: 48 + 3 gives 51, which is clamped to 50.
                cur_hp += cur_production_speed;

                if (cur_hp >= max_hp)
                    cur_hp = max_hp;
            }
            else if (cur_hp > max_hp && cur_hp <= max_hp + 1)
            {
                cur_hp = max_hp;
            }
            
        }
        // Hit points are floored at 0, e.g. after a negative production tick.
        if (cur_hp <= 0)
            cur_hp = 0;

        hp_text.text = cur_hp.ToString("0.0");
        
        

        // The level test runs first, so level_cost is not indexed at max_level here.
        if(cur_level <= max_level-1 && cur_hp >= level_cost[cur_level])
        {
            can_upgrade = true;
        }
        else
        {
            can_upgrade = false;
        }

        if (can_upgrade)
        {
            if(level_button)
            {
                level_button.SetActive(true);
                level_button.GetComponentInChildren<TextMesh>().text = level_cost[cur_level].ToString();
            }
        }
        else
        {
            if(level_button)
                level_button.SetActive(false);
        }

        // Only player buildings show the button; AI buildings upgrade by calling OnButtonClick
        // directly.
        if (gameObject.tag == "enemys" || gameObject.tag == "middles" || gameObject.tag == "enemys_2"
            || gameObject.tag == "enemys_3")
            level_button.SetActive(false);
        
            
    }

    private void OnMouseDown()
    {
        // Two clicks within 0.3 s set can_click, so CloseLine sends all hit points.
        if(Time.time - two_click <= 0.3f)
        {
            GameController.Instance.can_click = true;
        }
        two_click = Time.time;

        // On the first click only a players building can become the source. On the second, any
        // building can become the destination.
        if (!GameController.Instance.start_pos && !GameController.Instance.end_pos && !GameController.Instance.cur_mouse)
        {
            if (tag == "enemys" || tag == "middles" || tag == "enemys_2"
            || tag == "enemys_3")
                return;
            
            GameController.Instance.start_pos = gameObject;
            GameController.Instance.cur_mouse = true;
        }
        else if(GameController.Instance.start_pos && !GameController.Instance.end_pos && GameController.Instance.cur_mouse)
        {
            GameController.Instance.end_pos = gameObject;
            GameController.Instance.cur_mouse = false;
        }
        
    }

    private void OnMouseEnter()
    {
        my_text.text = "血量:"
            + max_hp.ToString()
            + "  生产:"
            + cur_production_speed.ToString()
            + "\n速度:"
            + cur_speed.ToString()
            + "  防御:"
            + cur_defense.ToString();

        // Unlocks by level: level 1 shows ice, level 2 adds poison and level 3 adds charm; other
        // levels change nothing.
        if (is_magic)
        {
            magic_timer = 0;
            if(cur_level == 1)
            {
                skill_ice.SetActive(true);
                skill_poison.SetActive(false);
                skill_charm.SetActive(false);
            }
            else if(cur_level == 2)
            {
                skill_ice.SetActive(true);
                skill_poison.SetActive(true);
                skill_charm.SetActive(false);
            }
            else if (cur_level == 3)
            {
                skill_ice.SetActive(true);
                skill_poison.SetActive(true);
                skill_charm.SetActive(true);
            }
        }
    }

    private void OnMouseExit()
    {
        my_text.text = "";
    }

    private void OnMouseOver()
    {
        my_text.text = "血量:"
            + max_hp.ToString()
            + "  生产:"
            + cur_production_speed.ToString()
            + "\n速度:"
            + cur_speed.ToString()
            + "  防御:"
            + cur_defense.ToString();
    }
    /// <summary>
    /// A non-negative value is added as reinforcement. A negative value is divided by cur_defense,
    /// e.g. -10 with defense 2 removes 5.
    /// </summary>
    public void Attack(int attack,Color attack_color,string attack_tag)
    {
        Debug.Log("正在被攻击");
        if (attack >= 0)
        {
            cur_hp += attack;
        }
        if (attack < 0)
        {
            cur_hp += attack / cur_defense;
            if (!GameController.Instance.ismute)
            {
                AudioSource.PlayClipAtPoint(GameController.Instance.ac[2], transform.position);
            }
        }
            
        // Capture turns the overshoot into the new hit points, e.g. 3 hp hit by -8 at defense 1
        // goes to -5 and comes back as 5 for the attacker.
        if (cur_hp < 0)
        {
            string old_counter = gameObject.tag + "_num";
            string new_counter = attack_tag + "_num";
            NumberController(old_counter, new_counter);
            cur_hp = -cur_hp;
            GetComponent<SpriteRenderer>().color = attack_color;
            gameObject.tag = attack_tag;
            // AI runs for every side except players, so a building captured by the player stops
            // acting alone.
            if(attack_tag != "players")
                gameObject.GetComponent<AI>().enabled = true;
            else
                gameObject.GetComponent<AI>().enabled = false;



            if (is_defense)
            {
                // The tower's tag follows the new side, so DefenseController spares that side's
                // balls from now on.
                my_defense.gameObject.tag = attack_tag+"_tag";
            }
        }
    }

    public float AttackToOther()
    {
        // Halves hit points and returns the remaining half, e.g. 30 leaves 15 in the building and
        // 15 in the ball.
        cur_hp = cur_hp / 2;
        return cur_hp;
    }

    public float AttackToOtherAll()
    {
        // Returns everything and leaves the building at 0.
        float ret = cur_hp;
        cur_hp = 0;
        return ret;
    }

    public void OnButtonClick()
    {
        if (cur_level < max_level)
        {
            // The cost of the current level is charged before the level goes up.
            if (cur_hp >= level_cost[cur_level])
            {

                cur_hp -= level_cost[cur_level];
                cur_level += 1;
                // max_hp jumps to the new level's value; regeneration then fills toward it.
                max_hp = level_hp[cur_level];
                cur_production_speed += add_production_speed;
                cur_defense += add_defense;
                if (!GameController.Instance.ismute)
                {
                    AudioSource.PlayClipAtPoint(GameController.Instance.ac[1], transform.position);
                }
            }
        } 
    }

    /// <summary>
    /// Moves this building between side counters and lists on capture: it leaves the list of its old
    /// side and is added to the list of its new side.
    /// </summary>
    public void NumberController(string old_counter, string new_counter)
    {
        // break right after Remove stops the foreach before the changed list is enumerated again.
        foreach(GameObject g in GameController.Instance.players)
        {
            if(g == this.gameObject)
            {
                GameController.Instance.players.Remove(g);
                break;
            }
        }
        // Counter names are the tag plus "_num"; middles map to other_num, and an unknown name
        // changes nothing.
        if (old_counter == "players_num")
        {
            GameController.Instance.players_num -= 1;
        }
        else if (old_counter == "enemys_num")
        {
            GameController.Instance.enemys_num -= 1;
            GameController.Instance.enemys.Remove(gameObject);
        }
        else if (old_counter == "enemys_2_num")
        {
            GameController.Instance.enemys_2_num -= 1;
            GameController.Instance.enemys_2.Remove(gameObject);
        }
        else if (old_counter == "enemys_3_num")
        {
            GameController.Instance.enemys_3_num -= 1;
            GameController.Instance.enemys_3.Remove(gameObject);
        }
        else if (old_counter == "middles_num")
        {
            GameController.Instance.other_num -= 1;
            GameController.Instance.middles.Remove(gameObject);
        }

        // The building joins the new side's count and list, so AI target searches see it there.
        if (new_counter == "players_num")
        {
            GameController.Instance.players_num += 1;
            GameController.Instance.players.Add(gameObject);
        }
        else if (new_counter == "enemys_num")
        {
            GameController.Instance.enemys_num += 1;
            GameController.Instance.enemys.Add(gameObject);

        }
        else if (new_counter == "enemys_2_num")
        {
            GameController.Instance.enemys_2_num += 1;
            GameController.Instance.enemys_2.Add(gameObject);
        }
        else if (new_counter == "enemys_3_num")
        {
            GameController.Instance.enemys_3_num += 1;
            GameController.Instance.enemys_3.Add(gameObject);
        }
        else if (new_counter == "middles_num")
        {
            GameController.Instance.other_num += 1;
            GameController.Instance.middles.Add(gameObject);
        }

    }
}
