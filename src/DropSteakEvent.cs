/*
 * Acts as the serving plate, taking the dish, the seasoned steak and the sauce and reporting
 * success or the result to GameMgr. OnTriggerEnter checks each grabbable by name under the current
 * game mode, and DelayEnterProcess sets isProcessing for enterTime seconds after a handled contact
 * so repeated trigger hits from one drop are skipped. Sauce can finish the plate either from
 * particle hits or through Add_Sauce; both check objFinish, so the finish happens once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Oculus.Interaction;

public class DropSteakEvent : DropEvent
{
    [SerializeField]
    GameObject objComplete;
    [SerializeField]
    GameObject[] objBake;
    [SerializeField]
    GameObject objFinish;
    [SerializeField]
    GameObject objDishEffect;
    [SerializeField]
    GameObject objSteakEffect;
    [SerializeField]
    GameObject objCompleteSteak;

    bool bEnter = false;
    public float enterTime = 0.5f;

    bool isProcessing = false;
    IEnumerator DelayEnterProcess()
    {
        isProcessing = true;
        yield return new WaitForSeconds(enterTime);
        bEnter = true;
        isProcessing = false;
    }

    private void OnParticleCollision(GameObject other)
    {
        if(other.name.Contains("Sauce") && !objFinish.activeSelf)
        {
            // coll here is the inherited member, since this method has no parameter of that name;
            // it is turned off when the sauce lands.
            coll.enabled = false;
            objFinish.SetActive(true);
            HideEffect();
            GameMgr.GetInstance().SuccessPlay();
        }
    }

    public override void OnCollisionEnter(Collision collision)
    {
        
    }

    private void OnTriggerEnter(Collider coll)
    {
        var grabbable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if (grabbable != null)
        {
            // Contacts within enterTime of a handled drop are the same drop.
            if (isProcessing)
                return;
            Debug.Log("gamemode : " + VRConfig.gamemode.ToString());
            if (VRConfig.gamemode == 0)
            {
                if (GameMgr.GetInstance().nCurThemaNo != (int)ThemaInfo.Cook_Steak)
                    return;
                // Dish is tested before Steak, so a name containing both is handled as the dish.
                if (grabbable.name.Contains("Dish"))
                {
                    // In mode 0 the dropped dish object is removed and objComplete is shown in its
                    // place.
                    Destroy(grabbable.gameObject);
                    HideEffect();
                    objComplete.SetActive(true);
                    GameMgr.GetInstance().PlayEffect2(SoundEffect.Drop);
                    GameMgr.GetInstance().SuccessPlay();
                }
                else if (grabbable.name.Contains("Steak"))
                {
                    Steak_Free steak = grabbable.gameObject.GetComponent<Steak_Free>();
                    if (steak != null)
                    {
                        // The steak is accepted only after both pepper and salt; an unseasoned
                        // steak is ignored but still starts the delay below.
                        if (steak.isPepper && steak.isSalt)
                        {
                            HideEffect();
                            grabbable.gameObject.SendMessage("RemoveAllComponent_Interval", true, SendMessageOptions.DontRequireReceiver);
                            GameMgr.GetInstance().StudyResult();
                        }
                    }
                }
                else
                    return;

                // Only Dish and Steak contacts reach this point; other names returned above.
                StartCoroutine("DelayEnterProcess");
            }
            else if(VRConfig.gamemode == 2)
            {
                if(GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Steak)
                {
                    string strName = grabbable.name;
                    if (strName.Contains("Dish"))
                    {
                        Dish_Free dish = grabbable.gameObject.GetComponent<Dish_Free>();
                        if(dish != null)
						{
                            dish.SetTrigger(true);
                            dish.RemoveInteractionAndKinematic();
                            dish.FinishEvent();
                            // The dish is snapped to this plate's position and rotation after its
                            // interaction and physics are removed.
                            grabbable.gameObject.transform.position = this.transform.position;
                            grabbable.gameObject.transform.rotation = this.transform.rotation;
                            // The result is reported only when the dish reports success; otherwise
                            // the dish just stays placed.
                            if (dish.GetSuccess())
                            {
                                GameMgr.GetInstance().PlayEffect2(SoundEffect.Drop);
                                GameMgr.GetInstance().Result();
                            }
                        }                       
                    }
                    else
                    {
                        // Steaks are ignored in mode 2 without failing or delaying; any other
                        // non-dish object fails and goes back to its start.
                        if (strName.Contains("Steak"))
                            return;
                        GameMgr.GetInstance().Fail_Renew();
                        grabbable.gameObject.GetComponent<ThrowObject>().Reposit();
                    }
                    StartCoroutine("DelayEnterProcess");
                }
            }
        }
    }

    public void Add_Sauce()
    {
        if(!objFinish.activeSelf)
        {
            coll.enabled = false;
            objFinish.SetActive(true);
            HideEffect();
            GameMgr.GetInstance().SuccessPlay();
        }
    }

    enum Steak_Bake_State{ Raw, Boiled, Burn}

    public override void HideEffect()
    {
        // Besides the base hint, also hides the dish and steak effects.
        base.HideEffect();

        objDishEffect.SetActive(false);
        objSteakEffect.SetActive(false);
    }
}
