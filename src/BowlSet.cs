/*
 * AddProp accepts any name and returns true without storing anything.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class BowlSet : MonoBehaviour {

    public bool AddProp(string name) {
        return true;
    }
}
