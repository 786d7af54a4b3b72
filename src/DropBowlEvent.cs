/*
 * Serving spot for the finished ramen: a grabbable bowl entering the trigger is destroyed and
 * replaced by a fixed ramen model. In gamemode 0 the bowl must already show its finished model. In
 * gamemode 2 a bowl that is not yet successful is only flagged, so BowlEvent finishes it on its
 * last scoop. In gamemode 2 any other object counts as a failure and is sent back.
 */
using UnityEngine;

public class DropBowlEvent : DropEvent {
    [SerializeField]
    GameObject objRamen;

    /// <summary>
    /// Instance ID of the last object handled in gamemode 2, with -1 meaning none yet. Once
    /// recorded, later entries by the same object are ignored, so a flagged bowl completes through
    /// BowlEvent rather than here.
    /// </summary>
    int nCheckID = -1;

    /// <summary>
    /// Empty override so only the trigger below reacts to contact.
    /// </summary>
    public override void OnCollisionEnter(Collision collision) {
    }

    private void OnTriggerEnter(Collider coll) {

        Oculus.Interaction.Grabbable interactable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if (interactable != null) {

            if (VRConfig.gamemode == 0) {
                if (GameMgr.GetInstance().nCurThemaNo != (int)ThemaInfo.Cook_Ramen)
                    return;
                if (interactable.gameObject.name.Contains("Bowl")) {
                    // The inactive-ramen check stops a second bowl from being accepted after one
                    // has been served.
                    if (interactable.gameObject.GetComponent<BowlEvent>().GetInTheContents() && !objRamen.activeSelf) {
                        Destroy(interactable.gameObject);
                        HideEffect();
                        objRamen.SetActive(true);

                        GameMgr.GetInstance().StudyResult();
                    }
                }
            }
            else if(VRConfig.gamemode == 2) {
                if (GameMgr.GetInstance().nCurThemaNo != (int)ThemaInfo.Cook_Ramen)
                    return;

                if (VRConfig.isServer)
                    return;

                if (nCheckID == interactable.gameObject.GetInstanceID())
                    return;

                nCheckID = interactable.gameObject.GetInstanceID();

                if (interactable.gameObject.name.Contains("Bowl")) {
                    BowlEvent be = interactable.gameObject.GetComponent<BowlEvent>();
                    if (be.GetSuccess()) {
                        if (!VRConfig.isServer) {
                            if (VRConfig.playmode == 1) {
                                GameMgr.GetInstance().SendSwitch(20, 0);
                            }
                        }
                        Destroy(interactable.gameObject);
                        HideEffect();
                        objRamen.SetActive(true);

                        GameMgr.GetInstance().Result();
                    }
                    else {
                        be.isTrigger = true;
                    }
                }
                else {
                    // Assumes every non-bowl grabbable carries a ThrowObject; otherwise
                    // GetComponent returns null and Reposit throws.
                    GameMgr.GetInstance().Fail_Renew();
                    interactable.gameObject.GetComponent<ThrowObject>().Reposit();
                }
            }
        }
    }
}
