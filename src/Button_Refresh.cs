/*
 * Clears the event system's current UI selection whenever this object gets a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Button_Refresh : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        EventSystem.current.SetSelectedGameObject(null);
    }
}
