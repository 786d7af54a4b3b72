/*
 * Drives the player's HUD and deliveries: coin text, life icons, countdown text and the per-chair
 * delivery spots. Delivery plays tray effects and matches tray contents in GameMgr.in_tray_object
 * against the seated guest's order, serving the match or angering the guest. A delivery to a chair
 * with no ordering guest clears the tray and costs one life. CurrentLife acts as a one-step
 * decrement that hides an icon and switches music near the end. GameOver stops music and orders,
 * then turns off cooking sounds and gas.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class Game_Player : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtScore;
    public GameObject objGameUI;
    public Text txtTimer;
    [SerializeField]
    private Image[] objLife;
    [SerializeField]
    private Material matHeart;
    [SerializeField]
    private Material matHeartEmpty;
    const int MAX_LIFE = 5;
    const int MAX_PLAYTIME = 60;
    int nCurLife;
    float curTimer = 0;
    float curLimitTimer = 300f;
    public GameObject[] objDeliveryEffect;
    public GameObject[] objDeliveryParent;
    [SerializeField]
    GameObject objDeliveryPrefab;
    [SerializeField]
    GameObject objTrayEffect;
    [SerializeField]
    Animator animCoin;
    [SerializeField]
    Animator animHeart;
    private void Start()
    {
        // The coin count is shown only on a non-server instance.
        if (VRConfig.isServer == false)
        {
            txtScore.text = string.Format("{0}", GameMgr.GetInstance().nEarnCoin);
        }
    }
    /// <summary>
    /// Lowers the icon's _Progress from 1 by 0.05 every 0.01 s; the loop runs 21 times, for i = 0
    /// through 1.0, ending near 0.
    /// </summary>
    public IEnumerator LifeAnimation(int index)
    {
        float i = 0.0f;
        if (index == 1)
        {
            GameMgr.GetInstance().PlayBGM(Sound_BGM.Game2);
        }
        do
        {
            objLife[index].material.SetFloat("_Progress", 1.0f - i);
            i += 0.05f;
            yield return new WaitForSeconds(0.01f);
        } while (i < 1.01f);
    }
    public void Delivery(int num)
    {
        StartCoroutine(Delivery_Food(num));
    }
    public void EarnCoin(int num)
    {
        StartCoroutine(EarnCoinAnimation(num));
    }
    public void EarnCoinText()
    {
        // The pre-increment stores the new coin total in GameMgr first, then shows it.
        txtScore.text = string.Format("{0}", ++GameMgr.GetInstance().nEarnCoin);
    }
    IEnumerator EarnCoinAnimation(int num)
    {
        animCoin.SetInteger("EarnCoin", num);
        // Waits until the animator's first-layer state is inside its first loop, then sets
        // EarnCoin back to 0.
        yield return new WaitUntil(() => animCoin.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f);
        animCoin.SetInteger("EarnCoin", 0);
    }
    /// <summary>
    /// Picks the first Dish, Bowl or glass_cup whose nFoodNum equals the order and marks it
    /// delivered. Every other non-null entry, including objects without ThrowObject, is destroyed
    /// with a boom effect, and the tray dictionary is emptied. With ordernum -1 nothing matches, so
    /// the whole tray is destroyed.
    /// </summary>
    ThrowObject GetTrayObject(int ordernum)
    {
        Dictionary<int, GameObject> in_tray_object = GameMgr.GetInstance().in_tray_object;
        ThrowObject sel_obj = null;
        List<GameObject> delobj = new List<GameObject>();
        if (in_tray_object.Count > 0)
        {
            bool selected = false;
            foreach (int key in in_tray_object.Keys)
            {
                bool selectitem = false;
                GameObject sel_obj_ins = in_tray_object[key];
                if (sel_obj_ins != null)
                {
                    ThrowObject throw_obj = sel_obj_ins.GetComponent<ThrowObject>();
                    if (throw_obj != null)
                    {
                        string obj_name = throw_obj.gameObject.name;
                        if (obj_name == "Dish" || obj_name == "Bowl" || obj_name == "glass_cup")
                        {
                            if (ordernum != -1)
                            {
                                if (throw_obj.nFoodNum == ordernum && (!selected))
                                {
                                    selected = true;
                                    selectitem = true;
                                    throw_obj.isDelivery = true;
                                    sel_obj = throw_obj;
                                }
                            }
                        }
                    }
                    if (!selectitem)
                    {
                        delobj.Add(in_tray_object[key]);
                    }
                }
            }
            in_tray_object.Clear();
            if (delobj.Count > 0)
            {
                GameMgr.GetInstance().ShowBoomEffect();
                for (int t = 0; t < delobj.Count; t++)
                {
                    Destroy(delobj[t].gameObject);
                }
            }
            if (sel_obj == null)
            {
                return null;
            }
            return sel_obj;            
        }
        else
        {
            return null;
        }
    }
    IEnumerator Delivery_Food(int num)
    {
        int ordernum = -1;
        ThrowObject throw_obj = null;
        yield return new WaitForSeconds(0.25f);
        GameMgr.GetInstance().PlayEffect((int)SoundEffect.Crush);
        objTrayEffect.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        objTrayEffect.SetActive(false);
        // Only a guest in the Order state can be served; otherwise GetTrayObject(-1) wipes the
        // tray and a life is lost.
        if (GameMgr.GetInstance().nChairGuestIdx[num] != null && GameMgr.GetInstance().nChairGuestIdx[num].State == PlayerStatus.Order)
        {
            ordernum = GameMgr.GetInstance().nChairGuestIdx[num].FoodNum;
            throw_obj = GetTrayObject(ordernum);
            if (throw_obj == null)
            {
                GameMgr.GetInstance().nChairGuestIdx[num].Angry_Fail();
            }
            else
            {
                if (throw_obj != null && (!throw_obj.GetSuccess()))
                {
                    GameMgr.GetInstance().nChairGuestIdx[num].Angry_Fail();
                }
            }
        }
        else
        {
            GetTrayObject(ordernum);
            GameMgr.GetInstance().PlayOntShotSound(SoundEffect.OrderFail);
            CurrentLife -= 1;
        }
        if (throw_obj != null)
        {
            if (throw_obj.GetSuccess())
            {
                yield return new WaitForSeconds(0.25f);
                GameMgr.GetInstance().PlayEffect((int)SoundEffect.Crush);
                objDeliveryEffect[num].SetActive(true);
                yield return new WaitForSeconds(0.5f);
                GameObject delObj = throw_obj.gameObject;
                delObj.transform.SetParent(objDeliveryParent[num].transform);
                // The name DeliveryFood is what ClearFood and ClearAllFood search for later.
                delObj.name = "DeliveryFood";
                delObj.tag = "FoodProp";
                delObj.transform.localPosition = Vector3.zero;
                objDeliveryEffect[num].SetActive(false);                
                GameMgr.GetInstance().nChairGuestIdx[num].Eat();                
            }
        }        
    }
    /// <summary>
    /// The assigned value is used only to tell zero from non-zero. Zero hides icon 0 and stops the
    /// heart; any other value steps one life down. E.g. with 2 lives, CurrentLife -= 1 hides icon
    /// 1, leaves 1 life and starts Game2 music and the heart animation.
    /// </summary>
    public int CurrentLife
    {
        get { return nCurLife; }
        set
        {
            if (value == 0)
            {
                nCurLife = 0;
                animHeart.enabled = false;
                objLife[nCurLife].gameObject.SetActive(false);
            }
            else
            {
                if ((nCurLife - 1) >= 0)
                {
                    if ((nCurLife - 1) == 1)
                    {
                        GameMgr.GetInstance().PlayBGM(Sound_BGM.Game2);
                        animHeart.enabled = true;
                    }
                    else if ((nCurLife - 1) <= 0)
                    {
                        animHeart.enabled = false;
                    }
                    objLife[--nCurLife].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// The argument is unused; formats curLimitTimer, so 125.7 gives m = 2, s = 5 and "02:05".
    /// </summary>
    public string GetTimer(float time)
    {
        int m = (int)(curLimitTimer / 60);
        int s = (int)((curLimitTimer - m * MAX_PLAYTIME));
        return string.Format("{0:00}:{1:00}", m, s);
    }
    public float CurrentLimitTimer
    {
        get { return curLimitTimer; }
        set
        {
            curLimitTimer = value;
            // Game type 1 shows an infinity sign instead of a countdown.
            if (VRConfig.gametype == 1)
            {
                txtTimer.text = "∞";
            }
            else
            {
                txtTimer.text = GetTimer(curLimitTimer);
            }
        }
    }
    public void InitTimer()
    {
        txtTimer.text = string.Empty;
    }
    public float CurrentTimer
    {
        get { return curTimer; }
        set { curTimer = value;}
    }
    void Init()
    {
        if (VRConfig.gamemode == GameMode.Free)
        {
            objGameUI.SetActive(true);
        }
        nCurLife = MAX_LIFE;
        DrawLife();
        GameMgr.GetInstance().nEarnCoin = 0;
        txtScore.text = string.Format("{0}", GameMgr.GetInstance().nEarnCoin);
    }
    /// <summary>
    /// Reactivates the first five icons; objLife needs at least MAX_LIFE entries.
    /// </summary>
    void InitLife()
    {
        for (int i = 0; i < MAX_LIFE; i++)
        {
            objLife[i].gameObject.SetActive(true);
        }
    }

    void DrawLife()
    {
        InitLife();
    }
    public void ClearAllFood()
    {
        for (int t = 0; t < objDeliveryEffect.Length; t++)
        {
            // Transform.Find searches only the direct children of the effect's parent.
            Transform finddelfood = objDeliveryEffect[t].transform.parent.Find("DeliveryFood");
            if (finddelfood != null)
            {
                Destroy(finddelfood.gameObject);
            }
        }
    }
    public void ClearFood_Interval(float time)
    {
        Invoke("ClearAllFood", time);
    }
    public void ClearFood(int num)
    {
        Transform finddelfood = objDeliveryEffect[num].transform.parent.Find("DeliveryFood");
        if (finddelfood != null)
        {
            Destroy(finddelfood.gameObject);
        }
    }
    public void CreatePlayer()
    {
        Init();
        txtScore.gameObject.SetActive(true);
    }
    public void GameOver()
    {
        GameMgr.GetInstance().StopBgm();
        VRConfig.isPlay = false;
        for (int t = 0; t < GameMgr.GetInstance().nChairGuestIdx.Length; t++)
        {
            if (GameMgr.GetInstance().nChairGuestIdx[t] != null)
            {
                GameMgr.GetInstance().nChairGuestIdx[t].CloseOrder();
            }
        }
        StartCoroutine(GameOverBGM(Sound_BGM.Game, GameMgr.GetInstance().Get_PlayOneshotSound(SoundEffect.GameOver)));
        animHeart.enabled = false;
    }
    /// <summary>
    /// Waits the game-over clip's length before stopping cooking sounds and gas and returning to
    /// the Game music.
    /// </summary>
    IEnumerator GameOverBGM(Sound_BGM bgm, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        GameMgr.GetInstance().PlayBake(false);
        GameMgr.GetInstance().PlayBubble(false);
        GameMgr.GetInstance().GasOn("Pot", false);
        GameMgr.GetInstance().GasOn("Pan", false);
        GameMgr.GetInstance().PlayBGM(bgm);
    }
    public void CreatePlayer(float time)
    {
        Invoke("CreatePlayer_Interval", time);
    }
}
