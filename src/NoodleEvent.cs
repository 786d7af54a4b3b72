/*
 * Grab object using only base ThrowObject behaviour; DropPotEvent finds it by a name containing
 * "noodle".
 */
using Oculus.Interaction;
using UnityEngine;

public class NoodleEvent : ThrowObject {

    public override void Start() {
        base.Start();
    }
}
