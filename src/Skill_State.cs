/*
 * Declares four skill states: ice, poison, charm, and a default.
 */
using UnityEngine;

public enum Skill_State
{
    skill_is_ice,
    skill_is_poison,
    skill_is_charm,
    skill_is_default,
}
