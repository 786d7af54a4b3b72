/*
 * Sends ImmediatelyReposit to any grabbable whose name contains "Ramen_Spoon" when it enters this
 * trigger; objects without that handler are ignored.
 */
using Oculus.Interaction;
using UnityEngine;


public class SpoonReposit : MonoBehaviour
{
    private void OnTriggerEnter(Collider coll)
    {
        var grabbable = coll.transform.GetComponentInParent<Grabbable>();
        if (grabbable != null)
        {
            if (grabbable.gameObject.name.Contains(("Ramen_Spoon")))
            {
                grabbable.gameObject.SendMessage("ImmediatelyReposit", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
