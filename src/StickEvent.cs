/*
 * The tongs, run as a state machine over curState. Idle tongs take the steak on a Steak contact,
 * press closed and show the rare model, and a later Pan contact releases it, reaching Meat.
 * Picking the tongs up from Meat moves them to 3 and dropping them moves them back, so only held
 * tongs can take meat from the pan; doing so moves them to 4 with the chosen meat model. A Dish
 * contact returns everything to Idle, and SetType and InitType swap the visible tong model and
 * hover angles for each pose.
 */
using UnityEngine;
using Oculus.Interaction.Input;

public class StickEvent : ThrowObject
{
    Collider coll;
    [SerializeField] GameObject objNextEffect2;
    [SerializeField] GameObject objNextEffect3;
    [SerializeField] GameObject objRare;
    [SerializeField] GameObject[] objMeat;
    [SerializeField] GameObject[] objStickType;
    [SerializeField] Transform[] transHover;

    enum TongsState { Idle, Steak_Rare, Meat }
    /// <summary>
    /// Holds a TongsState value or one of the extra values 3 and 4 used by CheckEvent, OnPickHand
    /// and CheckEffect.
    /// </summary>
    int curState = (int)TongsState.Idle;

    enum TongsType { Idle, Press }
    int curType = (int)TongsType.Idle;

    bool isAttachMeat = false;
    int curMeatState = 0;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        coll = GetComponent<Collider>();
    }

    /// <summary>
    /// SetType shows only its own model, so InitType must run first to hide the other one.
    /// </summary>
    void InitType()
    {
        for(int i = 0;i < objStickType.Length; ++i)
        {
            objStickType[i].SetActive(false);
        }
    }

    void SetType(TongsType type)
    {
        switch(type)
        {
            case TongsType.Idle:
                {
                    Vector3 vecRot = new Vector3(-90f, 0f, 0f);
                    for (int i = 0; i < transHover.Length; ++i)
                    {
                        transHover[i].localRotation = Quaternion.Euler(vecRot);
                    }
                }
                break;
            case TongsType.Press:
                // Press tilts the first two hover transforms 7 degrees in opposite directions
                // around Z, so transHover needs at least two entries.
                transHover[0].localRotation = Quaternion.Euler(new Vector3(-90f, 0f, -7f));
                transHover[1].localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 7f));
                break;
        }
        // Idle is 0 and Press is 1, so objStickType needs both indexes.
        objStickType[(int)type].SetActive(true);
    }

    public override void OnPickHand(Handedness hand)
    {
        if(curState == (int)TongsState.Meat)
        {
            // Picking up tongs that have set the steak in the pan moves them to 3, the only state
            // that can lift meat from the pan.
            curState = 3;
        }
        base.OnPickHand(hand);
    }

    public override void OnDetachHand(Hand hand)
    {
        // Letting go returns the tongs to Meat, so the pan pickup is offered only while they are
        // held.
        if (curState == 3)
            curState = (int)TongsState.Meat;
        base.OnDetachHand(hand);
    }

    public void OnGetControl()
    {
        // coll is set in Start, so this must not be called before Start.
        coll.enabled = true;
    }

    public bool IsAttachedObject()
    {
        return isAttach;
    }

    public bool CheckEvent(string name, int state)
    {
        switch (curState)
        {
            case (int)TongsState.Idle: //Steak
                {
                    if (name == "Steak")
                    {
                        GameMgr.GetInstance().PlayEffect2(SoundEffect.Pinch);
                        InitType();
                        SetType(TongsType.Press);
                        objRare.SetActive(true);
                        curState = (int)TongsState.Steak_Rare;
                        objNextEffect2.SetActive(true);
                        return true;
                    }
                    return false;
                }
            case (int)TongsState.Steak_Rare:
                {
                    // Placing the rare steak reopens the tongs and hides the rare model.
                    if (name == "Pan")
                    {
                        InitType();
                        SetType(TongsType.Idle);
                        objRare.SetActive(false);
                        curState = (int)TongsState.Meat;

                        objNextEffect2.SetActive(true);
                        return true;
                    }
                    return false;
                }
            case 3:
                {
                    if (name == "Pan")
                    {
                        GameMgr.GetInstance().PlayEffect2(SoundEffect.Pinch);
                        InitType();
                        SetType(TongsType.Press);
                        curState = 4;
                        // state picks the meat model; the one-argument overload passes -1, which draws none.
                        curMeatState = state;
                        isAttachMeat = true;
                        DrawMeat();
                        objNextEffect3.SetActive(true);
                        return true;
                    }
                    return false;
                }
            case 4:
                {
                    // Serving clears the pose, the meat models and the meat state, returning to
                    // Idle for the next steak.
                    if (name == "Dish")
                    {
                        InitType();
                        InitMeat();
                        SetType(TongsType.Idle);
                        curState = (int)TongsState.Idle;
                        curMeatState = 0;
                        isAttachMeat = false;
                        return true;
                    }
                    return false;
                }
            default:
                break;
        }
        return false;
    }

    public bool CheckEvent(string name)
    {
        return CheckEvent(name, -1);
    }

    public void CheckEffect()
    {
        // Acts only while the inherited isCurEvent is set, then shows the next hint that matches
        // curState.
        if(isCurEvent)
        {
            isNext = true;
            switch (curState)
            {
                case (int)TongsState.Idle:
                    HideEffect();
                    objNextEffect.SetActive(true);
                    break;
                case (int)TongsState.Steak_Rare:
                    objNextEffect2.SetActive(true);
                    break;
                case (int)TongsState.Meat:
                case 3:
                    HideEffect();
                    objNextEffect2.SetActive(true);
                    break;
                case 4:
                    objNextEffect3.SetActive(true);
                    break;
            }
        }
    }

    //집게 잡는 이벤트
    public bool EarnSteak()
    {
        // Makes the same change as an Idle Steak contact in CheckEvent, without the name check or
        // the pinch sound.
        if (curState == (int)TongsState.Idle)
        {
            InitType();
            SetType(TongsType.Press);
            objRare.SetActive(true);
            curState = (int)TongsState.Steak_Rare;
            objNextEffect2.SetActive(true);
            return true;
        }
        return false;
    }

   
    public void DrawMeat()
    {
        // Draws only when meat is attached and its state is known.
        if (isAttachMeat && curMeatState >= 0)
        {
            objMeat[curMeatState].SetActive(true);
        }
    }

    public void InitMeat()
    {
        for (int i = 0; i < objMeat.Length; ++i)
        {
            objMeat[i].SetActive(false);
        }
    }

    public int GetMeatState()
    {
        // Returns -1 when nothing is attached; meat taken through the one-argument CheckEvent also
        // reports -1.
        if (isAttachMeat)
            return curMeatState;
        return -1;
    }
}
