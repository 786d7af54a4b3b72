/*
 * Trigger logic for a dish that collects grabbed food and turns it into a steak plate or a
 * sandwich. Its state is shared through flags on the parent Dish_Free: isGlue, isSteak, nIdBread,
 * nFoodNum and isTrigger. In Free mode, items are glued to the dish and tracked by instance ID in
 * two dictionaries; the second bread calls GroupRemove, which grades the contents and sets the
 * dish's success, and Update's 20-second timer destroys a glued, undelivered dish. In Complete
 * mode items must come as bread, then tomato, ham or cabbage, then bread; breaking that order, or
 * any other prop, calls Fail_Renew and ImmediatelyReposit. Accepted Complete items are destroyed
 * and passed by name to Sandwich_Free.MakeMaterial.
 */
using Oculus.Interaction;
using System.Collections.Generic;
using UnityEngine;

public class Dish_Free_Coll : MonoBehaviour
{
    /// <summary>
    /// The Dish_Free whose flags this trigger reads and writes; glued items are re-parented under
    /// its transform.
    /// </summary>
    [SerializeField]
    private Dish_Free parent;
    /// <summary>
    /// Taken from this same GameObject in Start and used only in Complete mode to build the
    /// sandwich from prop names.
    /// </summary>
    private Sandwich_Free sand_free;
    [SerializeField]
    private GameObject objParticleEffect;
    /// <summary>
    /// Instance ID of the last prop handled in Free mode, so that repeated trigger entries from
    /// that object are ignored; -1 means none yet. It is never reset, so the same object cannot be
    /// handled twice in a row.
    /// </summary>
    private int nCurrentID = -1;
    /// <summary>
    /// Every prop accepted in Free mode, keyed by instance ID so that re-entry adds no duplicate;
    /// its count drives DynamicScale and its objects are destroyed on timeout.
    /// </summary>
    public Dictionary<int, GameObject> in_dish_object = new Dictionary<int, GameObject>();
    /// <summary>
    /// Props accepted in Free mode once at least one bread is on the dish, including that first
    /// bread; ChkSuccess and GroupRemove grade this set.
    /// </summary>
    public Dictionary<int, GameObject> in_dish_sandwich = new Dictionary<int, GameObject>();
    List<int> in_dish_freemode = new List<int>();
    /// <summary>
    /// Set while GroupRemove runs and cleared at its end, so a nested call during the loop does
    /// nothing.
    /// </summary>
    private bool isRemove = false;
    /// <summary>
    /// Keeps only z from data and zeroes x and y, lifting Tomato to y = 0.025; e.g. "Bread" with
    /// (0.1, 0.2, 0.03) gives (0, 0, 0.03).
    /// </summary>
    public Vector3 GetPosition(string props, Vector3 data)
    {
        Vector3 vec = Vector3.zero;
        vec.z = data.z;
        if (props.Equals("Tomato"))
        {
            vec.y = 0.025f;
        }
        return vec;
    }
    void Start()
    {
        sand_free = GetComponent<Sandwich_Free>();
    }

    public Dish_Free GetParent()
    {
        return parent;
    }
    /// <summary>
    /// Seconds a glued, undelivered dish survives in Free mode.
    /// </summary>
    const int DESTROY_TIME = 20;
    float fDestroyTime = 0f;
    bool isDestroy = false;
    /// <summary>
    /// Free mode only: the timer runs only while the dish is glued and not delivered; at 20 seconds
    /// the tracked items are destroyed once (isDestroy) and the dish itself is destroyed.
    /// </summary>
    void Update()
    {
        if (VRConfig.gamemode == GameMode.Free)
        {
            if (parent.isGlue && (!parent.isDelivery))
            {
                // Stops accumulating at the limit, so fDestroyTime ends at most one frame's delta
                // past 20.
                if (fDestroyTime < DESTROY_TIME)
                {
                    fDestroyTime += Time.deltaTime;
                }
                if (fDestroyTime >= DESTROY_TIME)
                {
                    if (in_dish_object.Count > 0 && (!isDestroy))
                    {
                        isDestroy = true;
                        List<GameObject> delobj = new List<GameObject>();
                        foreach (int key in in_dish_object.Keys)
                        {
                            delobj.Add(in_dish_object[key]);
                        }
                        for (int t = 0; t < delobj.Count; t++)
                        {
                            Destroy(delobj[t]);
                        }
                    }
                    Destroy(parent.gameObject);
                }
            }
        }
    }
    private void OnTriggerEnter(Collider coll)
    {
        // Looks upward from the collider so a hit on any child collider of a grabbable object
        // counts.
        Grabbable grabbable = coll.transform.GetComponentInParent<Grabbable>();
        if (grabbable != null)
        {
            if (VRConfig.gamemode == GameMode.Free)
            {
                if (grabbable.gameObject.name.Contains("Steak"))
                {
                    // A steak is taken only by an empty dish: no steak yet and nothing glued.
                    if ((!parent.isSteak) && (!parent.isGlue))
                    {
                        parent.isSteak = true;
                        Steak_Free steak = grabbable.gameObject.GetComponent<Steak_Free>();
                        if (steak != null)
                        {
                            parent.steak = steak;
                            steak.SetInTheDish(true);
                            steak.SendMessage("RemoveAllComponent_Interval", true, SendMessageOptions.DontRequireReceiver);
                            // The dish's own collider is removed from GameMgr's tray dictionary if
                            // listed there, and disabled in either case, so the dish takes no
                            // further triggers after a steak.
                            Collider dishColl = GetComponent<Collider>();
                            if (dishColl != null)
                            {
                                if (GameMgr.GetInstance().in_tray_object.ContainsKey(dishColl.GetInstanceID()))
                                {
                                    GameMgr.GetInstance().in_tray_object.Remove(dishColl.GetInstanceID());
                                    dishColl.enabled = false;
                                }
                                else
                                {
                                    dishColl.enabled = false;
                                }
                            }
                            steak.gameObject.transform.SetParent(parent.transform);
                            parent.isGlue = true;
                            parent.nFoodNum = (int)UsedFood.Steak;
                        }
                    }
                }
                else
                {
                    GameObject obj = grabbable.gameObject;
                    if (obj.tag.Equals("Prop") || obj.tag.Equals("fruit"))
                    {
                        if (nCurrentID == obj.GetInstanceID())
                        {
                            return;
                        }
                        nCurrentID = obj.GetInstanceID();
                        // Once two breads are on, the sandwich is closed and further props are
                        // ignored.
                        if (parent.nIdBread < 2)
                        {
                            stroage_props prop = grabbable.gameObject.GetComponent<stroage_props>();
                            if (prop != null)
                            {
                                if (prop.prop.ToString() == "Bread")
                                {
                                    grabbable.gameObject.transform.SetParent(parent.transform);
                                    parent.isGlue = true;
                                    parent.nIdBread += 1;
                                    // Only the first bread is snapped to zero rotation and to
                                    // GetPosition; the second keeps the pose it arrived with.
                                    if (parent.nIdBread != 2)
                                    {
                                        grabbable.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                                        grabbable.gameObject.transform.localPosition = GetPosition(prop.prop.ToString(), grabbable.gameObject.transform.localPosition);
                                    }
                                }
                                // A prop added after the halfway point buys time: with integer
                                // division the check is 10 and the refund 5, so 14 seconds becomes
                                // 9.
                                if (fDestroyTime >= (DESTROY_TIME / 2))
                                {
                                    fDestroyTime -= (DESTROY_TIME / 4);
                                }
                                if (!in_dish_object.ContainsKey(grabbable.gameObject.GetInstanceID()))
                                {
                                    in_dish_object.Add(grabbable.gameObject.GetInstanceID(), grabbable.gameObject);
                                }
                                // Props that arrive before any bread are tracked only in
                                // in_dish_object and are not glued or parented.
                                if (parent.nIdBread != 0)
                                {
                                    if (!in_dish_sandwich.ContainsKey(grabbable.gameObject.GetInstanceID()))
                                    {
                                        in_dish_sandwich.Add(grabbable.gameObject.GetInstanceID(), grabbable.gameObject);
                                    }
                                }
                                if (parent.nIdBread == 1)
                                {
                                    if (prop.prop.ToString().Equals("Bread"))
                                    {
                                        grabbable.gameObject.SendMessage("SetHoldCollider_Interval", true, SendMessageOptions.DontRequireReceiver);
                                        parent.SetDishEffect(false);
                                    }
                                }
                                // The second bread resets the timeout, shows the completion
                                // particle after 0.5 s and grades the sandwich with GroupRemove.
                                if (parent.nIdBread == 2)
                                {
                                    fDestroyTime = 0;
                                    Invoke("ShowCompleteParticle", 0.5f);
                                    GroupRemove();
                                    parent.SetDishEffect(false);
                                }
                                // Runs for every accepted prop, including duplicates and ones that
                                // arrive before any bread.
                                DynamicScale();
                            }
                        }
                    }
                }
            }
            else if (VRConfig.gamemode == GameMode.Complete)
            {
                if (grabbable.gameObject.name.Contains("Steak"))
                {
                    Steak_Free steak = grabbable.gameObject.GetComponent<Steak_Free>();
                    Debug.Log("Complete get in");
                    if (steak != null)
                    {
                        if (!parent.isSteak && !parent.isGlue)
                        {
                            // In complete mode a steak not in the Boil state is a failure and goes
                            // back to where it started.
                            if (steak.nCurBakeState != Steak_State.Boil)
                            {
                                GameMgr.GetInstance().Fail_Renew();
                                steak.ImmediatelyReposit();
                                return;
                            }
                            else
                            {
                                // The dish's isTrigger is copied to the steak, and Result is
                                // reported at once when the steak is already a success.
                                steak.isTrigger = parent.isTrigger;
                                if (parent.isTrigger == true && steak.GetSuccess())
                                {
                                    GameMgr.GetInstance().Result();
                                }
                            }
                            parent.isSteak = true;
                            parent.isGlue = true;
                            parent.nFoodNum = (int)UsedFood.Steak;
                        }
                        else
                        {
                            // A steak arriving on a dish that already has a steak or glued food is
                            // not graded again, but it can still report Result and is still
                            // attached below.
                            if (parent.isTrigger == true && steak.GetSuccess())
                            {
                                GameMgr.GetInstance().Result();
                            }
                        }
                        parent.steak = steak;
                        steak.SetInTheDish(true);
                        steak.RemoveAllComponent_NoColiider();
                        steak.gameObject.transform.SetParent(parent.transform);
                        // Snaps the steak 0.015 along the dish's local forward axis with no
                        // rotation.
                        steak.gameObject.transform.localPosition = Vector3.forward * 0.015f;
                        steak.gameObject.transform.localRotation = Quaternion.identity;
                    }
                }
                else
                {
                    GameObject obj = grabbable.gameObject;
                    if (obj.tag.Equals("Prop") || obj.tag.Equals("fruit"))
                    {
                        if (parent.nIdBread < 2)
                        {
                            stroage_props storage = grabbable.gameObject.GetComponent<stroage_props>();
                            string propName = storage != null ? storage.prop.ToString() : null;
                            if (storage != null)
                            {
                                switch (propName)
                                {
                                    // The first bread respawns sandwich items through the
                                    // SandwichManager on the object named Cook_Sandwich; the
                                    // second bread is accepted only if ChkSuccess finds all three
                                    // ingredients.
                                    case "Bread":
                                        parent.isGlue = true;
                                        if (parent.nIdBread == 1)
                                        {
                                            if (!ChkSuccess())
                                            {
                                                GameMgr.GetInstance().Fail_Renew();
                                                storage.ImmediatelyReposit();
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            GameObject.Find("Cook_Sandwich").GetComponent<SandwichManager>().Respawn();
                                        }
                                        parent.nIdBread += 1;
                                        break;
                                    case "Tomato":
                                    case "Ham":
                                    case "Cabbage":
                                        // Ingredients are refused until the first bread is down.
                                        if (parent.nIdBread == 0)
                                        {
                                            GameMgr.GetInstance().Fail_Renew();
                                            storage.ImmediatelyReposit();
                                            return;
                                        }
                                        break;
                                    default:
                                        GameMgr.GetInstance().Fail_Renew();
                                        storage.ImmediatelyReposit();
                                        return;
                                }
                                if (parent.nIdBread == 1)
                                {
                                    if (storage.prop.ToString().Equals("Bread"))
                                    {
                                        parent.SetDishEffect(false);
                                        grabbable.gameObject.SendMessage("SetHoldCollider_Interval", true, SendMessageOptions.DontRequireReceiver);
                                    }
                                }
                                // After the second bread, the sandwich is finished: the bread
                                // becomes material, the particle plays and GroupRemove_Free grades
                                // the dish and may report Result.
                                if (parent.nIdBread == 2)
                                {
                                    Destroy(grabbable.gameObject);
                                    sand_free.MakeMaterial(propName);
                                    Invoke("ShowCompleteParticle", 0.5f);
                                    GroupRemove_Free();
                                    parent.SetDishEffect(false);
                                    return;
                                }
                                // Accepted items do not stay as objects; each is destroyed and
                                // rebuilt as material from its prop name.
                                Destroy(grabbable.gameObject);
                                sand_free.MakeMaterial(propName);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called by name through Invoke with a 0.5 s delay; the effect object is switched on but never
    /// off here.
    /// </summary>
    public void ShowCompleteParticle()
    {
        GameMgr.GetInstance().PlayOntShotSound(SoundEffect.Complete);
        objParticleEffect.SetActive(true);
    }
    /// <summary>
    /// Grades the contents, then reports Result only when the dish is a trigger dish and the
    /// grading set it to success.
    /// </summary>
    public void GroupRemove_Free()
    {
        GroupRemove();
        if (parent.isTrigger == true && parent.GetSuccess())
        {
            GameMgr.GetInstance().Result();
        }
    }
    /// <summary>
    /// True when in_dish_sandwich holds at least one Tomato, one Ham and one Cabbage; extra copies
    /// and other props don't matter, and null entries are skipped. E.g. Tomato, Ham, Ham, Cabbage
    /// gives true; Tomato, Ham gives false.
    /// </summary>
    public bool ChkSuccess()
    {
        int nTomato = 0;
        int nHam = 0;
        int nCabbage = 0;
        foreach (int key in in_dish_sandwich.Keys)
        {
            GameObject obj = in_dish_sandwich[key];
            if (obj != null)
            {
                stroage_props prop = obj.GetComponent<stroage_props>();
                switch (prop.prop.ToString())
                {
                    case "Tomato":
                        nTomato += 1;
                        break;
                    case "Ham":
                        nHam += 1;
                        break;
                    case "Cabbage":
                        nCabbage += 1;
                        break;
                }
            }
        }
        if (nTomato > 0 && nHam > 0 && nCabbage > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Counts the three ingredients, re-parents every sandwich item to the dish and strips its
    /// components. Any item whose name contains "pineapple" fails the sandwich; otherwise one of
    /// each ingredient sets nFoodNum to TomatoSandwich and success. Both dictionaries are cleared
    /// afterwards, so later props start a new count.
    /// </summary>
    public void GroupRemove()
    {
        if (isRemove == false)
        {
            isRemove = true;
            bool exipineapple = false;
            int nTomato = 0;
            int nHam = 0;
            int nCabbage = 0;
            foreach (int key in in_dish_sandwich.Keys)
            {
                if (in_dish_sandwich[key].name.Contains("pineapple"))
                {
                    exipineapple = true;
                }
                GameObject obj = in_dish_sandwich[key];
                if (obj != null)
                {
                    stroage_props prop = obj.GetComponent<stroage_props>();
                    switch (prop.prop.ToString())
                    {
                        case "Tomato":
                            nTomato += 1;
                            break;
                        case "Ham":
                            nHam += 1;
                            break;
                        case "Cabbage":
                            nCabbage += 1;
                            break;
                    }
                }
                in_dish_sandwich[key].transform.SetParent(parent.transform);
                in_dish_sandwich[key].SendMessage("RemoveAllComponent_Interval", true, SendMessageOptions.DontRequireReceiver);
            }
            if (exipineapple == false)
            {
                if (nTomato > 0 && nHam > 0 && nCabbage > 0)
                {
                    parent.nFoodNum = (int)UsedFood.TomatoSandwich;
                    parent.SetSuccess(true);
                }
                else
                {
                    parent.SetSuccess(false);
                }
            }
            else
            {
                parent.SetSuccess(false);
            }
            isRemove = false;
            in_dish_object.Clear();
            in_dish_sandwich.Clear();
        }
    }
    /// <summary>
    /// Sets the y scale of this object's transform parent to 1 + 2 × the tracked item count and
    /// keeps x and z; e.g. 3 items gives y = 7.
    /// </summary>
    public void DynamicScale()
    {
        Vector3 prevscale = base.gameObject.transform.parent.transform.localScale;
        base.gameObject.transform.parent.transform.localScale = new Vector3(prevscale.x, 1f + (in_dish_object.Count * 2f), prevscale.z);
    }
}
