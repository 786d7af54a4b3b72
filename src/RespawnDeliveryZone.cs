/*
 * Sends a grabbable that enters the trigger back with a "Reposit" message, unless it is tagged
 * Players or is a FoodProp whose ThrowObject marks it delivered. Lookup searches up the collider's
 * parents, so a child collider counts for its grabbable root.
 */
using UnityEngine;
using Oculus.Interaction;

public class RespawnDeliveryZone : MonoBehaviour
{
    void OnTriggerEnter(Collider coll)
    {
        Grabbable grabbable = coll.transform.GetComponentInParent<Grabbable>();
        if (grabbable != null)
        {
            string strTag = grabbable.gameObject.tag;
            if (strTag.Equals("Players"))
            {
                return;
            }
            else if (!strTag.Equals("FoodProp"))
            {
                grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
            }
            else //"FoodProp"
            {
                ThrowObject use_throwObject = grabbable.gameObject.GetComponent<ThrowObject>();
                if (use_throwObject != null)
                {
                    // A FoodProp with no ThrowObject, or one with isDelivery set, is left where it
                    // landed.
                    if (use_throwObject.isDelivery == false)
                        grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
