/*
 * Storage trigger for cut tomato or pineapple pieces. Start chooses the theme from whichever
 * manager component it finds and loads the matching storage prefab. A cut piece of that theme
 * reports OnStore, is destroyed, and is replaced by a storage fruit at the next spawn point. In
 * Free mode a wrong entry costs a renewal and is sent back. Every fruit-tagged entry plays the put
 * sound.
 */
using System;
using Oculus.Interaction;
using UnityEngine;

public class fruit_store : MonoBehaviour
{
    [SerializeField]
    private ThemaMgr manager;

    [SerializeField]
    private Transform[] spawn_trans;

    private int count;

    private GameObject new_fruit;

    private void Start()
    {
        if (manager.GetComponent<PineappleManager>() != null)
        {
            // The field keeps type ThemaMgr, so later code casts it to the manager found here.
            manager = manager.GetComponent<PineappleManager>();
            new_fruit = Resources.Load<GameObject>("Thema/pineapple_on_stroage");
        }
        else if (manager.GetComponent<TomatoManager>() != null)
        {
            manager = manager.GetComponent<TomatoManager>();
            new_fruit = Resources.Load<GameObject>("Thema/tomato_on_stroage");
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        Grabbable target = coll.transform.GetComponentInParent<Grabbable>();
        if (target != null)
        {
            if (target.tag == "fruit")
            {
                string fruit_name = target.name;
                // The component check guards the cast below; a tomato piece at a pineapple store
                // falls through to the Free-mode branch.
                if (fruit_name.Contains("tomato_cut") && manager.GetComponent<TomatoManager>() != null)
                {
                    ((TomatoManager)manager).OnStore();
                    target.GetComponent<ThrowObject>().FinishEvent();
                    UnityEngine.Object.Destroy(target.gameObject);
                    Spawn_fruit();
                }
                else if (fruit_name.Contains("pineapple_cut") && manager.GetComponent<PineappleManager>() != null)
                {
                    ((PineappleManager)manager).OnStore();
                    target.GetComponent<ThrowObject>().FinishEvent();
                    UnityEngine.Object.Destroy(target.gameObject);
                    Spawn_fruit();
                }
                else if (VRConfig.gamemode == VRConfig.GameMode.Free)
                {
                    Debug.Log("free error??");
                    GameMgr.GetInstance().Fail_Renew();
                    target.GetComponent<ThrowObject>().Reposit();
                }

                GameMgr.GetInstance().PlayEffect2(SoundEffect.PutFruit);
            }
            else if (VRConfig.gamemode == VRConfig.GameMode.Free)
            {
                // Spawned storage fruit come from "..._on_stroage" prefabs, so their names pass
                // here without penalty.
                if (target.name.Contains("on_stroage"))
                {
                    return;
                }

                GameMgr.GetInstance().Fail_Renew();
                target.GetComponent<ThrowObject>().Reposit();
            }
        }
    }

    private void Spawn_fruit()
    {
        // Once every spawn point is used, later fruit spawn at the last one. Example with three
        // points: count runs 0, 1, 2, then stays at 2.
        if (count >= spawn_trans.Length)
        {
            count = spawn_trans.Length - 1;
        }

        UnityEngine.Object.Instantiate(new_fruit, spawn_trans[count].position, spawn_trans[count].rotation)
            .transform.SetParent(GameObject.Find("Cook").GetComponent<Transform>());
        count++;
    }
}
