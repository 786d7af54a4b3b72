/*
 * A throwable spoon of soup that pours into the pot. A pot particle contact plays objParticle for
 * one second; then in mode 0 it adds the Spoon prop to the ramen and finishes, and in mode 1 it
 * sets the pot water to the ramen water material. A direct pot contact just empties the spoon and
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpoonEvent : ThrowObject
{
    [SerializeField]
    GameObject objSoup;
    [SerializeField]
    GameObject objParticle;
    [SerializeField]
    DropPotEvent pot;
    [SerializeField]
    RamenSet objRamen;
    [SerializeField]
    GameObject objWater;

    bool isDrawParticle = false;
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        
    }

    public void InTheSoupEvent()
    {
        
    }

    IEnumerator DrawParticle()
    {
        objParticle.SetActive(true);
        yield return new WaitForSeconds(1f);
        objParticle.SetActive(false);

        if (objSoup.activeSelf)
        {
            if (VRConfig.gamemode == 0)
            {
                objSoup.SetActive(false);
                // The soup is gone even if AddProp fails, and AddProp succeeds only after noodle
                // was added, when RamenSet's step is 1.
                if (objRamen.AddProp("Spoon"))
                {
                    objWater.SetActive(false);
                    FinishEvent();
                    pot.HideEffect();
                    GameMgr.GetInstance().SuccessPlay();
                }
            }
            else if (VRConfig.gamemode == 1)
            {
                objSoup.SetActive(false);
                pot.meshWater.material = pot.matArrWater[(int)DropPotEvent.WaterState.Ramen_Water];
            }
        }
    }

    public void InThePotEvent()
    {
        Debug.Log("IntePot");
        
        if (objSoup.activeSelf)
        {
            objSoup.SetActive(false);
            FinishEvent();
        }
    }

    public void InThePotParticleEvent()
    {
        Debug.Log("InthePotParticle");
        // isDrawParticle lets the particle run once per refill; only ImmediatelyReposit clears it.
        if (!isDrawParticle && objSoup.activeSelf)
        {
            isDrawParticle = true;
            // The coroutine is started by name, so renaming DrawParticle breaks this call.
            StartCoroutine("DrawParticle");
        }
    }

    //reposit method
    public override void Reposit()
    {
        if (objSoup.activeSelf)
        {
            objSoup.SetActive(false);
        }
        base.Reposit();
    }

    public override void ImmediatelyReposit()
    {
        base.ImmediatelyReposit();
        if(!objSoup.activeSelf)
        {
            objSoup.SetActive(true);
            isDrawParticle = false;
        }
    }
}
