/*
 * Catches a grabbed object whose name contains "blender_cup" as it enters this trigger, tells it
 * to reposit at once, then blocks further entries for enterTime seconds through DelayEnterProcess.
 * Entry and exit are paired through bEnter. OnTriggerEnter is ignored while bEnter or isProcessing
 * is set. OnTriggerExit only acts once bEnter is true and the object is tracked, and bEnter clears
 * again exitDelay seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class blender_reposit : MonoBehaviour
{
    bool isreposit;

    bool bEnter;

    public float enterTime = 0.5f;

    public float exitDelay = 1f;

    GameObject fixedObject;

    HashSet<GameObject> trackedObjects = new HashSet<GameObject>();

    bool isProcessing = false;

    private void OnTriggerEnter(Collider coll)
    {
        if (bEnter || isProcessing || trackedObjects.Contains(coll.gameObject))
        {
            return;
        }

        // The Grabbable may sit on a parent of the touching collider, so the Grabbable's object is
        // what gets tracked, not the collider's.
        var target = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if(target != null && target.gameObject.name.Contains("blender_cup"))
        {
            // RequireReceiver makes Unity log an error if nothing on the cup handles
            // ImmediatelyReposit.
            target.gameObject.SendMessage("ImmediatelyReposit", SendMessageOptions.RequireReceiver);
            
            fixedObject = target.gameObject;

            trackedObjects.Add(target.gameObject);
            StartCoroutine(DelayEnterProcess());
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        var target = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if (target != null && bEnter && trackedObjects.Contains(target.gameObject))
        {
            if (fixedObject == target.gameObject)
            {
                fixedObject = null;
            }
            
            trackedObjects.Remove(target.gameObject);
            StartCoroutine(DelayExitProcess());
        }
    }

    private IEnumerator DelayEnterProcess()
    {
        isProcessing = true;
        yield return new WaitForSeconds(enterTime);
        bEnter = true;
        isProcessing = false;
    }

    private IEnumerator DelayExitProcess()
    {
        yield return new WaitForSeconds(exitDelay);
        bEnter = false;
    }

    void Set_Isreposit()
    {
        isreposit = false;
    }
}
