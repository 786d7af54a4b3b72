/*
 * Lets the finished dish fall and be thrown by turning off kinematic physics.
 */
using UnityEngine;

public class dish_throw : ThrowObject
{
    public void Set_throwable()
    {
        GetComponent<Rigidbody>().isKinematic = false;
    }
}
