/*
 * Turns pointer events on one object into visual and grab feedback: hovering enables its outline,
 * unhovering disables it, and a selection by a hand-grab interactor clears the outline and passes
 * the grabbing hand to the linked throw object, while unselecting releases it. Listeners are
 * attached in OnEnable and detached in OnDisable, so each enable cycle adds them exactly once.
 */
using UnityEngine;
using UnityEngine.Events;
using Oculus.Interaction;
using Oculus.Interaction.HandGrab;
using Oculus.Interaction.Input;
using TMPro;

public class Interactive_Hover : PointableUnityEventWrapper
{
    public Outline outline;
    public GameObject objEffArrow;
    public ThrowObject grabObj;

    protected override void Start()
    {
        // Base Start
        base.Start();
    }

    /// <summary>
    /// Clearing the outline first means the object always starts unhighlighted after being enabled;
    /// each AddListener below is paired with a RemoveListener in OnDisable, so repeated enable and
    /// disable cycles do not stack duplicate handlers.
    /// </summary>
    protected override void OnEnable()
    {
        // Base OnEnable
        base.OnEnable();

        // Highlight Set False
        SetHighlightsFalse();

        // Add event
        if (WhenHover != null)
        {
            WhenHover.AddListener(OnHoverEvent);
        }

        if (WhenUnhover != null)
        {
            WhenUnhover.AddListener(OnUnhoverEvent);
        }

        if (WhenSelect != null)
        {
            WhenSelect.AddListener(OnSelectEvent);
        }

        if (WhenUnselect != null)
        {
            WhenUnselect.AddListener(OnUnselectEvent);
        }
    }

    protected override void OnDisable()
    {
        // Base OnDisable
        base.OnDisable();

        // Remove event
        if (WhenHover != null)
        {
            WhenHover.RemoveListener(OnHoverEvent);
        }

        if (WhenUnhover != null)
        {
            WhenUnhover.RemoveListener(OnUnhoverEvent);
        }

        if (WhenSelect != null)
        {
            WhenSelect.RemoveListener(OnSelectEvent);
        }

        if (WhenUnselect != null)
        {
            WhenUnselect.RemoveListener(OnUnselectEvent);
        }
    }

    private void OnHoverEvent(PointerEvent pointerEvent)
    {
        SetHighlightsTrue();
    }

    private void OnUnhoverEvent(PointerEvent pointerEvent)
    {
        SetHighlightsFalse();
    }

    private void OnSelectEvent(PointerEvent pointerEvent)
    {
        var id = pointerEvent.Identifier;

        // Only hand-grab selections lead to a grab; a selection whose data is any other interactor
        // type does nothing here, though its later unselect still calls Release_Object.
        var interactor = pointerEvent.Data as HandGrabInteractor;
        if (interactor != null)
        {
            var hand = interactor.Hand.Handedness;

            // Check if the grabbing input source is the left or right hand
            if (hand == Handedness.Left)
            {
                // Left hand is grabbing the object
                Debug.Log("Left hand grabbed the object.");
            }
            else if (hand == Handedness.Right)
            {
                // Right hand is grabbing the object
                Debug.Log("Right hand grabbed the object.");
            }
            SetHighlightsFalse();
            // The handedness is passed on even when it is neither Left nor Right, since the
            // logging branches above do not gate the grab.
            Grab_Object(hand);
        }
    }

    private void OnUnselectEvent(PointerEvent pointerEvent)
    {

        SetHighlightsFalse();
        // Release runs for every unselect, without checking which interactor caused it.
        Release_Object();
    }

    public void SetHighlightsTrue()
    {
        if (outline != null)
        {
            outline.enabled = true;
        }
    }

    public void SetHighlightsFalse()
    {
        if (outline != null)
        {
            outline.enabled = false;
        }
    }

    public void SetEffectTrue()
    {
        if(objEffArrow != null)
        {
            objEffArrow.SetActive(true);
        }
    }

    public void SetEffectFalse()
    {
        if(objEffArrow != null)
        {
            objEffArrow.SetActive(false);
        }
    }

    public void Grab_Object(Handedness hand)
    {
        if(grabObj != null)
        {
            grabObj.OnPickHand(hand);
        }
    }

    public void Release_Object()
    {
        if(grabObj != null)
        {
            grabObj.OnDetachHand();
        }
    }
}
