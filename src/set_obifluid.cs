/*
 * Publishes tranParentGuest to GameMgr.transParentGuest when this object starts.
 */
using UnityEngine;

public class set_obifluid : MonoBehaviour
{
	public Transform tranParentGuest;

    private void Start()
    {
        GameMgr.GetInstance().transParentGuest = tranParentGuest;
    }
}
