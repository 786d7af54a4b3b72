/*
 * Highlights the scene object tied to a step of the current theme. Each ShowEffect overload casts
 * its theme enum to an index into objTEvent and calls OnHint on that ThrowObject. On a client with
 * VRConfig.playmode 1, it also calls ReleaseSilsup. A few fruit steps instead turn on every effect
 * through the EffectOn_Many component on this object.
 */
using UnityEngine;

public class ThemaMgr : MonoBehaviour
{
    /// <summary>
    /// Slots are indexed by the theme's enum values, so the inspector order must follow whichever
    /// enum the scene uses.
    /// </summary>
    public ThrowObject[] objTEvent;

    private GameMgr gameMgr;

    public void ShowEffect(Cook_Steak obj, GameMgr gameMgr)
    {
        this.gameMgr = gameMgr;
        objTEvent[(int)obj].OnHint();

        if (VRConfig.isServer == false && VRConfig.playmode == 1)
        {
            objTEvent[(int)obj].ReleaseSilsup();
        }
    }

    public void ShowEffect(Pre_Tomato obj, GameMgr gameMgr)
    {
        this.gameMgr = gameMgr;
        objTEvent[(int)obj].OnHint();

        if (VRConfig.isServer == false && VRConfig.playmode == 1)
        {
            objTEvent[(int)obj].ReleaseSilsup();
        }
    }

    public void ShowEffect(Pre_Pineapple obj, GameMgr gameMgr)
    {
        this.gameMgr = gameMgr;
        objTEvent[(int)obj].OnHint();

        if (VRConfig.isServer == false && VRConfig.playmode == 1)
        {
            objTEvent[(int)obj].ReleaseSilsup();
        }
    }

    public void ShowEffect(Cook_Sandwich obj, GameMgr gameMgr)
    {
        // The tomato step returns before gameMgr is stored, and objTEvent is never read for it.
        if (obj == Cook_Sandwich.Tomato)
        {
            GetComponent<EffectOn_Many>().All_EffectOn();
            return;
        }

        this.gameMgr = gameMgr;

        if (obj == Cook_Sandwich.Bread)
        {
            // An empty bread slot is filled once from the child at Props/Bread/bread and kept for
            // later calls.
            if (objTEvent[(int)obj] == null)
            {
                objTEvent[(int)obj] = gameObject.transform.Find("Props/Bread/bread").GetComponent<ThrowObject>();
            }
        }

        objTEvent[(int)obj].OnHint();

        if (VRConfig.isServer == false && VRConfig.playmode == 1)
        {
            objTEvent[(int)obj].ReleaseSilsup();
        }
    }

    public void ShowEffect(Cook_Pineapple_Juice obj, GameMgr gameMgr)
    {
        Debug.Log(obj);
        if (obj == Cook_Pineapple_Juice.Pineapple)
        {
            GetComponent<EffectOn_Many>().All_EffectOn();
            Debug.Log(obj);
            return;
        }
        this.gameMgr = gameMgr;

        objTEvent[(int)obj].OnHint();

        if (VRConfig.isServer == false && VRConfig.playmode == 1)
        {
            objTEvent[(int)obj].ReleaseSilsup();
        }
    }

    public void ShowEffect(Cook_Tomato_Juice obj, GameMgr gameMgr)
    {
        if (obj == Cook_Tomato_Juice.Tomato)
        {
            Debug.Log("잘린 토마토!!");
            GetComponent<EffectOn_Many>().All_EffectOn();
            return;
        }
        this.gameMgr = gameMgr;

        objTEvent[(int)obj].OnHint();

        if (VRConfig.isServer == false && VRConfig.playmode == 1)
        {
            objTEvent[(int)obj].ReleaseSilsup();
        }
    }
}
