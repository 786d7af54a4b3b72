/*
 * Runs the ramen pot as a state machine polled in Update: water fills, then boils, noodles cook
 * against a three-second gauge, and ladle scoops drain the pot. The flags advance in the order
 * isWater, isBoil, isInTheNoodle, isCook, isCooked. nMoveCnt holds the scoops still allowed, and
 * each scoop lowers the drained water level by a quarter. Trigger enter and exit add noodles and
 * count ladles. Gamemode 0 gates these on the current step, while gamemode 1 and up need a lit
 * burner and refill the pot once it is empty. The OnServer_ methods apply the noodle and ladle
 * steps without collisions.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropPotEvent : DropEvent {
    [SerializeField]
    RamenSet objRamen;
    [SerializeField]
    GameObject objWater;
    public MeshRenderer meshWater;
    public Material[] matArrWater;

    [SerializeField]
    BubbleEvent bubEffect;
    [SerializeField]
    GameObject objFireEffect;

    [SerializeField]
    Image img;

    public enum WaterState {
        Water,
        Ramen_Water
    }

    /// <summary>
    /// True once the water has reached full height, and cleared when it is drained to zero.
    /// </summary>
    bool isWater;
    bool isBoil;
    /// <summary>
    /// Set when noodles go in, which blocks a second noodle drop until the pot is reset.
    /// </summary>
    bool isInTheNoodle;

    /// <summary>
    /// Starts true so the pot fills on load. From a height of 0 the water reaches 1 after about one
    /// second, well inside the fill window.
    /// </summary>
    bool isFillWater = true;
    /// <summary>
    /// When this window closes, filling stops and nMoveCnt resets to 3.
    /// </summary>
    const float FILL_WATER_TIME = 3f;
    float fBoilWaterTime;
    float fFillWaterTime;

    bool isInTheLadle;

    /// <summary>
    /// Divisor for the gauge fill, (MAX_TIME - curTime) / MAX_TIME. With MAX_TIME 3 the gauge runs
    /// from 0 to 1; with 6 it starts at 0.5. A zero value gives a non-finite fill.
    /// </summary>
    [SerializeField]
    int MAX_TIME;
    [SerializeField]
    GameObject objNoodle;
    [SerializeField]
    GameObject objLadle;

    /// <summary>
    /// Scoops left. After cooking, it also sets how far the water drains: the level falls to
    /// nMoveCnt × 0.25.
    /// </summary>
    int nMoveCnt;


    void Update() {
        if (isFillWater) {
            fFillWaterTime += Time.deltaTime;
            if (fFillWaterTime >= FILL_WATER_TIME) {
                nMoveCnt = 3;
                isFillWater = false;
            }
        }


        if (!isWater) {
            if (isFillWater) {
                // Grows the water by one unit of scale per second. Clamping at 1 marks the pot as
                // filled and zeroes the boil timer.
                if (objWater.transform.localScale.y < 1f) {
                    Vector3 scale = objWater.transform.transform.localScale;
                    scale.y += Time.deltaTime;
                    if (scale.y >= 1f) {
                        isWater = true;
                        fBoilWaterTime = 0;
                        scale.y = 1f;
                    }
                    objWater.transform.transform.localScale = scale;
                }
            }
        }

        // For gamemode 1 and up, boiling and cooking only progress while GameMgr reports the pot's
        // burner as on.
        if (VRConfig.gamemode >= 1) {
            if (GameMgr.GetInstance().IsGasrange("Pot")) {
                if (!isCooked) {
                    if (isWater) {
                        if (!isBoil) {
                            fBoilWaterTime += Time.deltaTime;
                            // Boiling begins after more than one second of heat, and only if the
                            // bubble effect is not already showing.
                            if (fBoilWaterTime > 1f) {
                                if (!bubEffect.gameObject.activeSelf) {
                                    isBoil = true;
                                    GameMgr.GetInstance().PlayBubble(true);
                                    OnBubbleEffect();
                                }
                            }
                        }

                        if (isBoil) {
                            if (!isCook) {
                                // isCook makes DrawGauge run once, not every frame the noodles sit
                                // in boiling water.
                                if (isInTheNoodle) {
                                    isCook = true;
                                    DrawGauge();
                                }
                            }

                            // The gauge being visible is what keeps the countdown running. With
                            // curTime 3 and MAX_TIME 3, after 1.5 seconds the fill is 0.5, and at
                            // 0 CallEvent ends cooking.
                            if (img.gameObject.activeSelf) {
                                curTime -= Time.deltaTime;
                                img.fillAmount = (MAX_TIME - curTime) / MAX_TIME;
                                if (curTime <= 0) {
                                    CallEvent();
                                }
                            }
                        }
                    }
                }
            }

            // Draining starts only after the first scoop: nMoveCnt 2 drains to 0.5 and 1 to 0.25.
            // At 0 the pot empties, every flag resets and the fill timer restarts, so the pot
            // refills for another round.
            if (isCooked) {
                if (isWater) {
                    if (nMoveCnt < 3) {
                        if (objWater.transform.localScale.y > (nMoveCnt * 0.25f)) {
                            Vector3 scale = objWater.transform.transform.localScale;
                            scale.y -= Time.deltaTime;
                            if (scale.y <= 0f) {
                                isWater = false;
                                isBoil = false;
                                isFillWater = true;
                                
                                isCook = false;
                                isCooked = false;
                                isInTheNoodle = false;
                                objRamen.InitProp_Free();

                                fFillWaterTime = 0f;

                                GameMgr.GetInstance().PlayBubble(false);
                                OnHide_Bubble();
                            }
                            objWater.transform.transform.localScale = scale;
                        }
                    }
                }
            }
        }
        else if(VRConfig.gamemode == 0) {
            // Gamemode 0 has no burner check or boil timer, so isBoil is set only through
            // OnBubbleEffect.
            if (!isCooked) {
                if (isWater) {
                    if (isBoil) {
                        if (!isCook) {
                            if (isInTheNoodle) {
                                isCook = true;
                                DrawGauge();
                            }
                        }

                        if (img.gameObject.activeSelf) {
                            curTime -= Time.deltaTime;
                            img.fillAmount = (MAX_TIME - curTime) / MAX_TIME;
                            if (curTime <= 0) {
                                CallEvent();
                            }
                        }
                    }
                }
            }

            // Drains in the same steps. Once empty, only the water and noodle flags clear;
            // isCooked stays set and filling is not restarted, so the pot does not refill.
            if (isCooked) {
                if (isWater) {
                    if (nMoveCnt < 3) {
                        if (objWater.transform.localScale.y > (nMoveCnt * 0.25f)) {
                            Vector3 scale = objWater.transform.transform.localScale;
                            scale.y -= Time.deltaTime;
                            if (scale.y <= 0f) {
                                isInTheNoodle = false;
                                isWater = false;
                                objRamen.InitProp_Free();

                                GameMgr.GetInstance().PlayBubble(false);
                                OnHide_Bubble();
                            }
                            objWater.transform.transform.localScale = scale;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Seconds left on the cooking gauge.
    /// </summary>
    float curTime;
    bool isCook;
    /// <summary>
    /// Set when the gauge finishes; it enables ladle scooping and draining.
    /// </summary>
    bool isCooked;

    public void DrawGauge() {
        Debug.Log("Call DrawGauge");
        // Cooking always lasts three seconds, and MAX_TIME only scales how full the gauge looks.
        curTime = 3f;
        img.gameObject.SetActive(true);
    }

    public void CallEvent() {
        img.gameObject.SetActive(false);
        // Hiding the image also stops the Update countdown, and the fill is reset to empty for any
        // later round.
        curTime = 0;
        img.fillAmount = curTime;

        isCooked = true;
    }

    public void OnBubbleEffect() {
        // Setting isBoil here is the only way gamemode 0 reaches the cooking step.
        isBoil = true;
        bubEffect.gameObject.SetActive(true);
        bubEffect.ShowDualEffect();
    }

    public void OnHideBubbleEffect() {
        bubEffect.HideBubble();
    }

    /// <summary>
    /// Init turns both child effects off before the container is disabled.
    /// </summary>
    public void OnHide_Bubble() {
        bubEffect.Init();
        bubEffect.gameObject.SetActive(false);
    }

    public void OnFireEffect() {
        objFireEffect.SetActive(true);
    }

    public void OnHideFireEffect() {
        objFireEffect.SetActive(false);
    }

    public override void OnCollisionEnter(Collision collision) {
    }

    /// <summary>
    /// In gamemode 1 and up, a scoop counts when the ladle leaves holding soup. isInTheLadle is
    /// cleared when an empty ladle enters, so each dip counts once.
    /// </summary>
    private void OnTriggerExit(Collider coll) {

        Oculus.Interaction.Grabbable interactable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if (interactable != null) {
            if (VRConfig.gamemode >= 1) {
                if (isWater) {
                    if (nMoveCnt > 0) {
                        if (interactable.gameObject.name.Contains("Ladle")) {
                            RamenLadleEvent re = interactable.gameObject.GetComponent<RamenLadleEvent>();
                            if (re != null) {
                                if (re.GetInTheContents() && !isInTheLadle) {
                                    Debug.Log("here.. ladle");
                                    isInTheLadle = true;
                                    nMoveCnt--;
                                }
                                else {
                                    Debug.Log("no ladle");
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Noodle step without a collision: removes the scene noodle, allows three scoops and shows the
    /// noodles in the pot.
    /// </summary>
    public void OnServer_Noodle() {
        Destroy(objNoodle);
        nMoveCnt = 3;
        isInTheNoodle = true;
        objRamen.AddProp_Free(RamenSet.RamenContents.Full);
        HideEffect();
    }

    /// <summary>
    /// Each call lowers nMoveCnt by one without checking the ladle's contents. DontRequireReceiver
    /// means a ladle without InThePotEvent raises no error.
    /// </summary>
    public void OnServer_Ladle() {
        nMoveCnt--;
        isInTheLadle = true;
        objLadle.gameObject.SendMessage("InThePotEvent", SendMessageOptions.DontRequireReceiver);
    }

    private void OnTriggerEnter(Collider coll) {

        Oculus.Interaction.Grabbable interactable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();

        if (interactable != null) {

            if (VRConfig.gamemode >= 1) {
                if (isWater) {
                    // Noodles are taken only into filled water, and only once. The return keeps
                    // the same entry from also being tested as a ladle.
                    if (!isInTheNoodle) {
                        if (interactable.gameObject.name.Contains("noodle")) {
                            nMoveCnt = 3;
                            isInTheNoodle = true;

                            Destroy(interactable.gameObject);
                            objRamen.AddProp_Free(RamenSet.RamenContents.Full);
                            return;
                        }
                    }

                    // An empty ladle dipped into cooked soup is told to fill while scoops remain,
                    // and clearing isInTheLadle lets the exit count it.
                    if (isBoil) {
                        if (isInTheNoodle) {
                            if (isCooked) {
                                if (interactable.gameObject.name.Contains("Ladle")) {
                                    RamenLadleEvent re = interactable.gameObject.GetComponent<RamenLadleEvent>();
                                    if (re != null) {
                                        if (!re.GetInTheContents()) {
                                            if (nMoveCnt != 0) {
                                                isInTheLadle = false;
                                                interactable.gameObject.SendMessage("InThePotEvent", SendMessageOptions.DontRequireReceiver);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (VRConfig.gamemode == 0) {
                if (GameMgr.GetInstance().nCurThemaNo != (int)ThemaInfo.Cook_Ramen)
                    return;

                if (!isInTheNoodle) {
                    if (interactable.gameObject.name.Contains("noodle")) {
                        // Noodles dropped before step 4 are sent back. On step 4 they are taken
                        // unless GameMgr.isEventExplain is set, and the return runs either way.
                        if (GameMgr.GetInstance().nCurStepNo != 4) {
                            interactable.transform.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                        }
                        else {
                            if (!GameMgr.GetInstance().isEventExplain) {
                                nMoveCnt = 3;
                                isInTheNoodle = true;

                                Destroy(interactable.gameObject);
                                objRamen.AddProp_Free(RamenSet.RamenContents.Full);
                                HideEffect();
                                GameMgr.GetInstance().SuccessPlay();
                                if (VRConfig.playmode == 1) {
                                    GameMgr.GetInstance().SendSwitch(4, 0);
                                }
                            }
                        }

                        return;
                    }
                }
                else {
                    if (isBoil) {
                        if (isInTheNoodle) {
                            if (isCooked) {
                                if (interactable.gameObject.name.Contains("Ladle")) {
                                    RamenLadleEvent re = interactable.gameObject.GetComponent<RamenLadleEvent>();
                                    if (re != null) {
                                        if (!re.GetInTheContents()) {
                                            // Guided mode counts the scoop when the ladle enters and
                                            // takes soup, not when it leaves, and sends it on channel 5.
                                            if (nMoveCnt != 0) {
                                                interactable.gameObject.SendMessage("InThePotEvent", SendMessageOptions.DontRequireReceiver);
                                                // Re-reading the contents checks the ladle really
                                                // filled; if not, no scoop is counted.
                                                if (!re.GetInTheContents())
                                                    return;
                                                nMoveCnt--;
                                                isInTheLadle = true;
                                                if (VRConfig.playmode == 1) {
                                                    GameMgr.GetInstance().SendSwitch(5, 0);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }   
        }
    }
}
