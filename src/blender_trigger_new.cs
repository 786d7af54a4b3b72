/*
 * Counts fruit dropped into the blender jar and decides, by gamemode and theme, whether each
 * grabbed object is accepted, sent back with a Reposit message, or counted as a failure. Accepted
 * pieces raise fruit_count toward three and update the "n/3" label. The first piece makes the cup
 * ungrabbable and the third enables the dial, and Remove_Fruit reverses both as the count falls.
 * In gamemodes 0 and 2 the dropped piece is destroyed and a prebuilt in-jar model is shown; in
 * other modes the real objects stay and are keyed by instance ID. Mix_Fruit later destroys the
 * contents one after another, fills the juice over three seconds and schedules the end of mixing.
 */
using Oculus.Interaction.Input;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class blender_trigger_new : MonoBehaviour
{
    [SerializeField]
    GameObject[] in_tomatos;

    [SerializeField]
    GameObject[] in_pineapples;

    List<string> in_fruits = new List<string>();

    /// <summary>
    /// Juice colour per fruit type, indexed by the nType stored in Add_fruit(GameObject): 0 for
    /// names containing tomato and 1 for all others.
    /// </summary>
    Color[] fruitColor = new Color[] { Color.red, Color.yellow, new Color(1.0f, 0.3703f, 0), };
    public Color cCurrentColor = Color.white;
    /// <summary>
    /// Stays -1 until Mix_Fruit's gamemode 1 path copies in the nType of the last entry it
    /// enumerates.
    /// </summary>
    public int nColorIdx = -1;

    List<int> in_fruits_id = new List<int>();

    /// <summary>
    /// Keyed by GetInstanceID, so an object that enters twice is counted once. It is filled only
    /// outside gamemodes 0 and 2, where the real objects stay in the jar.
    /// </summary>
    Dictionary<int, BlenderInFood> in_fruits_blender = new Dictionary<int, BlenderInFood>();

    /// <summary>
    /// Pieces counted in the jar. Set_fruit_count can overwrite this without touching
    /// in_fruits_blender or the cup and dial state.
    /// </summary>
    int fruit_count;

    /// <summary>
    /// In gamemode 0 this latches when the third piece is reached, so SuccessPlay and the effect
    /// shutdown happen once. Other modes set it for each accepted fruit but never read it.
    /// </summary>
    bool success;

    public blender_switch dial;

    public TMPro.TextMeshProUGUI count_text;

    GameMgr gamemgr;

    public Transform fruit_trans;

    [SerializeField]
    blender_cup cup;

    bool bMix;

    public float enterTime = 0.5f;

    public float exitDelay = 1f;

    /// <summary>
    /// Set enterTime seconds after a handled entry in gamemode 0 and cleared exitDelay seconds
    /// after a counted exit. While it is set, exits in gamemodes 0 and 2 take the early path in
    /// OnTriggerExit.
    /// </summary>
    bool bEnter;

    bool isProcessing = false;

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find returns null if no object is named GameManager, and GetComponent would
        // then throw. The rest of the class mostly calls GameMgr.GetInstance() instead.
        gamemgr = GameObject.Find("GameManager").GetComponent<GameMgr>();
    }

    private IEnumerator DelayEnterProcess()
    {
        isProcessing = true;
        yield return new WaitForSeconds(enterTime);
        bEnter = true;
        isProcessing = false;
        
    }

    private IEnumerator DelayExitProcess()
    {
        yield return new WaitForSeconds(exitDelay);
        bEnter = false;
    }

    private void OnTriggerEnter(Collider coll)
    {
        // Colliders with no Grabbable on themselves or their parents are ignored entirely.
        var target = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if(target != null)
        {
            // Any Grabbable whose name contains blender is skipped, so the blender's own grabbable
            // parts never count as fruit.
            if (target.gameObject.name.Contains("blender"))
            {
                return;
            }

            // This only blocks entries during the enterTime wait; bEnter itself does not block
            // entries.
            if (isProcessing)
            {
                return;
            }

            if(VRConfig.gamemode == 0)
            {
                Debug.Log("In blender trigger 1 bEnter : " + bEnter.ToString() + ", isProcessing : " + isProcessing.ToString());

                if (gamemgr.nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice || gamemgr.nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
                {
                    // Fruit is only accepted at step 3; at any other step the object is sent
                    // straight back.
                    if(VRConfig.gamemode == 0 && gamemgr.nCurStepNo != 3)
                    {
                        target.gameObject.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                        return;
                    }
                    //여기서 quest조작으로 이미 셋이라면 그냥 바로 튕기자.
                    if (fruit_count >= 3)
                    {
                        // Only tomato or pineapple pieces with stroage in the name count as an
                        // overfill failure here; other objects fall through to the theme checks
                        // below.
                        if (target.name.Contains("tomato") || target.name.Contains("pineapple"))
                        {
                            if (target.name.Contains("stroage"))
                            {
                                target.gameObject.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                                GameMgr.GetInstance().FailPlay();
                                return;
                            }
                        }
                    }

                    if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
                    {
                        Debug.Log("In blender trigger 2");
                        // Example: under the tomato theme, a Grabbable whose name has both tomato
                        // and stroage is counted and destroyed, while a pineapple piece is failed
                        // and sent back.
                        if (target.name.Contains("tomato") && target.name.Contains("stroage"))
                        {
                            Debug.Log("In blender trigger success in");
                            //1분할 조각들은 확인하지 않고 넣어버린다.
                            Add_fruit();
                            // Destroy only takes effect at the end of the frame, so the Grabbable
                            // is disabled first to stop further interaction with it.
                            target.enabled = false;
                            Destroy(target.gameObject);
                        }
                        else
                        {
                            // Objects tagged MixerColl are neither counted nor failed; they are
                            // simply left where they are.
                            if(!target.gameObject.tag.Equals("MixerColl"))
                            {
                                Debug.Log("In blender trigger failed in");
                                gamemgr.FailPlay();
                                target.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                            }
                        }
                    }

                    else if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice)
                    {
                        if (target.name.Contains("pineapple") && target.name.Contains("stroage"))
                        {
                            //1분할 조각들은 확인하지 않고 넣어버린다.
                            Add_fruit();
                            target.enabled = false;
                            Destroy(target.gameObject);
                        }
                        else
                        {
                            if (!target.gameObject.tag.Equals("MixerColl"))
                            {
                                gamemgr.FailPlay();
                                target.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                            }
                        }
                    }

                    // Checked after every entry, including rejected ones, so it fires on the first
                    // entry that finds fruit_count at three.
                    if (VRConfig.gamemode == 0 && fruit_count >= 3 && !success)
                    {
                        GameMgr.GetInstance().SuccessPlay();
                        // RequireReceiver logs an error if the entering object has no FinishEvent
                        // handler. An accepted piece is still reachable because Destroy waits
                        // until the frame ends.
                        target.gameObject.SendMessage("FinishEvent", SendMessageOptions.RequireReceiver);
                        switch (gamemgr.nCurThemaNo)
                        {
                            case (int)ThemaInfo.Cook_Tomato_Juice:
                                GameObject.Find("Cook_Tomato_Juice").GetComponent<EffectOn_Many>().All_EffectOff();
                                break; // 토마토
                            case (int)ThemaInfo.Cook_Pineapple_Juice:
                                GameObject.Find("Cook_Pineapple_Juice").GetComponent<EffectOn_Many>().All_EffectOff();
                                break; ; // 파인애플
                        }
                        success = true;
                    }
                }        
                else
                {
                    Debug.Log("here not thema");
                    target.gameObject.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                }

                // Blocks entries for enterTime seconds after each handled entry in gamemode 0,
                // including rejected ones. The early returns above never reach this line.
                StartCoroutine(DelayEnterProcess());



            }

            else if (VRConfig.gamemode == 2)
            {
                // A fourth piece of the right fruit is refused like a wrong one, as in the lessons.
                if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Tomato_Juice)
                {
                    if (fruit_count < 3 && target.name.Contains("tomato") && target.name.Contains("stroage"))
                    {
                        //1분할 조각들은 확인하지 않고 넣어버린다.
                        Add_fruit();
                        // Unlike gamemode 0, this mode does not disable the Grabbable first,
                        // checks no step, reports no success and starts no enterTime block.
                        Destroy(target.gameObject);
                    }
                    else
                    {
                        if (!target.gameObject.tag.Equals("MixerColl"))
                        {
                            gamemgr.FailPlay();
                            target.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                        }
                        
                    }
                }

                else if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Pineapple_Juice)
                {
                    if (fruit_count < 3 && target.name.Contains("pineapple") && target.name.Contains("stroage"))
                    {
                        //1분할 조각들은 확인하지 않고 넣어버린다.
                        Add_fruit();
                        Destroy(target.gameObject);
                    }

                    else
                    {
                        if (!target.gameObject.tag.Equals("MixerColl"))
                        {
                            gamemgr.FailPlay();
                            target.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                        }
                    }
                }
            }

            else
            {
                // In other gamemodes the real fruit stays in the jar, and once the count is three
                // any entering object is sent back before any name check.
                if (fruit_count >= 3)
                {
                    target.gameObject.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                    return;
                }


                if (target.name.Contains("tomato") || target.name.Contains("pineapple"))
                {
                    // Objects whose names contain shelf are sent back; any other tomato or
                    // pineapple object is kept and registered by instance ID.
                    if (!target.name.Contains("shelf"))
                    {
                        Add_fruit(target.gameObject);
                        success = true;
                    }
                    else
                    {
                        target.gameObject.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                    }
                }
                else
                {
                    target.gameObject.SendMessage("Reposit", SendMessageOptions.RequireReceiver);
                }
            }
        }
        
    }

    /// <summary>
    /// In gamemodes 0 and 2, while bEnter is set, a leaving tomato or pineapple piece is removed
    /// and restarts the exitDelay timer, and the method returns whether or not the name matched.
    /// The count only drops for objects registered in in_fruits_blender, which gamemodes 0 and 2
    /// never fill.
    /// </summary>
    private void OnTriggerExit(Collider coll)
    {
        var target = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if(target != null)
        {
            if (VRConfig.gamemode == 0 || VRConfig.gamemode == 2)
            {
                if (bEnter == true)
                {
                    if ((target.name.Contains("tomato") || target.name.Contains("pineapple")) && (!target.name.Contains("shelf")))
                    {
                        Remove_Fruit(target.gameObject);

                        StartCoroutine(DelayExitProcess());
                    }
                    return;
                }
                
            }

            if (target.name.Contains("tomato") || target.name.Contains("pineapple"))
            {
                if(!target.name.Contains("shelf"))
                {
                    Remove_Fruit(target.gameObject);
                }
            }

        }

    }

    /// <summary>
    /// Mirrors Add_fruit(GameObject). Going from 1 to 0 makes the cup grabbable again, and any
    /// count below three releases the dial, not only the step from 3 to 2. Objects that were never
    /// registered leave the count and label unchanged.
    /// </summary>
    void Remove_Fruit(GameObject obj)
    {
        if (in_fruits_blender.ContainsKey(obj.GetInstanceID()) == true)
        {
            in_fruits_blender.Remove(obj.GetInstanceID());
            fruit_count--;

            if (fruit_count == 0)
            {
                cup.EarnComponent();
            }

            if (fruit_count < 3)
            {
                dial.ReleaseComponent();
            }
            count_text.text = fruit_count.ToString() + "/3";
        }
    }

 

    /// <summary>
    /// Duplicates by instance ID are ignored. The checks read fruit_count before the increment: at
    /// 0 the cup is released, and at 2 the dial is enabled as the count reaches 3.
    /// </summary>
    void Add_fruit(GameObject obj)
    {
        if (in_fruits_blender.ContainsKey(obj.GetInstanceID()) == false)
        {
            if (fruit_count == 0)
            {
                cup.ReleaseComponent();
            }
            else if (fruit_count == 2)
            {
                dial.EarnComponent();
            }

            BlenderInFood blenderInFood = new BlenderInFood();

            blenderInFood.gameObject = obj;
            if(obj.name.Contains("tomato"))
            {
                // nType later selects both cup.matColor and fruitColor in Mix_Fruit.
                blenderInFood.nType = 0;
            }

            else
            {
                blenderInFood.nType = 1;
            }

            in_fruits_blender.Add(obj.GetInstanceID(), blenderInFood);
            fruit_count++;
            count_text.text = fruit_count.ToString() + "/3";
        }
    }


    /// <summary>
    /// Counts a piece without tracking any object. In gamemodes 0 and 2 it shows the in-jar model
    /// at index fruit_count before incrementing, so pieces one, two and three reveal indices 0, 1
    /// and 2.
    /// </summary>
    void Add_fruit()
    {
        Debug.Log("Call Add fruit1");

        if (VRConfig.gamemode == 0 || VRConfig.gamemode == 2)
        {
            switch (GameMgr.GetInstance().nCurThemaNo)
            {
                case (int)ThemaInfo.Cook_Tomato_Juice: in_tomatos[fruit_count].SetActive(true); break; // 토마토
                case (int)ThemaInfo.Cook_Pineapple_Juice: in_pineapples[fruit_count].SetActive(true); break; ; // 파인애플
            }
        }


        if (fruit_count == 0)
        {
            cup.ReleaseComponent();
        }
        else if (fruit_count == 2)
        {
            dial.EarnComponent();
        }
        Debug.Log("Call Add fruit2");

        fruit_count++;
        count_text.text = fruit_count.ToString() + "/3";

        //0 ~ 2개라면 Mission 완료에 대한 TrueFalse 체크
        if(VRConfig.gamemode == 0)
        {
            // After the increment, this fires only for the first and second pieces; the third is
            // handled by the SuccessPlay block in OnTriggerEnter.
            if(fruit_count < 3)
            {
                GameMgr.GetInstance().Success_Put_Fruit();
            }
        }


    }

    /// <summary>
    /// Sets the water's local z scale to curTime / 3, clamped at 1, and waits for the next fixed
    /// update after each step until curTime passes three. Example: at curTime 1.5, z is 0.5. x and
    /// y keep their starting values.
    /// </summary>
    public IEnumerator FillJuice()
    {
        cup.objWater.SetActive(true);

        Vector3 tmpVec = cup.objWater.transform.localScale;

        float curTime = 0.0f;

        do
        {
            tmpVec.z = curTime / 3.0f;

            if(tmpVec.z >= 1.0f)
            {
                tmpVec.z = 1.0f;
            }

            curTime += Time.deltaTime * 1.0f;
            cup.objWater.transform.localScale = tmpVec;

            yield return new WaitForFixedUpdate();
        } while (curTime <= 3.0f);


    }

    /// <summary>
    /// Example for gamemode 0 or 2: the three in-jar models are destroyed at 1, 2 and 3 s and
    /// f_anim_time ends at 4, so is_mixing clears 4 s after the call. In gamemode 1 the delay grows
    /// with the number of real pieces instead.
    /// </summary>
    public void Mix_Fruit()
    {
        float f_anim_time = 1.0f;

        if(VRConfig.gamemode != 1)
        {
            // The new array is replaced by the theme's in-jar models. For any other theme it keeps
            // three null entries and the water material is left unchanged.
            GameObject[] fruits = new GameObject[3];

            switch (GameMgr.GetInstance().nCurThemaNo)
            {
                case (int)ThemaInfo.Cook_Tomato_Juice:
                    cup.waterRenderer.material = cup.matColor[0];
                    fruits = in_tomatos; break; // 토마토
                case (int)ThemaInfo.Cook_Pineapple_Juice:
                    cup.waterRenderer.material = cup.matColor[1];
                    fruits = in_pineapples; break; ; // 파인애플
            }
            StartCoroutine(FillJuice());

            for (int i = 0; i < fruits.Length; i++)
            {
                Destroy(fruits[i], f_anim_time);
                f_anim_time += 1.0f;
            }

            dial.ReleaseComponent();
            dial.Auto_Switch_Off();
        }
        else
        {
            nColorIdx = -1;
            foreach (int key in in_fruits_blender.Keys)
            {
                Debug.Log("key : " + key);
                // Each pass overwrites nColorIdx, so the juice colour comes from the last entry
                // enumerated.
                nColorIdx = in_fruits_blender[key].nType;

                Destroy(in_fruits_blender[key].gameObject, f_anim_time);

                f_anim_time += 1.0f;
            }

            cup.waterRenderer.material = cup.matColor[nColorIdx];
            StartCoroutine(FillJuice());
            cCurrentColor = fruitColor[nColorIdx];
            // Only the tracking dictionary is cleared; Mix_Fruit does not change fruit_count.
            in_fruits_blender.Clear();
            dial.ReleaseComponent();
            dial.Auto_Switch_Off();
        }


        // At this point f_anim_time is one second past the last scheduled Destroy.
        Invoke("Complete_Mixing", f_anim_time);
    }

    void Complete_Mixing()
    {
        //주스 섞는 시간 완성.
        dial.is_mixing = false;
    }


    public int Get_fruit_count()
    {
        return fruit_count;
    }

    /// <summary>
    /// Overwrites only the count and the label. Cup and dial state, the in-jar models and
    /// in_fruits_blender are left as they are.
    /// </summary>
    public void Set_fruit_count(int num)
    {
        fruit_count = num;
        count_text.text = fruit_count.ToString() + "/3";
    }
}
