/*
 * Drives the blender dial. Picking it toggles the blender on or off: it rotates the dial between z
 * 100 and z 0, starts or stops the blade and mixer sound, and passes control between the dial and
 * the cup through EarnComponent and ReleaseComponent. Turning on is immediate. Turning off goes
 * through Switch_Off after an Invoke of 0.5 s, or 3 s from Auto_Switch_Off. Turning off is refused
 * while is_mixing is set, and Complete_Mixing in blender_trigger_new clears that flag. In gamemode
 * 0 only the pineapple and tomato juice themes react, and a non-server client in playmode 1
 * reports the result with SendSwitch.
 */
using Oculus.Interaction.Input;
using UnityEngine;
using static PlateData;

//주스기 스위치
public class blender_switch : ThrowObject
{
    float start_rotate;

    bool isHandAttach;

    Collider coll;

    float outAngle;

    [SerializeField]
    float minAngle;
    [SerializeField]
    float maxAngle;

    [SerializeField]
    blender_blade blade;
    [SerializeField]
    blender_cup cup;

    /// <summary>
    /// Becomes true as soon as the dial turns on and only goes false when Switch_Off actually runs,
    /// so a pending off still reads as on here.
    /// </summary>
    bool is_switch_on;
    /// <summary>
    /// While true, picking a dial that is on does nothing, so the blender cannot be switched off in
    /// the middle of a mix.
    /// </summary>
    public bool is_mixing;

    public GameObject objDialArrowEffect;   // 다이얼 효과

    public override void Start()
    {
        base.Start();
        coll = GetComponent<Collider>();
        outAngle = transform.localEulerAngles.z;
        // Set_Effect runs one second after Start, so objEffect does not point at the Effect_dial
        // sibling before then.
        Invoke("Set_Effect", 1.0f);

    }

    void Set_Effect()
    {
        // Transform.Find by plain name searches only the parent's direct children; if there is no
        // match, reading .gameObject throws.
        objEffect = gameObject.transform.parent.Find("Effect_dial").gameObject;
    }

    Vector3 handRot = Vector3.zero;

    public override void ReleaseComponent()
    {
        // The arrow hint is only toggled in gamemode 1, and other modes leave objDialArrowEffect
        // untouched.
        if(VRConfig.gamemode == 1)
        {
            objDialArrowEffect.SetActive(false);   // 비활성화
        }
        base.ReleaseComponent();
        // Turning the collider off after the base release keeps the dial from being picked until
        // EarnComponent turns it back on.
        coll.enabled = false;
    }

    public override void EarnComponent()
    {
        if (VRConfig.gamemode == 1)
        {
            objDialArrowEffect.SetActive(true);   // 활성화
        }
        // Does not call the base EarnComponent; it re-enables the interactable and collider
        // directly, undoing ReleaseComponent.
        interactable.enabled = true;
        coll.enabled = true;
    }

    public override void OnPickHand(Handedness hand)
    {
        isHandAttach = true;

       // In gamemode 0, any theme other than the two juice themes leaves the dial unchanged apart
       // from isHandAttach.
       if (VRConfig.gamemode == 0)
        {
            if(GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice || GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
            {
                if (is_switch_on)
                {
                    if (!is_mixing)
                    {
                        GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                        // The off is deferred by 0.5 s, and that pending Invoke is what SendSwitch
                        // below reads as off. If several calls are queued, only the first does
                        // work, because Switch_Off checks is_switch_on.
                        Invoke("Switch_Off", 0.5f);
                    }
                }
  
                else
                {
                    blade.Switch_On();
                    FinishEvent();
                    GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                    GameMgr.GetInstance().PlayMixer();
                    Vector3 tmpVec3 = new Vector3(-5, 0, 100);
                    // The dial is posed at z 100 when on and at z 0 when off (see Switch_Off),
                    // with x fixed at -5.
                    transform.localRotation = Quaternion.Euler(tmpVec3);
                    is_switch_on = true;
                }

                // Only a non-server client in playmode 1 reports the new switch state (1 = on, 0 =
                // off, also while a Switch_Off is pending).
                if(VRConfig.isServer == false && VRConfig.playmode == 1)
                {
                    GameMgr.GetInstance().SendSwitch(1, is_switch_on && !IsInvoking("Switch_Off") ? 1 : 0);
                }

            }

        }

        else
        {
            // Outside gamemode 0 every theme toggles. CancelInvoke first drops any pending
            // Switch_Off, so at most one is queued, and a delayed off from an earlier pick cannot
            // undo this turn-on.
            if (is_switch_on)
            {
                if (!is_mixing)
                {
                    CancelInvoke("Switch_Off");
                    GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                    Invoke("Switch_Off", 0.5f);
                    // The cup becomes grabbable again right away, before the deferred Switch_Off,
                    // which calls cup.EarnComponent a second time.
                    cup.EarnComponent();
                }
            }

            else
            {
                CancelInvoke("Switch_Off");
                blade.Switch_On();
                GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                GameMgr.GetInstance().PlayMixer();
                Vector3 tmpVec3 = new Vector3(-5, 0, 100);
                transform.localRotation = Quaternion.Euler(tmpVec3);
                is_switch_on = true;
                // cup.TurnOn_Switch is called only outside gamemode 0; the gamemode 0 turn-on
                // calls FinishEvent instead.
                cup.TurnOn_Switch();

            }

            if (VRConfig.isServer == false && VRConfig.playmode == 1)
            {
                GameMgr.GetInstance().SendSwitch(1, is_switch_on && !IsInvoking("Switch_Off") ? 1 : 0);
            }
        }
    }

    /// <summary>
    /// Performs the same toggle as OnPickHand but takes no hand argument and never calls
    /// SendSwitch, so a call here changes only local state.
    /// </summary>
    public void OnPickHand2()
    {
        isHandAttach = true;

        if (VRConfig.gamemode == 0)
        {
            if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice || GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
            {
                if (is_switch_on)
                {
                    if (!is_mixing)
                    {
                        GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                        Invoke("Switch_Off", 0.5f);
                    }
                }

                else
                {
                    blade.Switch_On();
                    FinishEvent();
                    GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                    GameMgr.GetInstance().PlayMixer();
                    Vector3 tmpVec3 = new Vector3(-5, 0, 100);
                    transform.localRotation = Quaternion.Euler(tmpVec3);
                    is_switch_on = true;
                }

                if (VRConfig.isServer == false && VRConfig.playmode == 1)
                {
                    GameMgr.GetInstance().SendSwitch(1, is_switch_on && !IsInvoking("Switch_Off") ? 1 : 0);
                }

            }

        }

        else
        {
            if (is_switch_on)
            {
                if (!is_mixing)
                {
                    CancelInvoke("Switch_Off");
                    GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                    Invoke("Switch_Off", 0.5f);
                    cup.EarnComponent();
                }
            }

            else
            {
                CancelInvoke("Switch_Off");
                blade.Switch_On();
                GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                GameMgr.GetInstance().PlayMixer();
                Vector3 tmpVec3 = new Vector3(-5, 0, 100);
                transform.localRotation = Quaternion.Euler(tmpVec3);
                is_switch_on = true;
                cup.TurnOn_Switch();

            }
        }
    }

    public void Auto_Switch_Off()
    {
        // A longer delay than the 0.5 s used for a hand pick. If the dial is already off when the
        // call fires, Switch_Off does nothing.
        Invoke("Switch_Off", 3f);
    }

    /// <summary>
    /// Does nothing unless the dial is on, so only the first of several queued calls does work. It
    /// makes the cup grabbable again, stops the blade and the mixer sound, and resets the dial to z
    /// 0.
    /// </summary>
    public void Switch_Off()
    {
        if(is_switch_on)
        {
            cup.EarnComponent();
            is_switch_on = false;
            blade.Switch_Off();
            GameMgr.GetInstance().StopMixer();
            Vector3 tmpVec3 = new Vector3(-5, 0, 0);
            transform.localRotation = Quaternion.Euler(tmpVec3);

            if (VRConfig.gamemode == 0)
            {
                // In gamemode 0, switching off while the step number is 4 reports success.
                if (GameMgr.GetInstance().nCurStepNo == 4)
                {
                    GameMgr.GetInstance().SuccessPlay();
                }
            }
        }
    }

    public override void OnDetachHand(Hand hand)
    {
        isHandAttach = false;
    }

    /// <summary>
    /// Runs the juice-theme toggle with no gamemode check and no SendSwitch. On turn-on it calls
    /// SuccessPlay and FinishEvent only when the step is 4, whereas OnPickHand's gamemode 0 turn-on
    /// calls FinishEvent every time.
    /// </summary>
    public void handleSwitch()
    {
        Debug.Log("Call Handle Switch");

        if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice || GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
        {
            if (is_switch_on)
            {
                if (!is_mixing)
                {
                    GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                    Invoke("Switch_Off", 0.5f);
                }
            }

            else
            {
                blade.Switch_On();
                GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
                GameMgr.GetInstance().PlayMixer();
                Vector3 tmpVec3 = new Vector3(-5, 0, 100);
                transform.localRotation = Quaternion.Euler(tmpVec3);
                is_switch_on = true;

                if (GameMgr.GetInstance().nCurStepNo == 4)
                {
                    GameMgr.GetInstance().SuccessPlay();
                    FinishEvent();
                }

            }
        }
    }
}
