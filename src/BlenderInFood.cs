/*
 * Plain data record that pairs a scene object with a type number.
 */
using UnityEngine;

public class BlenderInFood
{
    public GameObject gameObject;
    public int nType;
}
