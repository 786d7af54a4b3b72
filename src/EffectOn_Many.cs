/*
 * Turns hint effects on or off for a serialized group of throwable objects. make_sandwich finds
 * the instance on "Cook_Sandwich" to switch them off.
 */
using UnityEngine;

public class EffectOn_Many : MonoBehaviour
{
    [SerializeField]
    private ThrowObject[] objects;

    public void All_EffectOn()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].OnHint();
            // A non-server client in collaborate play also calls ReleaseSilsup on each object.
            if (!VRConfig.isServer && VRConfig.playmode == (int)PlayMode.COLLABORATE)
            {
                objects[i].ReleaseSilsup();
            }
        }
    }

    public void All_EffectOff()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].FinishEvent();
        }
    }
}
