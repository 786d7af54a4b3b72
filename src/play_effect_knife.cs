/*
 * Knife collision sound, limited to one per 0.2 seconds. Contacts with fruit-tagged objects return
 * before the limiter, so they neither sound nor start the window.
 */
using UnityEngine;
using static SoundMgr;

public class play_effect_knife : MonoBehaviour
{
    private SoundMgr soundmgr;

    private bool iscollision;

    public SoundEffect select_effect;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "fruit")
        {
            return;
        }

        if (!iscollision)
        {
            GameMgr.GetInstance().PlayEffect2(select_effect);
            iscollision = true;
            Invoke("Set_iscollision", 0.2f);
        }
    }

    private void Set_iscollision()
    {
        iscollision = false;
    }

}
