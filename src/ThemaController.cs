/*
 * Enumerates the hint and object display states, and the tomato slice and store steps.
 */
using UnityEngine;

public enum StateType
{
    Idle = -1,
    Hint, Silhrouette, Object, Drop, Group
}

public enum TomatoInfo
{
    Slice, Store,
}
