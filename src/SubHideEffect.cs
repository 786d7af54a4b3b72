/*
 * Forwards a FinishEvent call to objParent through SendMessage.
 */
using UnityEngine;

public class SubHideEffect : MonoBehaviour
{
    [SerializeField]
    GameObject objParent;

    public void FinishEvent()
    {
        objParent.SendMessage("FinishEvent");
    }
}
