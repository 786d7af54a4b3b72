/*
 * A throwable steak that shows a doneness model and is seasoned with pepper and then salt.
 * Enabling the object resets it to raw and allows seasoning, and disabling it hides the bake
 * models and blocks seasoning. Adding salt reports success and, after GameMgr's Get_Success_Length
 * delay, moves the game to step 8 and shows the next hint.
 */
using UnityEngine;
using Oculus.Interaction.Input;

public class Steak : ThrowObject
{
    Collider coll;
    [SerializeField] GameObject[] objDeco;
    [SerializeField] GameObject[] objBake;
    int stateBake = 0; //0:W 1:M 2:D
    int curStep = 0;
    public enum Steak_Bake_State { Raw, Boiled, Burn}
    /// <summary>
    /// Idle is -1, so Pepper is 0 and Salt is 1, the indexes into objDeco.
    /// </summary>
    enum Steak_Deco{ Idle = -1, Pepper,Salt }

    public override void Start()
    {
        base.Start();
        coll = GetComponent<Collider>();
        DrawBake(0);
    }

    private void OnEnable()
    {
        Init();
        DrawBake(0);
        // OnEnable runs before Start, so a fresh steak is drawn raw twice, and curStep 1 is set
        // before any prop arrives.
        curStep = 1;
    }

    private void OnDisable()
    {
        Init();
        curStep = 0;
    }

    private void Init()
    {
        for(int i = 0;i < objBake.Length; ++i)
        {
            objBake[i].SetActive(false);
        }
    }

    public void DrawBake(int state)
    {
        Init();
        stateBake = state;
        objBake[state].SetActive(true);
        if(state >= 1)
        {
            // Any cooked state also turns on the inherited objEffect.
            objEffect.SetActive(true);
            return;
        }
    }

    public bool AddProp(string propName)
    {
        if(curStep == 0)
        {
            return false;
        }
        else if(curStep == 1 && propName.Contains("Pepper"))
        {
            DrawDeco((int)Steak_Deco.Pepper);
            ++curStep;
        }
        else if (curStep == 2 && propName.Contains("Salt"))
        {
            DrawDeco((int)Steak_Deco.Salt);
            ++curStep;
        }
        // Returns true for any name once seasoning is allowed, even when the name is out of order
        // and nothing is drawn.
        return true;
    }

    //디버그용 meat state 접근
    public int GetMeatState()
    {
        return stateBake;
    }
    
    public void DrawDeco(int state)
    {
        objDeco[state].SetActive(true);
        if(state == (int)Steak_Deco.Salt)
        {
            GameMgr.GetInstance().Success();
            // Invoke finds ShowBake by name, so the two names must stay the same.
            Invoke("ShowBake", GameMgr.GetInstance().Get_Success_Length());
        }
        else
        {
            GameMgr.GetInstance().SuccessPlay();
        }
    }

    public void ShowBake()
    {
        GameMgr.GetInstance().nCurStepNo = 8;
        GameMgr.GetInstance().ShowHint();
    }

    public override void OnPickHand(Handedness hand)
    {
        base.OnPickHand(hand);
    }

    public override void OnDetachHand(Hand hand)
    {
        base.OnDetachHand(hand);
    }

    private void OnDestroy()
    {
      
    }

    public void SetPickup(bool state)
    {
        coll.enabled = state;
        if (state)
        {
            rigid.isKinematic = false;
        }
        else
        {
            rigid.isKinematic = true;
        }
    }
}
