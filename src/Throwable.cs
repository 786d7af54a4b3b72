/*
 * Declares bit-flag attachment options, each a distinct power of two so they combine with bitwise
 * OR; the default mask is 4, 8 and 32, which is 44.
 */
using UnityEngine;

public class Throwable : MonoBehaviour
{
    [System.Flags]
    public enum AttachmentFlags
    {
        SnapOnAttach = 1,
        DetachOthers = 2,
        DetachFromOtherHand = 4,
        ParentToHand = 8,
        VelocityMovement = 16,
        TurnOnKinematic = 32,
        TurnOffGravity = 64,
        AllowSidegrade = 128,
    }

    [Tooltip("The flags used to attach this object to the hand.")]
    public AttachmentFlags attachmentFlags = AttachmentFlags.DetachFromOtherHand | AttachmentFlags.ParentToHand | AttachmentFlags.TurnOnKinematic;
}
