/*
 * Counts ladle scoops into a bowl, up to three, by showing one partial bowl model per scoop and a
 * "n/3" counter. A ladle entering the trigger leads to DrawContents, and Server_DrawContents runs
 * the same steps without the trigger checks. On the third scoop the bowl is marked successful, a
 * completion sound plays, and a particle burst starts that Invoke clears one second later. In
 * gamemode 0 the bowl then swaps to its finished model and moves on; in gamemode 2 it is released
 * and reported only if DropBowlEvent has already flagged it.
 */
using Oculus.Interaction;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BowlEvent : ThrowObject {
    [SerializeField]
    GameObject objComplete;

    /// <summary>
    /// Set by DropBowlEvent when an unfinished bowl reaches the serving spot. Only then does the
    /// third scoop in gamemode 2 release the bowl and report the result.
    /// </summary>
    public bool isTrigger;
    [SerializeField]
    GameObject[] objComplete_Free;

    GameObject objParticleEffect;
    GameObject objUICanvas;

    [SerializeField]
    TextMeshProUGUI textMsg;

    /// <summary>
    /// Scoops so far, and also the index of the next model in objComplete_Free to show.
    /// </summary>
    int nCount;

    /// <summary>
    /// With nCount 2 this renders "2/3".
    /// </summary>
    string strCount = "{0}/3";

    public override void Start() {
        base.Start();
        // Both children must exist under this object, because Find returns null and reading
        // .gameObject then throws.
        objUICanvas = gameObject.transform.Find("UI").gameObject;
        objParticleEffect = gameObject.transform.Find("ParticleEffect").gameObject;
    }

    private void OnTriggerEnter(Collider coll) {

        Grabbable interactable = coll.transform.GetComponentInParent<Grabbable>();

        if (interactable != null && interactable.gameObject.name.Contains("Ladle")) {
            // The nCount bound keeps DrawContents' index inside objComplete_Free. The server flag
            // skips the local count on a server instance.
            if (interactable.GetComponent<RamenLadleEvent>().IsInTheBowlEvent() && nCount < objComplete_Free.Length && !VRConfig.isServer) {
                DrawContents();
                if (VRConfig.playmode == 1) {
                    GameMgr.GetInstance().SendSwitch(6, 0);
                }
            }
        }
    }

    public void Server_DrawContents() {
        for (int i = 0; i < objComplete_Free.Length; ++i) {
            objComplete_Free[i].SetActive(false);
        }
        // Only the model for the current count stays visible. For example, with nCount 1, element
        // 1 is shown and nCount becomes 2.
        objComplete_Free[nCount++].SetActive(true);

        textMsg.text = string.Format(strCount, nCount);

        if (nCount == 3) {
            this.isSuccess = true;

            nFoodNum = 3;
            GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Complete);

            objParticleEffect.SetActive(true);
            // Invoke finds CloseParticleEffect by its name string, so renaming that method stops
            // the cleanup.
            Invoke("CloseParticleEffect", 1f);

            if (VRConfig.gamemode == 0) {
                for (int i = 0; i < objComplete_Free.Length; ++i) {
                    objComplete_Free[i].SetActive(false);
                }
                objComplete.SetActive(true);
                NextEffect();
            }
            else if (VRConfig.gamemode == 2) {
                // If isTrigger is still false here, the full bowl is finished by DropBowlEvent
                // when it is dropped there, because it checks GetSuccess.
                if (isTrigger) {
                    ReleaseComponent();
                    if (!VRConfig.isServer) {
                        GameMgr.GetInstance().Result();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Uses the same steps as Server_DrawContents, reached from a ladle hit, so changes must be
    /// made in both.
    /// </summary>
    void DrawContents() {
        for (int i = 0; i < objComplete_Free.Length; ++i) {
            objComplete_Free[i].SetActive(false);
        }
        objComplete_Free[nCount++].SetActive(true);

        textMsg.text = string.Format(strCount, nCount);

        if (nCount == 3) {
            this.isSuccess = true;

            nFoodNum = 3;
            GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Complete);

            objParticleEffect.SetActive(true);
            Invoke("CloseParticleEffect", 1f);

            if (VRConfig.gamemode == 0) {
                for (int i = 0; i < objComplete_Free.Length; ++i) {
                    objComplete_Free[i].SetActive(false);
                }
                objComplete.SetActive(true);
                NextEffect();
            }
            else if (VRConfig.gamemode == 2) {
                if (isTrigger) {
                    ReleaseComponent();
                    if (!VRConfig.isServer) {
                        GameMgr.GetInstance().Result();
                    }
                }
            }
        }
    }

    public void CloseParticleEffect() {
        objParticleEffect.SetActive(false);
        objUICanvas.SetActive(false);
    }

    /// <summary>
    /// True only after the third scoop in gamemode 0, which is what DropBowlEvent checks in that
    /// mode.
    /// </summary>
    public bool GetInTheContents() {
        return objComplete.activeSelf;
    }

    /// <summary>
    /// True once at least one scoop has shown a partial model.
    /// </summary>
    public bool GetInTheContents_Renew() {
        int cnt = 0;
        for (int i = 0; i < objComplete_Free.Length; ++i) {
            if (objComplete_Free[i].activeSelf) {
                cnt++;
            }
        }

        if (cnt != 0)
            return true;

        return false;
    }

    public override void Reposit() {
        if (VRConfig.gamemode == 0) {
            base.Reposit();
        }
        else {
            base.Reposit();
        }
    }

    /// <summary>
    /// Reports failure, waits two seconds, removes this bowl and then restarts the theme.
    /// </summary>
    IEnumerator PlayRestart() {
        GameMgr.GetInstance().Fail();
        yield return new WaitForSeconds(2f);
        if (gameObject != null) {
            Destroy(gameObject);
            isReposit = false;
        }
        GameMgr.GetInstance().RestartThema();
    }
}
