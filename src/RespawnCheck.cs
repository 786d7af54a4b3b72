/*
 * Keeps one copy of a prop at its spawn point in game mode 1. When the tracked copy leaves the
 * trigger, a new one is scheduled after a delay, and bringing it back cancels that. A destroyed
 * copy is replaced at once in Update. Dish copies are also registered in the dish manager's list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RespawnCheck : MonoBehaviour
{
    [SerializeField] private Respawn_Cook prop_type;

    [SerializeField] private GameObject instanceObj;
    [SerializeField] private GameObject pfbModel;
    [SerializeField] private Transform transPos;
    [SerializeField] private Transform parentPos;

    /// <summary>
    /// Set while a spawn is under way, so Update and InitRespwan cannot both create a copy.
    /// </summary>
    bool isRespawn = false;
    private void Start()
    {
        if (VRConfig.gamemode == 1)
        {
            if(prop_type == Respawn_Cook.Dish)
            {
                GameMgr.GetInstance().dishmanager.lst_Dish.Add(instanceObj);
            }
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        var grabbable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();
        if (grabbable != null)
        {
            if (VRConfig.gamemode == 1)
            {
                if (grabbable.GetComponent<ThrowObject>() != null)
                {
                    // Only the tracked copy coming back cancels a pending respawn.
                    if (instanceObj.GetInstanceID() == grabbable.gameObject.GetInstanceID())
                    {
                        CancelRespwan();
                    }
                }
            }
        }
    }

    private void Update()
    {
        if (VRConfig.gamemode == 1)
        {
            if (instanceObj == null && !isRespawn)
            {
                isRespawn = true;
                GameObject obj = Instantiate(pfbModel, transPos.position, transPos.rotation);
                obj.transform.SetParent(parentPos);
                // Drops the "(Clone)" suffix Unity adds, so the name check in OnTriggerExit still
                // matches pfbModel.name.
                obj.name = pfbModel.name;
                if (prop_type.Equals(Respawn_Cook.Dish))
                {
                    GameMgr.GetInstance().dishmanager.lst_Dish.Add(obj);
                }
                instanceObj = obj;
                isRespawn = false;
            }
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        var grabbable = coll.transform.GetComponentInParent<Oculus.Interaction.Grabbable>();
        if (grabbable != null)
        {
            if (VRConfig.gamemode == 1)
            {
                if (grabbable.name.Equals(pfbModel.name))
                {
                    if (grabbable.GetComponent<ThrowObject>() != null)
                    {
                        // With no tracked copy, any same-named prop leaving schedules a respawn;
                        // otherwise only the tracked one does.
                        if (instanceObj == null || instanceObj.GetInstanceID() == grabbable.gameObject.GetInstanceID())
                        {
                            if (prop_type.Equals(Respawn_Cook.Dish))
                            {
                                // Invoke calls by name, so renaming InitRespwan breaks this,
                                // CancelRespwan and Respwan.
                                Invoke("InitRespwan", 1f);
                            }
                            else
                            {
                                Invoke("InitRespwan", 2f);
                            }
                        }

                    }
                }
            }
        }
    }

    public void Respwan()
    {
        Invoke("InitRespwan", 2f);
    }

    public void CancelRespwan()
    {
        CancelInvoke("InitRespwan");
    }

    public void InitRespwan()
    {
        if (isRespawn)
        {
            return;
        }
        // Stays true until ShowRespawn runs 0.5 s later for a dish, or 1 s later otherwise.
        isRespawn = true;

        GameObject obj = Instantiate(pfbModel, transPos.position, transPos.rotation);
        obj.transform.SetParent(parentPos);
        obj.name = pfbModel.name;
        instanceObj = obj;
        if (prop_type.Equals(Respawn_Cook.Dish))
        {
            GameMgr.GetInstance().dishmanager.lst_Dish.Add(obj);

            Invoke("ShowRespawn", 0.5f);
        }
        else
        {
            Invoke("ShowRespawn", 1f);
        }
    }

    /// <summary>
    /// Ends the spawn and makes the new copy visible.
    /// </summary>
    public void ShowRespawn()
    {
        isRespawn = false;
        instanceObj.SetActive(true);
    }
}
