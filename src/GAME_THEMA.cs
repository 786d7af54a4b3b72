/*
 * Lists the game themes and the items that can be respawned, with Idle (-1) meaning no item.
 */
using PhantoUtils.VR;
using UnityEngine;

public enum GAME_THEMA
{ 
    Sandwich,
    Ramen,      
    Steak,
    Tomato_Juice,  
    Pineapple_Juice, 
}

public enum Respawn_Cook
{
    Idle = -1,
    Dish, Bowl, Bread, Cabbage, Ham, Cheese, Steak, Noodle, Glass
}
