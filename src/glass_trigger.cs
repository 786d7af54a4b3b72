/*
 * Tray trigger for the juice themes in Study and Free modes. A glass with GlassCup is marked as on
 * the tray, then snapped under glass_trans and locked. If the glass is complete, the round ends
 * with the mode's result. Any other grabbable costs a FailPlay and is sent back. trackedObjects
 * makes each glass count once, and DelayEnterProcess blocks all entries for enterTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Oculus.Interaction;
using UnityEngine;

public class glass_trigger : MonoBehaviour
{
    private GameObject glass;

    public float enterTime = 0.5f;

    public Transform glass_trans;
    private bool bEnter = false;
    private bool isProcessing = false;
    /// <summary>
    /// Glasses already placed; re-entries or contacts from their other colliders are ignored.
    /// </summary>
    private HashSet<GameObject> trackedObjects = new HashSet<GameObject>();

    private IEnumerator DelayEnterProcess()
    {
        isProcessing = true;  // 타이머에 진입하면 플래그를 true로 설정
        yield return new WaitForSeconds(enterTime);
        bEnter = true;
        isProcessing = false; // 타이머가 끝나면 플래그를 false로 설정
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (VRConfig.gamemode == VRConfig.GameMode.Study || VRConfig.gamemode == VRConfig.GameMode.Free)
        {
            Grabbable target = coll.transform.GetComponentInParent<Grabbable>();
            if (target == null)
            {
                return;
            }

            if (isProcessing || trackedObjects.Contains(target.gameObject))
                return;

            if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice || GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
            {
                if (target.name.Contains("glass"))
                {
                    GlassCup glassCup = target.gameObject.GetComponent<GlassCup>();
                    if (glassCup != null)
                    {
                        glassCup.isTray = true;
                        if (glassCup.GetComplete())
                        {
                            if (VRConfig.gamemode == VRConfig.GameMode.Study)
                            {
                                GameMgr.GetInstance().StudyResult();
                            }
                            else
                            {
                                GameMgr.GetInstance().Result();
                            }
                        }

                        // Study step 2 completes on placing any glass, complete or not.
                        if (VRConfig.gamemode == VRConfig.GameMode.Study &&
                            GameMgr.GetInstance().nCurStepNo == 2)
                        {
                            target.SendMessage("FinishEvent", SendMessageOptions.DontRequireReceiver);
                            GameMgr.GetInstance().SuccessPlay();
                        }

                        // Recorded before the glass is moved into place; from here on it is
                        // ignored by this trigger.
                        trackedObjects.Add(target.gameObject);
                        glassCup.RemoveInteractionAndKinematic();
                        glassCup.gameObject.transform.SetParent(glass_trans);
                        glassCup.gameObject.transform.localPosition = Vector3.zero;
                        glassCup.gameObject.transform.localRotation = Quaternion.identity;
                    }

                    // The drop sound plays for any glass-named object, even one without a
                    // GlassCup.
                    GameMgr.GetInstance().PlayEffect2(SoundEffect.Drop);
                }
                else
                {
                    GameMgr.GetInstance().FailPlay();
                    target.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                }

                // Also runs after a rejected object, so a second wrong entry within enterTime is
                // ignored.
                StartCoroutine(DelayEnterProcess());
            }
        }
    }
}
