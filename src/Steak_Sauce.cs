/*
 * Pours sauce while the bottle is tipped over. Each frame the z rotation is checked, and the
 * emitter and looping sound switch only when the pouring state changes.
 */
using UnityEngine;

public class Steak_Sauce : ThrowObject
{
    private GameObject emitter;

    private bool sauce_on;

    public override void Start()
    {
        base.Start();
        emitter = gameObject.transform.Find("steak_sauce_emitter").gameObject;
    }

    private void Update()
    {
        if (emitter == null)
        {
            return;
        }

        // Example: a z of 180 pours, while 150 or 210 stops; eulerAngles.z is reported from 0 to
        // 360.
        if (Mathf.Abs(base.transform.eulerAngles.z) > 160f
            && Mathf.Abs(base.transform.eulerAngles.z) < 200f)
        {
            if (!sauce_on)
            {
                emitter.SetActive(true);
                sauce_on = true;
                GameMgr.GetInstance().RepeatEffectOn(SoundEffect.Sauce);
            }
        }
        else if (sauce_on)
        {
            emitter.SetActive(false);
            sauce_on = false;
            GameMgr.GetInstance().RepeatEffectOff();
        }
    }
}
