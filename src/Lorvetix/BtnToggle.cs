using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvetix
{
    /// <summary>
    /// On/off button. A click hands over to InternalToggle before isOn changes, so a subclass can
    /// decide from the current state (BtnToggle_Option passes it to its group).
    /// </summary>
    public class BtnToggle : MonoBehaviour, IPointerClickHandler
    {
        public bool isOn { get; set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            InternalToggle();
        }

        protected virtual void InternalToggle()
        {
            isOn = !isOn;
        }
    }
}
