/*
 * Drives Interaction SDK grabbables from code by feeding them the pointer events a hand would
 * produce. Grab releases whatever the chosen hand already holds, moves that hand onto the
 * grabbable and sends Hover then Select. Release sends Unselect then Unhover. Place moves an
 * object and, when it is held, moves its holder by the same offset and sends Move. Every event
 * carries the hand's instance id and its current pose.
 */
using System;
using System.Linq;
using Oculus.Interaction;
using Oculus.Interaction.HandGrab;
using Oculus.Interaction.Input;
using UnityEngine;

namespace Host
{
    /// <summary>The player's two hands: grabbing raises the pointer events a real hand would.</summary>
    public static class Hands
    {
        /// <summary>The hand objects of the current scene's rig ("LeftHand", "RightHand").</summary>
        public static HandGrabInteractor Of(string side)
        {
            // Any side other than "left", null included, picks the right hand.
            string name = side == "left" ? "LeftHand" : "RightHand";
            GameObject go = GameObject.Find(name) ?? throw new Exception("no hands in this scene");
            return go.GetComponent<HandGrabInteractor>();
        }

        static Grabbable GrabbableOf(GameObject go) =>
            go.GetComponentInParent<Grabbable>() ?? throw new Exception(go.name + " cannot be grabbed");

        static PointerEvent Event(HandGrabInteractor hand, PointerEventType type) =>
            new PointerEvent(hand.GetInstanceID(), type, new Pose(hand.transform.position, hand.transform.rotation), hand);

        public static void Grab(GameObject go, string side)
        {
            Grabbable g = GrabbableOf(go);
            if (!g.enabled) throw new Exception(g.name + " cannot be grabbed now");
            HandGrabInteractor hand = Of(side);
            // Releasing first leaves each hand holding at most one grabbable.
            foreach (Grabbable held in UnityEngine.Object.FindObjectsOfType<Grabbable>().Where(x => x.Holder == hand.transform))
                Release(held.gameObject);
            // The hand moves before the events so that Hover and Select report the grabbable's own
            // position.
            hand.transform.position = g.transform.position;
            g.ProcessPointerEvent(Event(hand, PointerEventType.Hover));
            g.ProcessPointerEvent(Event(hand, PointerEventType.Select));
        }

        public static void Release(GameObject go)
        {
            Grabbable g = GrabbableOf(go);
            // An object that nobody holds is released as if from the right hand.
            HandGrabInteractor hand = g.Holder != null ? g.Holder.GetComponent<HandGrabInteractor>() : Of("right");
            g.ProcessPointerEvent(Event(hand, PointerEventType.Unselect));
            g.ProcessPointerEvent(Event(hand, PointerEventType.Unhover));
        }

        /// <summary>Moves (and turns) an object; one held in a hand stays in it at its new place.</summary>
        public static void Place(GameObject go, Vector3 position, Quaternion? rotation)
        {
            Grabbable g = go.GetComponentInParent<Grabbable>();
            Transform t = g != null ? g.transform : go.transform;
            if (g != null && g.Holder != null) g.Holder.position += position - go.transform.position;
            // The offset is measured from go, not the grabbable root, so go itself lands on the
            // target: moving go from (0,0,0) to (1,0,0) shifts the root by +1 in x.
            t.position += position - go.transform.position;
            if (rotation.HasValue)
            {
                // A held object turns with its hand, or it would follow the hand back next frame.
                if (g != null && g.Holder != null) g.Holder.rotation = rotation.Value * Quaternion.Inverse(go.transform.rotation) * g.Holder.rotation;
                go.transform.rotation = rotation.Value;
            }
            // Move reports the holder's new pose so the grab follows the placed object.
            if (g != null && g.Holder != null)
                g.ProcessPointerEvent(Event(g.Holder.GetComponent<HandGrabInteractor>(), PointerEventType.Move));
        }
    }
}
