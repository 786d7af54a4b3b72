/*
 * A throwable ladle that carries ramen from the pot to a bowl: InThePotEvent fills it by showing
 * objContents, and IsInTheBowlEvent empties it. A server fills and empties whether or not the
 * ladle is held, while a client needs isAttach. After the first transfer, isMoveComplete
 * suppresses further hints and next effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RamenLadleEvent : ThrowObject
{
    Collider coll;
    const int MAX_EVENT_COUNT = 3;
    int nEventCount = 0;
    [SerializeField]
    GameObject objContents;
    [SerializeField]
    GameObject objNextEffect2;
    
    bool isMoveComplete = false;
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        coll = GetComponent<Collider>();
    }

    public override void OnHint()
    {
        if (isMoveComplete)
            return;
        base.OnHint();
    }

    public override void NextEffect()
    {
        if (isMoveComplete)
            return;
        base.NextEffect();
    }

    public void SetPickup(bool state)
    {
        // Enabling pickup also makes the ladle physical and refills it; disabling only freezes it
        // and leaves gravity and contents as they were.
        coll.enabled = state;
        if (state)
        {
            rigid.isKinematic = false;
            rigid.useGravity = true;
            objContents.SetActive(true);
        }
        else
        {
            rigid.isKinematic = true;
        }
    }

    //object contents in the pot
    public void InThePotEvent()
    {
        if(VRConfig.isServer)
        {
            if (!objContents.activeSelf)
                objContents.SetActive(true);
            return;
        }

        if (isAttach)
        {
            if (!objContents.activeSelf)
                objContents.SetActive(true);
        }
    }

    public bool IsInTheBowlEvent()
    {
        if(VRConfig.isServer)
        {
            if (!objContents.activeSelf)
                return false;
        }
        else
        {
            if (!isAttach || !objContents.activeSelf)
                return false;
        }

        if (VRConfig.gamemode == 0)
        {
            // Mode 0 allows MAX_EVENT_COUNT transfers: the first returns true with a count of 1,
            // the third reaches 3 and finishes the event, and later calls return false.
            if (nEventCount >= MAX_EVENT_COUNT)
                return false;

            ++nEventCount;
            if (nEventCount == MAX_EVENT_COUNT)
            {
                FinishEvent();
            }
            objContents.SetActive(false);
            isMoveComplete = true;
            return true;
        }
        else if(VRConfig.gamemode >= 1)
        {
            // Later modes accept every transfer without counting or finishing.
            objContents.SetActive(false);
            isMoveComplete = true;
            return true;
        }
        return false;
    }

    public bool GetInTheContents()
    {
        return objContents.activeSelf;
    }

    public void NextEffect_Bowl()
    {
        if (isMoveComplete)
            return;
        isNext = true;
        HideEffect();
        if (objNextEffect2 != null)
            objNextEffect2.SetActive(true);
    }

    //reposit method
    public override void Reposit()
    {
        if(VRConfig.gamemode == 0)
        {
            base.Reposit();
            return;
        }

        // Outside mode 0 the ladle is emptied before it returns; in mode 0 it keeps its contents.
        if(objContents.activeSelf)
        {
            objContents.SetActive(false);
        }
        base.Reposit();
    }

    IEnumerator PlayRestart()
    {
        // Reports a failure, waits two seconds, then removes the ladle and restarts the theme;
        // Destroy takes effect only at the end of the frame, so the lines after it still run.
        GameMgr.GetInstance().Fail();
        yield return new WaitForSeconds(2f);

        if (gameObject != null)
        {
            Destroy(gameObject);
            isReposit = false;
        }
        GameMgr.GetInstance().RestartThema();
    }
}
