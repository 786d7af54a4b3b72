/*
 * A grabbable steak that tracks its bake state, seasoning and sauce. Salt and pepper particles
 * hitting it set flags and show seasoning models. In game mode 0 this advances the tutorial steps;
 * in mode 2, both seasonings plus isTrigger and a successful state end the round through Result.
 * In mode 1 and above, time in a lit pan starts smoke and the bake sound, and sauce can be added
 * once the steak is in the dish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Oculus.Interaction;

public class Steak_Free : ThrowObject
{
    private const float BURN_TIME = 6f;
    private GameObject objParticleEffect;
    [SerializeField] private GameObject objNextEffect2;
    public bool isTrigger;
    public bool isSalt, isPepper;
    private bool isSauce;
    private bool isInThePan;
    private bool isInTheDish;

    [SerializeField] private GameObject objSmoke;
    [SerializeField] private GameObject[] objModel;
    public GameObject objPepper, objSalt;
    private GameObject objSauce;

    public Steak_State nCurBakeState;
    public float fBakeTime;
    private GameMgr gameMgr;
    public Interactive_Hover hoverEvent;
    public Outline[] arrOutlines;


    /// <summary>
    /// Child lookups by exact name; each child must exist or the .gameObject access throws.
    /// </summary>
    public override void Start()
    {
        base.Start();
        objPepper = gameObject.transform.Find("objPepper").gameObject;
        objSalt = gameObject.transform.Find("objSalt").gameObject;
        objSauce = gameObject.transform.Find("objSauce").gameObject;
        objParticleEffect = gameObject.transform.Find("ParticleEffect").gameObject;
        gameMgr = GameMgr.GetInstance();
    }

    /// <summary>
    /// Success needs the Boil state plus visible salt and pepper models.
    /// </summary>
    public override bool GetSuccess()
    {
        if (nCurBakeState == Steak_State.Boil && objSalt.activeSelf && objPepper.activeSelf)
        {
            return true;
        }

        return false;
    }
    public void SetInThePan(bool state)
    {
        isInThePan = state;
        // In mode 0 the pan step counts as done at once, and smoke shows without waiting.
        if (VRConfig.gamemode == 0)
        {
            FinishEvent();
            objSmoke.SetActive(true);
        }
    }
    public void SetInTheDish(bool state)
    {
        isInTheDish = state;
    }
    private void InitDraw()
    {
        for (int i = 0; i < objModel.Length; i++)
        {
            objModel[i].SetActive(false);
        }
    }
    /// <summary>
    /// nCurBakeState indexes both arrOutlines and objModel, so each needs an entry for every state.
    /// </summary>
    private void Draw()
    {
        hoverEvent.outline = arrOutlines[(int)nCurBakeState];
        objModel[(int)nCurBakeState].SetActive(true);
    }

    /// <summary>
    /// InitDraw runs first so only the new state's model stays visible.
    /// </summary>
    public void SetSteakState(Steak_State state)
    {
        nCurBakeState = state;
        InitDraw();
        Draw();
    }

    private void Update()
    {
        if(VRConfig.gamemode >= 1)
        {
            if (isInThePan)
            {
                if (gameMgr.IsGasrange("Pan"))
                {
                    // Adds up only while IsGasrange reports the pan lit. Once past 1 s, smoke and
                    // the bake sound start; the activeSelf check keeps them from restarting each
                    // frame.
                    fBakeTime += Time.deltaTime;
                    if (fBakeTime > 1f)
                    {
                        if (!objSmoke.activeSelf)
                        {
                            GameMgr.GetInstance().PlayBake(true);
                            objSmoke.SetActive(true);
                        }
                    }
                }
            }
        }
    }
    
    public void Add_Sauce()
    {
        // Sauce needs a bake state past the first, no sauce yet, and the steak in the dish.
        if (nCurBakeState > 0)
        {
            if (!objSauce.activeSelf)
            {
                if (isInTheDish)
                {
                    objSauce.SetActive(true);
                    GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Complete);
                    objParticleEffect.SetActive(true);
                    Invoke("CloseParticleEffect", 1f);
                    // Reports the current success to the parent's ThrowObject, which the parent
                    // must have.
                    transform.parent.GetComponent<ThrowObject>().SetSuccess(GetSuccess());
                }
            }
        }

    }
    public void ShowParticle()
    {
        GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Complete);
        objParticleEffect.SetActive(true);
        Invoke("CloseParticleEffect", 1f);

    }
    public void CloseParticleEffect()
    {
        objParticleEffect.SetActive(false);
    }

    public void ShowBake()
    {
        // Moves the tutorial to the sauce step and shows its hint.
        gameMgr.nCurStepNo = (int)RecipeSteak.Sauce;
        gameMgr.ShowHint();
    }
    /// <summary>
    /// "Pepper" is checked before "Salt", so an emitter matching both counts as pepper. Each
    /// seasoning applies only once.
    /// </summary>
    private void OnParticleCollision(GameObject other)
    {
        if (other.gameObject.tag.Equals("Prop"))
        {
            if (other.name.Contains("Pepper"))
            {
                if (!isPepper)
                {
                    if(VRConfig.gamemode == 0)
                    {
                        // In the steak theme in mode 0, seasoning is ignored unless the tutorial
                        // is on that step.
                        if(GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Steak && (gameMgr.nCurStepNo != (int)RecipeSteak_Test.Pepper))
                        {
                            return;
                        }
                    }
                    
                    isPepper = true;
                    if (objPepper != null)
                    {
                        objPepper.SetActive(true);
                    }
                    if (VRConfig.gamemode == 0)
                    {
                        gameMgr.SuccessPlay();
                        other.gameObject.SendMessage("FinishEvent", SendMessageOptions.DontRequireReceiver);
                        HideEffect();
                    }
                    else if (VRConfig.gamemode == 2)
                    {
                        // Mode 2 ends the round only once both seasonings are on and isTrigger is
                        // set.
                        if (isSalt)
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
            else if (other.name.Contains("Salt"))
            {
                if (!isSalt)
                {
                    if (VRConfig.gamemode == 0)
                    {
                        if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Steak && (gameMgr.nCurStepNo != (int)RecipeSteak_Test.Salt))
                        {
                            return;
                        }
                    }
                    isSalt = true;
                    if (objSalt != null)
                    {
                        objSalt.SetActive(true);
                    }
                    if (VRConfig.gamemode == 0)
                    {
                        gameMgr.Success();
                        if (objNextEffect2 != null)
                        {
                            // Replaces the inherited next-step effect with objNextEffect2 when one
                            // is assigned.
                            objNextEffect = objNextEffect2;
                        }
                        // The bake hint shows after the delay Get_Success_Length returns.
                        Invoke("ShowBake", gameMgr.Get_Success_Length());

                        other.gameObject.SendMessage("FinishEvent", SendMessageOptions.DontRequireReceiver);
                        HideEffect();
                    }
                    else if (VRConfig.gamemode == 2)
                    {
                        if (isPepper)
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
    }

    public override void Reposit()
    {
        base.Reposit();
    }

    IEnumerator PlayRestart()
    {
        GameMgr.GetInstance().Fail();
        yield return new WaitForSeconds(2f);
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
            isReposit = false;
        }
        GameMgr.GetInstance().RestartThema();
    }
    /// <summary>
    /// Re-enables grabbing and physics.
    /// </summary>
    public override void EarnComponent()
    {
        interactable.enabled = true;
        rigid.isKinematic = false;
    }

}
