/*
 * Step identifiers for the ramen cooking theme, with Idle at -1 before any step.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;

public enum Cook_Ramen
{
    Idle = -1,
    Gasrange,
    Noodle,
    Ladle,
    Bowl,
    Dual, 
}
