using UnityEngine;

/// <summary>
/// Member order sets the integer values, so add new members only at the end.
/// </summary>
public enum Cook_Steak
{
    Idle = -1,
    Dish, Steak, Gasrange, // oldtype
    Pepper, Salt, Tongs, // seasoning type
    Sauce, // sauce type
    Tray, Pan, // container type   
}

public enum Steak_State
{ Raw, Boil, Burn}
