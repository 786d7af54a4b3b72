/*
 * Each frame casts a forward ray against layer 9 only. While it hits an object whose name contains
 * floor_base, the particles show and the spread sound starts once. When the ray hits nothing, both
 * stop.
 */
using UnityEngine;

public class PowderEvent : ThrowObject {
    RaycastHit hit;

    bool is_spread;
    [SerializeField]
    GameObject objParticle;

    void Update () {
        Vector3 fwd = transform.TransformDirection(Vector3.forward) * 10;
        // A hit on another layer-9 object changes nothing and keeps the previous state.
        int inputMask = 1 << 9;
        if (Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, inputMask)) {
            if (hit.transform.name.Contains("floor_base")) {
                objParticle.SetActive(true);
                if (!is_spread) {
                    GameMgr.GetInstance().RepeatEffectOn3(SoundEffect.Spread);
                    is_spread = true;
                }

            }
        }
        else {
            objParticle.SetActive(false);
            if(is_spread) {
                GameMgr.GetInstance().RepeatEffectOff3();
                is_spread = false;
            }
        }
    }
}
