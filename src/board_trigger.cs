/*
 * Turns a fruit-tagged whole tomato or pineapple dropped onto this trigger into a cutting-board
 * piece plus a fresh shelf copy. On a match the dropped object is destroyed and this trigger's
 * collider is disabled. The two prefabs are then loaded from Resources and parented under the Cook
 * object. Gamemode 0 accepts only during the matching Pre_ theme and otherwise ignores the drop.
 * Gamemode 2 treats a wrong theme as a failure and sends the fruit back, and other gamemodes
 * accept without a theme check. The PutFruit sound plays on each fruit-tagged Grabbable drop,
 * whatever the outcome.
 */
using UnityEngine;

public class board_trigger : MonoBehaviour
{
    [SerializeField]
    Transform board_spawn_trans_t;

    [SerializeField]
    Transform board_spawn_trans_p;

    [SerializeField]
    Transform shelf_spawn_trans_t;

    [SerializeField]
    Transform shelf_spawn_trans_p;


    private void OnTriggerEnter(Collider coll)
    {
        var target = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();
        
        // The tag is read from the Grabbable's object, which may be a parent of the collider that
        // touched the trigger.
        if(target != null && target.tag == "fruit")
        {
            //쇼핑 모드에서도 작동함.
            if(target.name.Contains("pineapple_on_shelf"))
            {
                if(VRConfig.gamemode == 0)
                {
                    if(GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Pre_Pineapple)
                    {
                        // FinishEvent runs before Destroy, and Destroy only takes effect at the
                        // end of the frame, so the component is still usable here.
                        target.gameObject.GetComponent<ThrowObject>().FinishEvent();
                        Destroy(target.gameObject);
                        // With its own collider disabled the board accepts one fruit, and nothing
                        // in this class turns the collider back on.
                        GetComponent<Collider>().enabled = false;
                        GameMgr.GetInstance().SuccessPlay();

                        // Resources.Load returns null when the path has no asset, and Instantiate
                        // would then throw. Pineapple and tomato use separate spawn transforms.
                        GameObject board_pineapple = Instantiate(Resources.Load<GameObject>("Thema/pineapple_on_board"), board_spawn_trans_p.position, board_spawn_trans_p.rotation);
                        GameObject shelf_pineapple = Instantiate(Resources.Load<GameObject>("Thema/Pineapple_on_shelf"), shelf_spawn_trans_p.position, shelf_spawn_trans_p.rotation);

                        // GameObject.Find runs separately for each object; if no active Cook
                        // object exists, reading .transform throws.
                        board_pineapple.transform.SetParent(GameObject.Find("Cook").transform);
                        shelf_pineapple.transform.SetParent(GameObject.Find("Cook").transform);
                    }
                }

                else if (VRConfig.gamemode == 2)
                {
                    if(GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Pre_Pineapple)
                    {
                        target.gameObject.GetComponent<ThrowObject>().FinishEvent();
                        Destroy(target.gameObject);
                        GetComponent<Collider>().enabled = false;

                        GameObject board_pineapple = Instantiate(Resources.Load<GameObject>("Thema/pineapple_on_board"), board_spawn_trans_p.position, board_spawn_trans_p.rotation);
                        GameObject shelf_pineapple = Instantiate(Resources.Load<GameObject>("Thema/Pineapple_on_shelf"), shelf_spawn_trans_p.position, shelf_spawn_trans_p.rotation);

                        board_pineapple.transform.SetParent(GameObject.Find("Cook").transform);
                        shelf_pineapple.transform.SetParent(GameObject.Find("Cook").transform);
                    }
                    else
                    {
                        // A wrong-theme drop in gamemode 2 reports failure through Fail_Renew, and
                        // the fruit is sent back instead of destroyed.
                        GameMgr.GetInstance().Fail_Renew();
                        target.gameObject.GetComponent<ThrowObject>().Reposit();
                    }
                }

                else
                {
                    // Outside gamemodes 0 and 2 there is no theme or step check and no success or
                    // failure report.
                    Destroy(target.gameObject);
                    GetComponent<Collider>().enabled = false;

                    GameObject board_pineapple = Instantiate(Resources.Load<GameObject>("Thema/pineapple_on_board"), board_spawn_trans_p.position, board_spawn_trans_p.rotation);
                    GameObject shelf_pineapple = Instantiate(Resources.Load<GameObject>("Thema/Pineapple_on_shelf"), shelf_spawn_trans_p.position, shelf_spawn_trans_p.rotation);

                    board_pineapple.transform.SetParent(GameObject.Find("Cook").transform);
                    shelf_pineapple.transform.SetParent(GameObject.Find("Cook").transform);
                }
            }

            else if (target.name.Contains("tomato_on_shelf"))
            {
                // The tomato branch follows the same three gamemode cases, keyed to Pre_Tomato and
                // the _t spawn points.
                if(VRConfig.gamemode == 0)
                {
                    if(GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Pre_Tomato)
                    {
                        target.gameObject.GetComponent<ThrowObject>().FinishEvent();
                        Destroy(target.gameObject);
                        GetComponent<Collider>().enabled = false;
                        GameMgr.GetInstance().SuccessPlay();

                        GameObject board_tomato = Instantiate(Resources.Load<GameObject>("Thema/tomato_on_board"), board_spawn_trans_t.position, board_spawn_trans_t.rotation);
                        GameObject shelf_tomato = Instantiate(Resources.Load<GameObject>("Thema/tomato_on_shelf"), shelf_spawn_trans_t.position, shelf_spawn_trans_t.rotation);

                        board_tomato.transform.SetParent(GameObject.Find("Cook").transform);
                        shelf_tomato.transform.SetParent(GameObject.Find("Cook").transform);
                    }
                }
                else if (VRConfig.gamemode == 2)
                {
                    if(GameMgr.GetInstance().nCurThemaNo == (int)ThemaInfo.Pre_Tomato)
                    {
                        target.gameObject.GetComponent<ThrowObject>().FinishEvent();
                        Destroy(target.gameObject);
                        GetComponent<Collider>().enabled = false;

                        GameObject board_tomato = Instantiate(Resources.Load<GameObject>("Thema/tomato_on_board"), board_spawn_trans_t.position, board_spawn_trans_t.rotation);
                        GameObject shelf_tomato = Instantiate(Resources.Load<GameObject>("Thema/tomato_on_shelf"), shelf_spawn_trans_t.position, shelf_spawn_trans_t.rotation);

                        board_tomato.transform.SetParent(GameObject.Find("Cook").transform);
                        shelf_tomato.transform.SetParent(GameObject.Find("Cook").transform);
                    }
                    else
                    {
                        GameMgr.GetInstance().Fail_Renew();
                        target.gameObject.GetComponent<ThrowObject>().Reposit();
                    }
                }

                else
                {
                    target.gameObject.GetComponent<ThrowObject>().FinishEvent();
                    Destroy(target.gameObject);
                    GetComponent<Collider>().enabled = false;

                    GameObject board_tomato = Instantiate(Resources.Load<GameObject>("Thema/tomato_on_board"), board_spawn_trans_t.position, board_spawn_trans_t.rotation);
                    GameObject shelf_tomato = Instantiate(Resources.Load<GameObject>("Thema/tomato_on_shelf"), shelf_spawn_trans_t.position, shelf_spawn_trans_t.rotation);

                    board_tomato.transform.SetParent(GameObject.Find("Cook").transform);
                    shelf_tomato.transform.SetParent(GameObject.Find("Cook").transform);
                }
                

            }

            GameMgr.GetInstance().PlayEffect2(SoundEffect.PutFruit);
        }
    }
}
