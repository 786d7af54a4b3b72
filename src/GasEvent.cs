/*
 * Gas knob that lights or shuts off a burner when a hand picks it. In gamemode 0 a pick acts only
 * while isEvent is set and only on ramen steps 3 and 6 or steak steps 4 and 9, where it hides the
 * hint, reports success and switches the gas. Gamemode 1 toggles freely. In gamemode 2 ramen
 * accepts only the object named Gasrange_Switch and steak only any other, and a wrong knob is a
 * failure. GasOn and GasOff rotate the knob, switch the flame and tell GameMgr about the "Pan" or
 * "Pot" burner, chosen by whether this object's name contains "Meat".
 */
using UnityEngine;
using UnityEngine.UI;
using Oculus.Interaction.HandPosing.Visuals;
using Oculus.Interaction.Input;
using Oculus.Interaction;

public class GasEvent : ThrowObject {

    public Collider coll;
                    
    Vector3 handRot = Vector3.zero;

    bool isHandAttach;

    /// <summary>
    /// Flips on every SetEvent(true): the first call gives true and the second gives false.
    /// HoverGasEvent reads it to choose its clip and rest angle.
    /// </summary>
    bool isFirst;
    /// <summary>
    /// Arms the knob in gamemode 0. It is cleared after a valid pick, so one hint accepts one
    /// press.
    /// </summary>
    bool isEvent;

    /// <summary>
    /// Whether the gas is on, sent through SendSwitch as 1 or 0.
    /// </summary>
    public bool isOpen;

    [SerializeField]
    GameObject objEffect2;
    [SerializeField]
    GameObject objFireEffect;
    [SerializeField]
    BubbleEvent objBubbleEffect;
    [SerializeField]
    GameObject objComplete;

    public override void Start() {
        base.Start();
    }

    public override void OnHint() {
        Debug.Log("가스레인지 스위치 온!!!");
        isCurEvent = true;
        objEffect2.SetActive(true);
    }

    public override void HideEffect() {
        objEffect2.SetActive(false);
    }

    /// <summary>
    /// isFirst toggles only on true, so SetEvent(false) disarms the knob and leaves the direction
    /// unchanged.
    /// </summary>
    public void SetEvent(bool state) {
        if (state) {
            if (!isFirst) {
                isFirst = true;
            }
            else {
                isFirst = false;
            }
        }
        isEvent = state;
    }

    public bool IsFirst() {
        return isFirst;
    }

    public void SetDrag(bool state) {
        coll.enabled = state;
        SetEvent(state);
    }
            

    public override void OnPickHand(Handedness hand) {
        isHandAttach = true;

        if (VRConfig.gamemode == 0)
        {
            if (!isEvent)
                return;

            GameMgr gm = GameMgr.GetInstance();
            if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Ramen && GameMgr.GetInstance().nCurStepNo == 3)
            {
                objEffect2.SetActive(false);
                isEvent = false;
                isOpen = true;
                gm.SuccessPlay();
                GasOn();
            }
            else if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Ramen && GameMgr.GetInstance().nCurStepNo == 6)
            {
                objEffect2.SetActive(false);
                isEvent = false;
                isOpen = false;
                gm.SuccessPlay();
                // The click plays now, and the shutdown itself completes half a second later in
                // GasOff.
                GasOff_Effect();
            }
            else if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Steak && GameMgr.GetInstance().nCurStepNo == 4)
            {
                objEffect2.SetActive(false);
                isEvent = false;
                isOpen = true;
                gm.SuccessPlay();
                GasOn();
            }
            else if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Steak && GameMgr.GetInstance().nCurStepNo == 9)
            {
                objEffect2.SetActive(false);
                isEvent = false;
                isOpen = false;
                gm.SuccessPlay();
                GasOff_Effect();
            }
        }
        else if (VRConfig.gamemode == 1) {
            if (isOpen) {
                isOpen = false;
                GasOff_Effect();
            }
            else {
                isOpen = true;
                GasOn();
            }
        }
        else if (VRConfig.gamemode == 2) {
            if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Ramen) {
                if (gameObject.name.Equals("Gasrange_Switch")) {
                    if (isOpen) {
                        isOpen = false;
                        GasOff_Effect();
                    }
                    else {
                        isOpen = true;
                        GasOn();
                    }
                }
                else {
                    GameMgr.GetInstance().Fail_Renew();
                }
            }
            else if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Steak) {
                if (!gameObject.name.Equals("Gasrange_Switch")) {
                    if (isOpen) {
                        isOpen = false;
                        GasOff_Effect();
                    }
                    else {
                        isOpen = true;
                        GasOn();
                    }
                }
                else {
                    GameMgr.GetInstance().Fail_Renew();
                }
            }
        }

        // Runs after every branch that did not return early, so the current isOpen is sent even
        // when a gamemode 0 pick matched no step.
        if (!VRConfig.isServer && VRConfig.playmode == 1) {
            if (gameObject.name.Contains("Meat"))
                GameMgr.GetInstance().SendSwitch(3, isOpen == true ? 1 : 0);
            else
                GameMgr.GetInstance().SendSwitch(2, isOpen == true ? 1 : 0);
        }
    }

    public void SetFireEffect(bool state) {
        objFireEffect.SetActive(state);
    }

    /// <summary>
    /// 100 degrees about Y is the open angle, the same value HoverGasEvent uses.
    /// </summary>
    public void GasOn() {
        Vector3 rot = new Vector3(0, 100f, 0f);
        transform.localRotation = Quaternion.Euler(rot);
        SetFireEffect(true);
        GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
        // Gamemode 0 passes whether objComplete is showing, while gamemodes 1 and 2 pass true.
        if (VRConfig.gamemode == 0) {
            if (gameObject.name.Contains("Meat")) {
                GameMgr.GetInstance().GasOn("Pan", objComplete.activeSelf);
            }
            else {
                GameMgr.GetInstance().GasOn("Pot", objComplete.activeSelf);
            }
        }
        else if (VRConfig.gamemode == 2) {
            string str = string.Empty;
            if (gameObject.name.Contains("Meat"))
                str = "Pan";
            else
                str = "Pot";
            GameMgr.GetInstance().GasOn(str, true);
        }
        else if (VRConfig.gamemode == 1) {
            string str = string.Empty;
            if (gameObject.name.Contains("Meat"))
                str = "Pan";
            else
                str = "Pot";
            GameMgr.GetInstance().GasOn(str, true);
        }
    }

    public void GasOff_Effect() {
        GameMgr.GetInstance().PlayEffect(SoundEffect.Button);
        // Invoke calls GasOff by name after 0.5 seconds, and still fires if the gas is turned back
        // on in between.
        Invoke("GasOff", 0.5f);
    }

    public void GasOff() {
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        // Only the bubble layer is hidden here, and the steam is left showing.
        if (objBubbleEffect != null && objBubbleEffect.gameObject.activeSelf) {
            objBubbleEffect.HideBubble();
        }
        SetFireEffect(false);
        // Gamemode 0 calls RepeatEffectOff instead of telling GameMgr the burner is off.
        if (VRConfig.gamemode == 1) {
            string str = string.Empty;
            if (gameObject.name.Contains("Meat"))
                str = "Pan";
            else
                str = "Pot";
            GameMgr.GetInstance().GasOn(str, false);
        }
        else if (VRConfig.gamemode == 2) {
            string str = string.Empty;
            if (gameObject.name.Contains("Meat"))
                str = "Pan";
            else
                str = "Pot";
            GameMgr.GetInstance().GasOn(str, false);
        }
        else {
            GameMgr.GetInstance().RepeatEffectOff();
        }
    }

    public override void OnDetachHand(Hand hand) {
        isHandAttach = false;
    }

    public override void OnHover() {
        base.OnHover();
    }

    public override void OnRelease() {
        base.OnRelease();
    }

    /// <summary>
    /// Toggles the gas without mode or step checks and always reports success. Unlike OnPickHand,
    /// it sends nothing through SendSwitch.
    /// </summary>
    public void handleSwitch() {
        objEffect2.SetActive(false);
        isEvent = false;
        GameMgr gm = GameMgr.GetInstance();
        if (isOpen) {
            isOpen = false;
            GasOff_Effect();
            gm.SuccessPlay();
        }
        else {
            isOpen = true;
            GasOn();
            gm.SuccessPlay();
        }
    }
}
