/*
 * Same 0.2-second collision sound limiter, using PlayEffect3. It also logs this object's name on
 * every collision and both names on each sound played.
 */
using UnityEngine;
using static SoundMgr;

public class play_effect3 : MonoBehaviour
{
    private SoundMgr soundmgr;

    private bool iscollision;

    public SoundEffect select_effect;

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("effect" + gameObject.name);
        if (!iscollision)
        {
            Debug.Log("gameObject name : " + gameObject.name + ", object name : " 
                + collision.gameObject.name);
            GameMgr.GetInstance().PlayEffect3(select_effect);
            iscollision = true;
            Invoke("Set_iscollision", 0.2f);
        }
    }

    private void Set_iscollision()
    {
        iscollision = false;
    }

}
