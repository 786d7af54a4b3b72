/*
 * Marks where the steak is picked up with the tongs: in the steak theme at step 5, held tongs
 * touching this trigger hide the steak once StickEvent accepts this object's name.
 */
using UnityEngine;

public class GetSteakEvent : DropEvent
{
    const int MAX_RESPAWN_TIME = 3;
    float curTime = 0f;
    [SerializeField] GameObject objSteak;

    public override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
    }

    private void OnTriggerEnter(Collider coll)
    {
        var grabbable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if (grabbable != null)
        {
            if (GameMgr.GetInstance().nCurThemaNo != (int)ThemaInfo.Cook_Steak)
                return;
            if (objSteak.activeSelf)
            {
                if (GameMgr.GetInstance().nCurStepNo != 5)
                    return;
                if (grabbable.name.Contains("Tongs"))
                {
                    StickEvent stick = grabbable.gameObject.GetComponent<StickEvent>();
                    if (stick.IsAttachedObject())
                    {
                        // In the tongs' idle state only the exact name Steak is accepted, so this
                        // object must be named Steak for the pickup to work.
                        if (stick.CheckEvent(gameObject.name))
                        {
                            objSteak.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public void CallRespwan()
    {
        curTime = MAX_RESPAWN_TIME;
        HideEffect();
        objSteak.SetActive(false);
    }
}
