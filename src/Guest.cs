/*
 * Drives one customer cat from arrival to departure. Init records the spawn point and sends the
 * NavMeshAgent to a seat from vecGoal. Entering the Chair trigger seats the guest, and three
 * seconds later Order picks a weighted food for the current level, shows the order bubble and
 * registers the order with GameMgr. Happy, Angry and the hit handler set Animator State codes and
 * start coroutines that wait for the clip before moving the guest from Wait to Exit. Exit walks it
 * back to the spawn point, and the Finish trigger then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
/// <summary>
/// The completion coroutine turns a guest in Wait into Exit once its animation is done.
/// </summary>
public enum PlayerStatus { Idle, Order, Wait, Ready, Eat, Exit}

public class Guest : MonoBehaviour {
    /// <summary>
    /// Endurance per level, indexed directly by nLevel in Order and Waiting, so the level from
    /// GameMgr must stay within 0 to 5 for those lookups.
    /// </summary>
    private int[] enduranceTime = { 135, 132, 130, 128, 125, 120 };
    /// <summary>
    /// Food weights with one row per level and one column per food index from 0 to 4. GetFoodNum
    /// sums a row and draws against its running totals, and levels 5 and above share the last row.
    /// </summary>
    private int[][] recipeTable = new int[][]
    { new int[]{50, 50, 0, 0, 0 },
        new int[] { 35, 35, 25,0, 0 },
        new int[] { 30, 30, 30,10,20 },
        new int[] { 20, 20, 30,10,20 },
        new int[] { 20, 20, 20,20,20 },
        new int[] { 10, 10, 25, 25,30 }
    };

    #region Variables

    [SerializeField]
    private Animator anim;

    [SerializeField]
    private GameObject obj;

    public NavMeshAgent nv;
    private Rigidbody rigidbody;

    [SerializeField]
    private Material[] matEyes;

    [SerializeField]
    private Material[] matCloths;

    [SerializeField]
    private Texture[] texEyes;

    [SerializeField]
    private Texture[] texCloths;

    [SerializeField]
    private SkinnedMeshRenderer meshChar;

    public bool isReverse;

    private bool isHit;

    public bool isChair;

    /// <summary>
    /// Walk targets indexed by chair number. Target 3 lies apart from the other three, and a guest
    /// sent there leaves as soon as it reaches the Stop trigger.
    /// </summary>
    public Vector3[] vecGoal = new Vector3[] {new Vector3(2.792f, 0, -1.57f),
        new Vector3(1.109f, 0, -1.57f),
        new Vector3(-0.58f, 0, -1.57f),
        new Vector3(0.45000050f,0,-4.35f) };
    /// <summary>
    /// Spawn position captured in Init; OnCallback_Exit walks the guest back to this point.
    /// </summary>
    private Vector3 vecStart = Vector3.zero;

    /// <summary>
    /// Waiting counter: Order adds the level's endurance to it, and each Waiting call after the
    /// first subtracts 0.01.
    /// </summary>
    private float nWaitingCount;

    public float fEatTimeCount;

    [SerializeField]
    private GameObject objCoinEffect;

    [SerializeField]
    private GameObject objBubble;

    public GuestTimer gst;

    [SerializeField]
    private Material matRecipe;

    [SerializeField]
    private Material matFood;

    [SerializeField]
    private Image imgFood;

    [SerializeField]
    private Image imgRecipe;

    private Collider coll;

    /// <summary>
    /// Seat index, which is -1 until Init runs. It selects the vecGoal target, the delivery slot
    /// used in Happy and the slot passed to SetOrder.
    /// </summary>
    public int nChair = -1;

    /// <summary>
    /// Stays at -1 until Order picks a food, so CompareOrder returns false for every valid index
    /// before then.
    /// </summary>
    private int nFoodNum = -1;

    private int nLevel = -1;
    #endregion

    #region EmptyFunction
    private PlayerStatus pState;
    public PlayerStatus State
    {
        get
        {
            return pState;
        }
        set
        {
            pState = value;
        }
    }

    public float WaitingTime
    {
        get
        {
            return nWaitingCount;
        }
        // Assigning to WaitingTime adds the value to the running count instead of replacing it.
        // Init's assignment of zero therefore leaves the count unchanged, while Order's assignment
        // adds the full endurance.
        private set
        {
            nWaitingCount += value;
        }
    }

    public int FoodNum
    {
        get
        {
            return nFoodNum;
        }
    }

    #endregion

    #region CallBackFunction

    void Start()
    {
        coll = gameObject.GetComponent<Collider>();
    }

    /// <summary>
    /// Stores the current position as the return point, then starts the walk animation (state 1)
    /// toward the chosen seat. index must be between 0 and 3 to address vecGoal.
    /// </summary>
    public void Init(int index)
    {
        vecStart = gameObject.transform.position;
        nChair = index;
        WaitingTime = 0;

        anim.SetInteger("State", 1);

        nv.SetDestination(vecGoal[nChair]);
    }

    public void Init(int index, GuestTimer gst)
    {

        int nRandEyes = Random.Range(0, 3);
        int nRandCloth = Random.Range(0, 5);
        

        // Each guest gets its own look from the shared textures. Clothes are drawn from 0 to 4
        // and eyes from 0 to 2.
        meshChar.materials[0].mainTexture =  GameMgr.GetInstance().GetGuest().GetTextureClothes(nRandCloth);
        meshChar.materials[1].mainTexture =  GameMgr.GetInstance().GetGuest().GetTextureEyes(nRandEyes);

        Init(index);
    }

    public bool CompareOrder(int index)
    {
        if (FoodNum == index)
        {
            return true;
        }

        return false;
    }
    // Update is called once per frame
    void Update () {
        // A guest that is walking while Idle or leaving keeps animator state 1. A seated guest
        // eases its rotation toward the identity rotation, and a returning guest eases toward its
        // direction of travel. The velocity check skips LookRotation while the agent is standing
        // still.
        if(!isChair)
        if (State.Equals(PlayerStatus.Idle) || State.Equals(PlayerStatus.Exit))
        {
          float f  = nv.velocity.magnitude;
            anim.SetInteger("State", 1);
        }

        if (isChair && !isReverse)
        {
            gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, Quaternion.identity, Time.deltaTime);
        }
        else if (isReverse)
        {
            if (nv.velocity.sqrMagnitude > Mathf.Epsilon)
            {
                Vector3 dir = Quaternion.LookRotation(nv.velocity.normalized).eulerAngles;
                gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, Quaternion.Euler(dir), Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// The first call after an order shows the timer full. Later calls lower the count by 0.01 and
    /// pass count divided by endurance as the fill: with endurance 135 and a count of 67.5, the
    /// fill is 1 - 67.5/135 = 0.5.
    /// </summary>
    public void Waiting()
    {
        if (gst != null)
        {
            if (!gst.gameObject.activeSelf)
            {
                gst.SetText(1, WaitingTime);
                gst.gameObject.SetActive(true);
            }
            else
            {
                nWaitingCount -= 0.01f;
                float f = 1 - (enduranceTime[nLevel] - nWaitingCount) * 1 / enduranceTime[nLevel];
                gst.SetText(f, WaitingTime);
            }
        }
    }

    /// <summary>
    /// Plays the fail and angry sounds and takes one life from the player before running the shared
    /// angry sequence.
    /// </summary>
    public void Angry_Fail()
    {
        GameMgr.GetInstance().PlayTwoSound(SoundEffect.OrderFail, SoundEffect.CatAngry);

        GameMgr.GetInstance().GetPlayer().CurrentLife -= 1;

        Angry();
    }
    /// <summary>
    /// Unless isHit is set, this hides the bubble, marks the guest Wait and sets isAngry. isAngry
    /// makes OnCompleteAnimation hide the timer, pause two seconds and return to walk state 1
    /// before Wait becomes Exit.
    /// </summary>
    public void Angry()
    {
        if (!isHit)
        {
            objBubble.SetActive(false);
            State = PlayerStatus.Wait;
            isAngry = true;
        }
        anim.SetInteger("State", 6);

        StartCoroutine(OnCompleteAnimation());
    }

    public void CloseOrder()
    {
        objBubble.SetActive(false);
        gst.gameObject.SetActive(false);
    }

    /// <summary>
    /// The turn back happens one second later in OnCallback_Exit, which sets isReverse so that
    /// Update faces the guest along its path home.
    /// </summary>
    public void Exit()
    {
        Invoke("OnCallback_Exit", 1);
    }

    public void OnCallback_Exit()
    {
        isReverse = true;
        nv.SetDestination(vecStart);
    }

    /// <summary>
    /// Only a guest in the Order phase reacts to hits, and only while the animator is in state 2 or
    /// 3. It switches to state 6, and OnCompleteAngry later returns it to state 2.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (State.Equals(PlayerStatus.Order))
        {
            int nSelectAni = anim.GetInteger("State");


            // 난리날때만
            if (nSelectAni == 3 || nSelectAni == 2)
            {
                anim.SetInteger("State", 6);

                GameMgr.GetInstance().PlayHitSound();

                StartCoroutine(OnCompleteAngry());
            }

        }
    }

    /// <summary>
    /// isChair is cleared only once the guest is exiting, so Update stops turning it toward the
    /// identity rotation.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.name == "Chair")
        {
            if (State.Equals(PlayerStatus.Exit))
            {
                if (isChair)
                {
                    isChair = false;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        switch (other.name)
        {
            case "Stop":
                // A guest at chair 3 exits as soon as it reaches Stop, never orders, and still
                // counts toward GameMgr.nOrderCnt.
                if (nChair == 3)
                {
                    State = PlayerStatus.Exit;
                    GameMgr.GetInstance().nOrderCnt++;
                    Exit();
                }
                break;

            case "Finish":
                // Only a leaving guest is destroyed here; contact in any other phase is ignored.
                if (State.Equals(PlayerStatus.Exit))
                {
                    Destroy(gameObject);
                }
                break;
            case "Chair":
                // Sitting happens once and only while Idle: it sets animator state 0, starts the
                // completion coroutine and schedules Order three seconds later.
                if (State.Equals(PlayerStatus.Idle) && !isChair)
                {
                    isChair = true;
                    anim.SetInteger("State", 0);
                    StartCoroutine(OnCompleteAnimation());
                    Invoke("Order", 3);
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Sums the level's weights, then walks the running totals. A zero weight stops the walk at its
    /// index, and a walk that runs past every food falls back to index 4.
    /// </summary>
    private int GetFoodNum(int level)
    {
        // 주문 테이블 참조
        

        int n = 0;
        int[] arrWeight=null;
        int nMax = 0;

        if(level>=5)
        {
            arrWeight = recipeTable[5];
        }
        else
        {
            arrWeight = recipeTable[level];
        }
        
        for (n = 0;n< arrWeight.Length; n++)
        {
            nMax += arrWeight[n];
        }

        // Draws a value from 0 to nMax minus 1, then picks the first food whose cumulative weight
        // is above that value. For example, at level 0 a draw of 50 gives food 1, because 50 is
        // not below 50.
        int nRandom = Random.Range(0, nMax);

        nMax = 0;
        for(n=0;n< arrWeight.Length;n++)
        {
            if(arrWeight[n] == 0)
            {
                break;
            }
            else
            {
                if (nRandom < arrWeight[n]+nMax)
                {
                    break;
                }
                else
                {
                    nMax += arrWeight[n];
                }
            }
        }

        if(n == arrWeight.Length)
        {
            n = 4;
        }

        return n;
    }

    void Order()
    {
        // Returns early once GameMgr is showing results. The steps must stay in this order: nLevel
        // has to be set before GetFoodNum and the endurance lookup, and nFoodNum before DrawRecipe
        // reads its textures.
        if (GameMgr.GetInstance().isResult) return;
        State = PlayerStatus.Order;
        // SOUND
        GameMgr.GetInstance().PlayOntShotSound(SoundEffect.CatOrder);

        nLevel = GameMgr.GetInstance().GetLevel();
        nFoodNum = GetFoodNum(nLevel);
        WaitingTime = enduranceTime[nLevel];
        DrawRecipe();
        objBubble.SetActive(true);
    }

    private void DrawRecipe()
    {
        // Copying both materials lets each guest show its own textures without changing the shared
        // material assets or other guests' bubbles.
        Material matR = Instantiate(matRecipe);
        Material matF = Instantiate(matFood);

        matR.mainTexture = GameMgr.GetInstance().GetGuest().GetTextureRecipe(nFoodNum);
        matF.mainTexture = GameMgr.GetInstance().GetGuest().GetTextureFood(nFoodNum);

        imgFood.material = matF;
        imgRecipe.material = matR;
        // This first Waiting call shows the timer at full before the order is registered with
        // GameMgr by seat.
        Waiting();

        GameMgr.GetInstance().SetOrder(nChair);
    }

    public void Eat()
    {
        GameMgr.GetInstance().PlayOntShotSound(SoundEffect.OrderGood);

        // Eating lowers this countdown by 0.01 per call, so 300 calls bring it from 3 to 0.
        fEatTimeCount = 3;
        State = PlayerStatus.Eat;
        objBubble.SetActive(false);
        gst.gameObject.SetActive(false);
        anim.SetInteger("State", 4);
    }

    public void Eating()
    {
        if (fEatTimeCount > 0)
        {
            fEatTimeCount -= 0.01f;
        }
    }

    public void Happy()
    {
        // The Wait check makes this block run only once per guest. It removes the child named
        // DeliveryFood from this seat's delivery slot, clears that slot and starts state 5; the
        // coroutine then pays the coins and moves the guest on to Exit.
        if (State != PlayerStatus.Wait)
        {
            State = PlayerStatus.Wait;

            Transform trans = GameMgr.GetInstance().GetPlayer().objDeliveryParent[nChair].transform.Find("DeliveryFood");

            if(trans != null)
            {
                Destroy(trans.gameObject);
            }

            GameMgr.GetInstance().GetPlayer().ClearFood(nChair);
            GameMgr.GetInstance().PlayTwoSound(SoundEffect.CatHappy, SoundEffect.CatCoin , 0.25f);
            objCoinEffect.SetActive(true);
            anim.SetInteger("State", 5);
            StartCoroutine(OnCompleteAnimation());
        }
    }

    /// <summary>
    /// Captures state 6, which the hit has just set, then waits until the layer 0 clip is no longer
    /// cat_angry and its normalized time is below 1, and finally sets state 2.
    /// </summary>
    IEnumerator OnCompleteAngry()
    {
        int nSelect = anim.GetInteger("State");

        yield return new WaitUntil(() => nSelect == 6 && !anim.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("cat_angry") &&
        anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f);

        // selecte 2
        anim.SetInteger("State", 2);
    }

    private bool isAngry = false;

    /// <summary>
    /// Reads the state code that started the sequence and waits for the animator, then chooses the
    /// follow-up. State 6 with isAngry hides the timer, pauses two seconds and sets 1; state 6
    /// without isAngry, and state 0, both lead to 2; state 5 pays coins and sets 0.
    /// </summary>
    IEnumerator OnCompleteAnimation()
    {
        int nSelect = anim.GetInteger("State");
        if(nSelect == 5)
        {
            Debug.Log("in OnCompleteAnimation()");
        }
        yield return new WaitUntil(() =>
        (anim.GetCurrentAnimatorStateInfo(0).normalizedTime <1.0f && nSelect != 6)
        || (nSelect == 6 && !anim.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("cat_angry")));

        if (nSelect == 5)
        {
            Debug.Log("in OnCompleteAnimation() 222");
        }

            if (nSelect == 6 && !anim.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("cat_angry"))
        {
            if (isAngry)
            {
                nSelect = 11;
                gst.Hide();
                yield return new WaitForSeconds(2);
            }
            else
            {
                nSelect = 3;
            }
        }

        if (nSelect == 5)
        {
            int nFood = FoodNum;
            // EarnCoin receives the food index, with food 0 raised to 1.
            if (FoodNum == 0)
            {
                nFood = 1;
            }

            objCoinEffect.SetActive(false);

            GameMgr.GetInstance().GetPlayer().EarnCoin(nFood);

            nSelect = 5;
        }

        if (nSelect == 11)
        {
            anim.SetInteger("State", 1);
        }
        else if ((nSelect >= 3 || nSelect == 0) && nSelect != 5)
        {
            anim.SetInteger("State", 2);
        }
        else
        {
            anim.SetInteger("State", 0);
        }

        // A guest in Wait becomes Exit at this point.
        if (State.Equals(PlayerStatus.Wait))
            State = PlayerStatus.Exit;
    }
    #endregion

    #region GameLogic

    #endregion
}
