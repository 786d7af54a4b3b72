/*
 * Plays a knob-turn clip while enabled, picking the reverse clip when the parent GasEvent's
 * IsFirst is true. On disable it stops the clip and sets the parent to 100 degrees or 0 to match.
 * The parent must carry a GasEvent.
 */
using UnityEngine;
using Oculus.Interaction.HandPosing.Visuals;
using UnityEngine.Animations;

public class HoverGasEvent : MonoBehaviour {
    [SerializeField]
    Animation ani;

    void OnEnable() {
        ani.enabled = true;

        if (transform.parent.GetComponent<GasEvent>().IsFirst()) {
            ani.Play("gasrange_reverse");
        }
        else {
            ani.Play("gasrange");
        }
    }

    Vector3 vecOpen = new Vector3(0, 100, 0);
    void OnDisable() {
        GameObject obj = transform.parent.gameObject;
        if (obj.GetComponent<GasEvent>().IsFirst()) {
            obj.transform.localRotation = Quaternion.Euler(vecOpen);
        }
        else {
            obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        ani.Stop();
        ani.enabled = false;
    }
}
