/*
 * A throwable dish that may carry a steak. When it does, trigger state and success checks pass
 * through to the Steak_Free, and particles from Prop-tagged pepper or salt objects season it. In
 * PLAY mode, seasoning a dish that sits in its trigger reports a result to GameMgr as soon as the
 * steak counts as finished.
 */
using UnityEngine;

public class Dish_Free : ThrowObject
{


    /// <summary>
    /// A nonzero value marks a bread dish; DishManager and Sandwich_Free compare it against 0.
    /// </summary>
    public int nIdBread;

    public bool isSteak;
    public bool isGlue;
    public bool isTrigger;

    public Steak_Free steak;

    [SerializeField] private GameObject objDishEffect;

    public Transform transMaterial;

    public Vector3 vecPosDishToSteak;
    public Vector3 vecRotDishToSteak; 

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Keeps the carried steak's trigger flag equal to the dish's own flag.
    /// </summary>
    public void SetTrigger(bool state)
    {
        isTrigger = state;

        if (isSteak && steak != null)
        {
            steak.isTrigger = state;
        }
    }

    public void SetDishEffect(bool state)
    {
        objDishEffect.SetActive(state);
    }
    /// <summary>
    /// Each seasoning applies only once, because the flag check skips later particle hits. Names
    /// are matched with Contains, with pepper tested before salt.
    /// </summary>
    private void OnParticleCollision(GameObject other)
    {

        if ((other.gameObject.tag.Equals("Prop")) && isSteak && steak != null)
        {
            if (other.name.Contains("Pepper"))
            {
                if (!steak.isPepper)
                {
                    steak.isPepper =true;
                    if (steak.objPepper != null)
                    {
                        steak.objPepper.SetActive(true);
                    }
 
                    // A result is reported only in PLAY mode and only while the dish is in its
                    // trigger; other modes just show the seasoning.
                    if(VRConfig.gamemode == VRConfig.GameMode.PLAY)
                    {
                        if (isTrigger)
                        {
                            if (GetSuccess())
                            {
                                GameMgr.GetInstance().Result();
                            }
                        }
                    }
                }
            }
            else if (other.name.Contains("Salt"))
            {
                if (!steak.isSalt)
                {
                    steak.isSalt = true;
                    if (steak.objSalt != null)
                    {
                        steak.objSalt.SetActive(true);
                    }

                    if (VRConfig.gamemode == VRConfig.GameMode.PLAY)
                    {
                        if (isTrigger)
                        {
                            if (GetSuccess())
                            {
                                GameMgr.GetInstance().Result();
                            }
                        }
                    }

                }
            }
        }
        
    }

    /// <summary>
    /// With a steak on board, success is the steak's; without one, ThrowObject decides.
    /// </summary>
    public override bool GetSuccess()
    {
        if(isSteak && steak!=null)
        {
            return steak.GetSuccess();
        }

        return base.GetSuccess();
    }
}
