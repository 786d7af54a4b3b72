/*
 * Sends Restart to a blender cup entering this trigger, but only while GameMgr reports step 6.
 * Other objects and steps are ignored.
 */
using UnityEngine;
using Oculus.Interaction;

public class RestartZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider coll)
    {
        Grabbable grabbable = coll.transform.GetComponentInParent<Grabbable>();
        if (grabbable != null && grabbable.gameObject.name.Contains("blender_cup")
            && GameMgr.GetInstance().nCurStepNo == 6)
        {
            grabbable.gameObject.SendMessage("Restart", SendMessageOptions.DontRequireReceiver);
        }
    }
}
