/*
 * Receives the sandwich dish in its trigger zone. In Study mode the dish is destroyed and replaced
 * by the completed dish loaded in Start, and the trigger removes its own collider. In Free mode a
 * Dish_Free is snapped to dish_trans and locked, and it ends the round if GetSuccess is true.
 * After each handled dish, DelayEnterProcess ignores entries for enterTime seconds.
 */
using System.Collections;
using Oculus.Interaction;
using UnityEngine;

public class dish_trigger : MonoBehaviour
{
    [SerializeField]
    private Transform dish_trans;

    private GameObject new_dish;

    [SerializeField]
    private GameObject pfbDish;

    [SerializeField]
    private GameObject pfbCompleteSandwich;

    /// <summary>
    /// Length in seconds of the entry cooldown; the default is 0.5.
    /// </summary>
    public float enterTime = 0.5f;
    private bool isProcessing = false;  // 타이머 중인지 체크 변수

    private void Start()
    {
        // Loaded once here and instantiated on each Study drop.
        new_dish = Resources.Load<GameObject>("Thema/completed_dish");
    }

    private IEnumerator DelayEnterProcess()
    {
        isProcessing = true;  // 타이머에 진입하면 플래그를 true로 설정
        yield return new WaitForSeconds(enterTime);
        isProcessing = false; // 타이머가 끝나면 플래그를 false로 설정
    }

    private void OnTriggerEnter(Collider coll)
    {
        Grabbable target = coll.transform.GetComponentInParent<Grabbable>();
        if (target == null)
        {
            return;
        }

        if (isProcessing)
            return;

        // The value 0 is compared directly here, and the comment below treats it as Study mode.
        if (VRConfig.gamemode == 0)
        {
            //Study mode
            if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Sandwich
                && target.name.Contains("Dish"))
            {
                GameMgr.GetInstance().PlayEffect2(SoundEffect.Drop);
                // Removing this trigger's collider stops later entries in Study mode.
                Object.Destroy(GetComponent<Collider>());
                target.GetComponent<ThrowObject>().FinishEvent();
                target.enabled = false;
                Object.Destroy(target.gameObject);
                Object.Instantiate(new_dish, dish_trans.position, dish_trans.rotation).transform
                    .SetParent(GameObject.Find("Cook").transform);
                GameMgr.GetInstance().SuccessPlay();
                // StartCoroutine runs to the first yield at once, so isProcessing is already true
                // on return.
                StartCoroutine(DelayEnterProcess());
                return;
            }
        }
        else if (VRConfig.gamemode == VRConfig.GameMode.Free)
        {  //Free mode 
            if (GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Cook_Sandwich
                && target.name.Contains("Dish"))
            {
                Dish_Free dish = target.GetComponent<Dish_Free>();
                if (dish != null)
                {
                    dish.isTrigger = true;
                    // Grabbing and physics are removed before the snap, so the dish stays at
                    // dish_trans.
                    dish.RemoveInteractionAndKinematic();

                    dish.FinishEvent();

                    // 트리거 zne 고정 위치 초기화(좌표랑 회전값)
                    target.gameObject.transform.position = dish_trans.position;
                    target.gameObject.transform.rotation = dish_trans.rotation;

                    target.gameObject.transform.SetParent(GameObject.Find("Cook").transform);

                    // A dish that is not a success stays placed, and nothing further is reported.
                    if (dish.GetSuccess())
                    {
                        GameMgr.GetInstance().Result();
                    }

                    StartCoroutine(DelayEnterProcess());
                }
            }
        }

    }
}
