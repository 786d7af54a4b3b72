/*
 * Decides, for each grabbable that enters the trigger, whether it goes back to its start through a
 * "Reposit" message or is destroyed. The choice rests on the object's tag, its name and
 * VRConfig.gamemode: modes 0 and 2 mostly reposit, and other modes mostly destroy. Players and
 * MixerColl are ignored, and any tag not handled below is destroyed.
 */
using UnityEngine;
using Oculus.Interaction;

public class RespawnZone : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Grabbable grabbable = other.transform.GetComponentInParent<Grabbable>();
        if (grabbable != null)
        {
            string strTag = grabbable.gameObject.tag;
            if (strTag.Equals("ToolProp"))
            {
                // ToolProp objects go back in every mode. With DontRequireReceiver, an object that
                // has no Reposit method raises no error and simply stays.
                grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
            }
            else if (strTag.Equals("fruit"))
            {
                // Shelf fruit is matched with Contains, so a name with extra text still matches,
                // and it is reposited in every mode.
                if (grabbable.gameObject.name.Contains("pineapple_on_shelf") ||
                    grabbable.gameObject.name.Contains("tomato_on_shelf"))
                {
                    grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                }
                else if (VRConfig.gamemode == 0 || VRConfig.gamemode == 2)
                {
                    grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    Destroy(grabbable.gameObject);
                }
            }
            else if (strTag.Equals("FoodProp") && grabbable.gameObject.name.Equals("Bowl"))
            {
                // Bowl is tested before the general FoodProp branch; with the order swapped it
                // would fall into that branch and be destroyed in modes 0 and 2 as well.
                if (VRConfig.gamemode == 0 || VRConfig.gamemode == 2)
                {
                    grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    Destroy(grabbable.gameObject);
                }
            }
            else if (strTag.Equals("FoodProp"))
            {
                // Only glass_cup and Dish can return, and only in modes 0 and 2. Equals needs the
                // exact name, so a copy whose name carries a suffix, such as the one Instantiate
                // adds, is destroyed.
                if ((grabbable.gameObject.name.Equals("glass_cup") || grabbable.gameObject.name.Equals("Dish"))
                    && (VRConfig.gamemode == 0 || VRConfig.gamemode == 2))
                {
                    grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    Destroy(grabbable.gameObject);
                }
            }
            else if (strTag.Equals("Prop"))
            {
                // Storage produce and the listed ingredients follow the same mode rule, and any
                // other Prop is destroyed in every mode.
                if (grabbable.gameObject.name.Contains("tomato_on_stroage") ||
                   grabbable.gameObject.name.Contains("pineapple_on_stroage"))
                {
                    if (VRConfig.gamemode == 0 || VRConfig.gamemode == 2)
                    {
                        grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        Destroy(grabbable.gameObject);
                    }
                }
                else if (grabbable.gameObject.name.Equals("Steak")
                    || grabbable.gameObject.name.Equals("noodle")
                    || grabbable.gameObject.name.Equals("bread")
                    || grabbable.gameObject.name.Equals("Ham")
                    || grabbable.gameObject.name.Equals("Cabbage_leaves"))
                {
                    if (VRConfig.gamemode == 0 || VRConfig.gamemode == 2)
                    {
                        grabbable.gameObject.SendMessage("Reposit", SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        Destroy(grabbable.gameObject);
                    }
                }
                else
                {
                    Destroy(grabbable.gameObject);
                }
            }
            else if (strTag.Equals("Players") || strTag.Equals("MixerColl"))
            {
                return;
            }
            else
            {
                Destroy(grabbable.gameObject);
            }
        }
    }
}
