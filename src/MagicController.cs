/*
 * Runs a magic building's skill cycle. A Skill_* button sets my_skill and switches my_state to
 * charge. Update counts ten seconds, switches to ready and shows the matching marker.
 * GameController casts the skill and resets both fields to default.
 */
using UnityEngine;


public class MagicController : MonoBehaviour
{
    public Magic_State my_state;

    public Skill_State my_skill;

    public float timer;

    public GameObject ice_ready;
    public GameObject poison_ready;
    public GameObject charm_ready;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        my_state = Magic_State.magic_is_default;
        my_skill = Skill_State.skill_is_default;
    }

    // Update is called once per frame
    void Update()
    {
        // Markers are hidden every frame while no skill is chosen, which clears them after a cast
        // or cancel.
        if (my_skill == Skill_State.skill_is_default)
        {
            ice_ready.SetActive(false);
            poison_ready.SetActive(false);
            charm_ready.SetActive(false);
        }
        if (my_state == Magic_State.magic_is_charge)
        {
            timer += Time.deltaTime;
            // timer only advances while charging and restarts at 0 once the skill is ready.
            if(timer >= 10)
            {
                timer = 0;
                my_state = Magic_State.magic_is_ready;
                if (my_skill == Skill_State.skill_is_ice)
                    ice_ready.SetActive(true);
                if (my_skill == Skill_State.skill_is_poison)
                    poison_ready.SetActive(true);
                if (my_skill == Skill_State.skill_is_charm)
                    charm_ready.SetActive(true);
            }
        }
    }
}
