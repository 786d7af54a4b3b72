/*
 * Acts as the pan: a trigger takes in the first grabbable steak, then a radial image gauge counts
 * down while the Pan gas burner is on, and when it runs out the steak is marked boiled. objSteak
 * and isInTheSteak hold the one steak in the pan, while isBake, isBaked and curTime hold the
 * baking progress that Update and CallEvent share. The game mode sets the rules: mode 0 needs step
 * 5 and advances the step, mode 1 lets the steak be lifted out to reset, and mode 2 snaps the
 * steak in place and fails wrong objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropSteak2Event : DropEvent
{
    [SerializeField] Steak steak;
    public GameObject objComplete;
    [SerializeField] GameObject objFireEffect;
    [SerializeField] GameObject objSmokeEffect;
    [SerializeField] Image img;
    /// <summary>
    /// Seconds of gas heat needed to bake; the gauge fills as curTime runs from this value down to
    /// zero.
    /// </summary>
    [SerializeField] int MAX_TIME;
    float curTime = 0f;
    public Transform transPanSteak;
    [SerializeField] GasEvent gas;

    bool isInTheSteak = false;
    Steak_Free objSteak;

    bool isBake;
    bool isBaked;

    protected override void Start()
    {
        base.Start();
    }

    public void SetSmokeEffect(bool state)
    {
        objSmokeEffect.SetActive(state);
    }

    private void OnParticleCollision(GameObject other)
    {
        if(VRConfig.gamemode == 0)
        {
            int nCurThemaNo = GameMgr.GetInstance().nCurThemaNo;
            return;
        }
    }

    /// <summary>
    /// Left empty so collisions do nothing here; the pan reacts only through its trigger.
    /// </summary>
    public override void OnCollisionEnter(Collision collision)
    {
        
    }

    private void OnTriggerEnter(Collider coll)
    {
        // Looked up in parents so a hit on any child collider of a held object counts for that
        // object.
        var grabbable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if (grabbable != null)
        {
            if (VRConfig.gamemode == 0)
            {
                if (GameMgr.GetInstance().nCurThemaNo != (int)ThemaInfo.Cook_Steak)
                    return;
                // Only the first steak is taken; a later one is ignored while objSteak is set.
                if (!isInTheSteak && objSteak == null)
                {
                    Steak_Free steak = grabbable.gameObject.GetComponent<Steak_Free>();
                    if (steak != null)
                    {
                        // A steak dropped before step 5 is sent back to its start instead of being
                        // accepted.
                        if(GameMgr.GetInstance().nCurStepNo != 5)
                        {
                            grabbable.transform.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                            return;
                        }
                        objSteak = steak;
                        isInTheSteak = true;
                        grabbable.gameObject.SendMessage("SetInThePan", true, SendMessageOptions.DontRequireReceiver);
                        HideEffect();
                        GameMgr.GetInstance().SuccessPlay();
                        GameMgr.GetInstance().PlayEffect_MeatBake();
                    }
                }         
            }
            else if(VRConfig.gamemode == 2)
            {
                // In mode 2 anything dropped outside the steak theme counts as a failure.
                if (GameMgr.GetInstance().nCurThemaNo != (int)ThemaInfo.Cook_Steak)
                {
                    GameMgr.GetInstance().Fail_Renew();
                    return;
                }
                if (!isInTheSteak && objSteak == null)
                {
                    // Any object whose name lacks Steak is a wrong choice: it fails the round and
                    // goes back to its start.
                    if(!grabbable.gameObject.name.Contains("Steak"))
                    {
                        GameMgr.GetInstance().Fail_Renew();
                        grabbable.gameObject.GetComponent<ThrowObject>().Reposit();
                        return;
                    }
                    Steak_Free steak = grabbable.gameObject.GetComponent<Steak_Free>();
                    if (steak != null)
                    {
                        objSteak = steak;
                        isInTheSteak = true;
                        steak.ReleaseComponent();
                        // The steak is snapped to transPanSteak rather than left where it landed.
                        steak.gameObject.transform.position = transPanSteak.position;
                        steak.gameObject.transform.rotation = transPanSteak.rotation;
                        steak.SetInThePan(true);
                        HideEffect();
                        GameMgr.GetInstance().PlayEffect_MeatBake();
                        if (VRConfig.playmode == 1)
						{
                            GameMgr.GetInstance().SendSwitch(8, 0);
                        }
                    }
                }
            }
            else
            {
                // Other modes take any steak without theme or step checks.
                if (!isInTheSteak && objSteak == null)
                {
                    Steak_Free steak = grabbable.gameObject.GetComponent<Steak_Free>();
                    if (steak != null)
                    {
                        objSteak = steak;
                        isInTheSteak = true;
                        grabbable.gameObject.SendMessage("SetInThePan", true, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        // Only mode 1 lets a steak leave the pan; removing it clears its bake time, the gauge and
        // every bake flag, so putting it back starts baking from zero.
        if(VRConfig.gamemode == 1)
        {
            var grabbable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

            if (grabbable != null)
            {
                //PanEvent
                if (isInTheSteak)
                {
                    // Comparing instance IDs makes only the steak in the pan, not another
                    // grabbable leaving the trigger, reset it.
                    if (grabbable.gameObject.GetInstanceID() == objSteak.gameObject.GetInstanceID())
                    {
                        isInTheSteak = false;
                        objSteak.fBakeTime = 0f;
                        objSteak = null;
                        isBake = false;
                        isBaked = false;
                        curTime = 0f;
                        img.gameObject.SetActive(false);
                        GameMgr.GetInstance().PlayBake(false);
                        grabbable.gameObject.SendMessage("SetInThePan", false, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    public void DrawGauge()
    {
        // Sets the countdown to MAX_TIME, so the gauge starts empty.
        curTime = MAX_TIME;
        img.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (VRConfig.gamemode >= 1 && objSteak != null)
        {
            if (!isBaked)
            {
                // isBake latches while the gas is on, so the gauge is only shown or started on the
                // first frame; it is cleared when the gas turns off.
                if (GameMgr.GetInstance().IsGasrange("Pan") && !isBake)
                {
                    isBake = true;
                    // A nonzero curTime means the gas went off mid-bake, so the gauge resumes
                    // where it stopped instead of restarting.
                    if (curTime != 0f)
                    {
                        img.gameObject.SetActive(true);
                    }
                    else
                    {
                        DrawGauge();
                    }
                }
                else if (!GameMgr.GetInstance().IsGasrange("Pan"))
                {
                    isBake = false;
                }

                // Counts down only while the gas is on, the steak is not yet boiled and the gauge
                // is shown. With MAX_TIME 10, after 4 seconds curTime is 6 and the fill is (10 -
                // 6) / 10 = 0.4.
                if (GameMgr.GetInstance().IsGasrange("Pan") && !objSteak.nCurBakeState.Equals(Steak_State.Boil) && img.gameObject.activeSelf)
                {
                    curTime -= Time.deltaTime;
                    img.fillAmount = (MAX_TIME - curTime) / MAX_TIME;

                    if (curTime <= 0f)
                    {
                        CallEvent();
                        return;
                    }
                }
            }
        }
        else
        {
            // Mode 0, or a later mode with no steak in the pan, counts down whenever the gauge is
            // visible, with no gas check; a DrawGauge call, such as the one CookSteak forwards,
            // starts it.
            if(img.gameObject.activeSelf)
			{
                curTime -= Time.deltaTime;
                img.fillAmount = (MAX_TIME - curTime) / MAX_TIME;

                if (curTime <= 0f)
                {
                    CallEvent();
                }
            }
            
        }
    }

    public void CallEvent()
    {
        GameMgr mgr = GameMgr.GetInstance();

        // Hiding the gauge and zeroing curTime and the fill means a later start begins a fresh
        // countdown.
        img.gameObject.SetActive(false);
        curTime = 0f;
        img.fillAmount = curTime;

        if (VRConfig.gamemode == 0)
        {
            objSteak.SetSteakState(Steak_State.Boil);
            objSteak.ShowParticle();
            // isBaked stops Update's gas branch from counting again; only a mode 1 exit clears it.
            isBaked = true;
            mgr.NextStep(8);
        }
        else if(VRConfig.gamemode >= 1)
        {
            if (objSteak != null)
            {
                objSteak.SetSteakState(Steak_State.Boil);
            }
            isBaked = true;

            if (VRConfig.gamemode == 2)
            {
                objSteak.EarnComponent();
            }
        }
    }

    public void SetPickup(bool state)
    {
        steak.SetPickup(state);
    }

    public void OnFireEffect()
    {
        objFireEffect.SetActive(true);
    }

    public void OnHideFireEffect()
    {
        objFireEffect.SetActive(false);
    }
}
