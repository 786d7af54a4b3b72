/*
 * Records food props placed on the tray in GameMgr's in_tray_object, keyed by instance ID; hands
 * and tool props are ignored.
 */
using Oculus.Interaction;
using UnityEngine;

public class Tray_Free : MonoBehaviour
{
    private GameObject objDelivery;
    private int objId = -1;
    private int nCurrentID = -1;

    private void OnTriggerEnter(Collider coll)
    {
        var grabbable = coll.transform.GetComponentInParent<Grabbable>();
        if (grabbable != null)
        {
            string strTag = grabbable.gameObject.tag;

            if (strTag.Equals("Hand"))
            {
                return;
            }
            else if(strTag.Equals("ToolsProp"))
            {
                return;
                 
            }
            else if (strTag.Equals("FoodProp"))
            {
                GameObject obj = grabbable.gameObject;
                GameMgr gameMgr = GameMgr.GetInstance();
                // Skips a repeat enter by the same object, such as from a second collider; a
                // different object in between lets it count again.
                if (nCurrentID == obj.GetInstanceID())
                {
                    return;
                }
                nCurrentID = obj.GetInstanceID();

                // The key check keeps one object from being added twice.
                if (!gameMgr.in_tray_object.ContainsKey(grabbable.gameObject.GetInstanceID()))
                {
                    gameMgr.in_tray_object.Add(nCurrentID, obj);
                }
            }
        }
    }
}
