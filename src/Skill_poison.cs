using UnityEngine;

public class Skill_poison : MonoBehaviour
{

    public MagicController my_magic;
    public PlayerController my_player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Buying poison costs 50 troops and is refused while a spell is charging or ready.
    /// </summary>
    private void OnMouseDown()
    {
        if ((my_magic.my_state == Magic_State.magic_is_charge) || (my_magic.my_state == Magic_State.magic_is_ready))
            return;
        if (my_player.cur_hp >= 50)
        {
            my_player.cur_hp -= 50;
            my_magic.my_skill = Skill_State.skill_is_poison;
            my_magic.my_state = Magic_State.magic_is_charge;

        }
    }
}
