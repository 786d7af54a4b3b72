/*
 * Theme categories and per-theme step identifiers for the preparation and juice themes. Each step
 * enum starts at Idle = -1, so its first real step is 0.
 */
using PhantoUtils.VR;
using UnityEngine;

public enum Thema
{
    Pre, Cook
}

public enum ThemaInfo
{ 
    Pre_Tomato, Pre_Pineapple, Cook_Tomato_Juice, Cook_Pineapple_Juice, Cook_Sandwich, Cook_Ramen, Cook_Steak
}

public enum Pre_Tomato
{
    Idle = -1,
    Tomato, Knife,
}

public enum Pre_Pineapple
{
    Idle = -1,
    Pineapple, Knife,
}


public enum Cook_Tomato_Juice
{
    Idle=-1,
    glass, Tomato, Switch,Blender
}

public enum Cook_Pineapple_Juice 
{
    Idle = -1,
    glass, Pineapple, Switch,Blender
}
