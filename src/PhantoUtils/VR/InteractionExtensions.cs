/*
 * Ray-interaction helpers that read a RayInteractor's state to tell which interactable it is
 * pointing at.
 */
using Oculus.Interaction;
using UnityEngine;

namespace PhantoUtils.VR
{
    public static class InteractionExtensions
    {
        public static RayInteractable GetHoveredInteractable(this RayInteractor interactor)
        {
            // Only the Hover state counts here; while selecting, the result is null.
            var isHovering = interactor.State == InteractorState.Hover;
            var target = !isHovering ? null : interactor.Interactable;
            return target;
        }

        public static bool IsInteractorHovering(this RayInteractable interactable, RayInteractor interactor)
        {
            var state = interactor.State;
            // Here Select also counts, so the result is true while this interactable is hovered or
            // selected by the interactor.
            if (state != InteractorState.Hover && state != InteractorState.Select)
            {
                return false;
            }

            return interactor.Interactable == interactable;
        }
    }
}
