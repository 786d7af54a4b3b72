using UnityEngine;
using Oculus.Interaction;

/// <summary>
/// Restarts the blender cup when it enters this zone during step 6 only.
/// </summary>
public class RestartZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider coll)
    {
        Grabbable grabbble = coll.transform.GetComponentInParent<Grabbable>();
        if (grabbble != null && grabbble.gameObject.name.Contains("blender_cup")
            && GameMgr.GetInstance().nCurStepNo == 6)
        {
            // Objects without a Restart receiver are ignored without an error.
            grabbble.gameObject.SendMessage("Restart", SendMessageOptions.DontRequireReceiver);
        }
    }
}
