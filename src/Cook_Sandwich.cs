/*
 * Step identifiers for the sandwich theme; Idle is -1, so Dish is the first real step at 0.
 */
using PhantoUtils.VR;
using UnityEngine;

public enum Cook_Sandwich
{
    Idle = -1,
    Dish,
    Bread,
    Cabbage,
    Tomato,
    Ham,
    Cheese,
    Sauce,
}
