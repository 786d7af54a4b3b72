/*
 * Plays select_effect through GameMgr.PlayEffect2 on collision, at most once per 0.2 seconds.
 * Contacts inside that window are dropped, not queued.
 */
using UnityEngine;
using static SoundMgr;

public class play_effect2 : MonoBehaviour
{
    private SoundMgr soundmgr;

    private bool iscollision;

    public SoundEffect select_effect;

    private void OnCollisionEnter(Collision collision)
    {
        if (!iscollision)
        {
            GameMgr.GetInstance().PlayEffect2(select_effect);
            iscollision = true;
            // Set_iscollision is invoked by name to reopen the window.
            Invoke("Set_iscollision", 0.2f);
        }
    }

    private void Set_iscollision()
    {
        iscollision = false;
    }

}
