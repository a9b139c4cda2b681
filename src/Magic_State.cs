/*
 * Declares three magic states: charging, ready, and a default.
 */
using UnityEngine;

public enum Magic_State
{
    magic_is_charge,
    magic_is_ready,
    magic_is_default,
}
