/*
 * Gates interaction by UI state: the in-game state holds only while neither menu UI nor popup
 * shows, the menu state is its exact opposite, and the filter accepts every object.
 */
using UnityEngine;
using Oculus.Interaction;
using TMPro;

public class InGameActiveState : MonoBehaviour, IActiveState
{
    public bool Active => !GameMgr.GetInstance().Active_MenuUI && !Lorvetix.UISystemR.Instance.bActivePopup;
}

public class InMenuActiveState : MonoBehaviour, IActiveState
{
    public bool Active => GameMgr.GetInstance().Active_MenuUI || Lorvetix.UISystemR.Instance.bActivePopup;
}

public class InteractFilter : MonoBehaviour, IGameObjectFilter
{
    public bool Filter(GameObject gameObject)
    {
        return true;
    }
}
