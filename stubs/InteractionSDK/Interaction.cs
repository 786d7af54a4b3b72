// Stand-in for the headset and Meta's Interaction SDK (Oculus.Interaction.*, OVRInput), a device
// that is not rebuilt here. Hands are plain objects; a HandGrabInteractor selecting a Grabbable
// raises the pointer events (hover, select, unselect, unhover) that PointableUnityEventWrapper
// turns into its When* UnityEvents, and the held object follows the hand until released.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Oculus.Interaction.Input
{
    public enum Handedness { Left = 0, Right = 1 }
    public interface IHand { Handedness Handedness { get; } }
    public class Hand : MonoBehaviour, IHand
    {
        [SerializeField] Handedness _handedness;
        public Handedness Handedness { get => _handedness; set => _handedness = value; }
    }
}

namespace Oculus.Interaction
{
    using Oculus.Interaction.Input;

    public interface IActiveState { bool Active { get; } }
    public interface IGameObjectFilter { bool Filter(GameObject gameObject); }

    public enum PointerEventType { Hover = 0, Unhover = 1, Select = 2, Unselect = 3, Move = 4, Cancel = 5 }

    public struct PointerEvent
    {
        public int Identifier { get; }
        public PointerEventType Type { get; }
        public Pose Pose { get; }
        public object Data { get; }
        public PointerEvent(int identifier, PointerEventType type, Pose pose, object data = null)
        { Identifier = identifier; Type = type; Pose = pose; Data = data; }
    }

    public struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;
        public Pose(Vector3 p, Quaternion r) { position = p; rotation = r; }
    }

    public interface IPointable { event Action<PointerEvent> WhenPointerEventRaised; }

    public enum InteractorState { Normal = 0, Hover = 1, Select = 2, Disabled = 3 }

    /// <summary>A grabbable object: pointer events go to its listeners; while selected it follows the selecting hand.</summary>
    public class Grabbable : MonoBehaviour, IPointable
    {
        public event Action<PointerEvent> WhenPointerEventRaised = delegate { };
        [NonSerialized] Transform holder;
        [NonSerialized] Vector3 offsetPos;
        [NonSerialized] Quaternion offsetRot;
        public Transform Holder => holder;

        public void ProcessPointerEvent(PointerEvent evt)
        {
            if (evt.Type == PointerEventType.Select && evt.Data is Component c)
            {
                holder = c.transform;
                offsetPos = Quaternion.Inverse(holder.rotation) * (transform.position - holder.position);
                offsetRot = Quaternion.Inverse(holder.rotation) * transform.rotation;
            }
            else if (evt.Type == PointerEventType.Unselect || evt.Type == PointerEventType.Cancel) holder = null;
            WhenPointerEventRaised(evt);
        }

        /// <summary>Keeps a held object in its hand (called by the frame loop through Update).</summary>
        void Update() => Follow();
        public void Follow()
        {
            if (holder == null) return;
            transform.position = holder.position + holder.rotation * offsetPos;
            transform.rotation = holder.rotation * offsetRot;
        }
    }

    /// <summary>Turns the pointer events of a pointable into UnityEvents.</summary>
    public class PointableUnityEventWrapper : MonoBehaviour
    {
        [SerializeField] MonoBehaviour _pointable;
        [SerializeField] UnityEvent<PointerEvent> _whenRelease = new UnityEvent<PointerEvent>();
        [SerializeField] UnityEvent<PointerEvent> _whenHover = new UnityEvent<PointerEvent>();
        [SerializeField] UnityEvent<PointerEvent> _whenUnhover = new UnityEvent<PointerEvent>();
        [SerializeField] UnityEvent<PointerEvent> _whenSelect = new UnityEvent<PointerEvent>();
        [SerializeField] UnityEvent<PointerEvent> _whenUnselect = new UnityEvent<PointerEvent>();
        [SerializeField] UnityEvent<PointerEvent> _whenMove = new UnityEvent<PointerEvent>();
        [NonSerialized] IPointable subscribed;
        [NonSerialized] bool started;

        public UnityEvent<PointerEvent> WhenRelease => _whenRelease;
        public UnityEvent<PointerEvent> WhenHover => _whenHover;
        public UnityEvent<PointerEvent> WhenUnhover => _whenUnhover;
        public UnityEvent<PointerEvent> WhenSelect => _whenSelect;
        public UnityEvent<PointerEvent> WhenUnselect => _whenUnselect;
        public UnityEvent<PointerEvent> WhenMove => _whenMove;

        IPointable Pointable => _pointable as IPointable ?? GetComponentInParent<IPointable>();

        protected virtual void Start() { started = true; Subscribe(); }
        protected virtual void OnEnable() { if (started) Subscribe(); }
        protected virtual void OnDisable()
        {
            if (subscribed != null) subscribed.WhenPointerEventRaised -= Handle;
            subscribed = null;
        }
        void Subscribe()
        {
            if (subscribed != null || Pointable == null) return;
            subscribed = Pointable;
            subscribed.WhenPointerEventRaised += Handle;
        }

        void Handle(PointerEvent evt)
        {
            switch (evt.Type)
            {
                case PointerEventType.Hover: _whenHover.Invoke(evt); break;
                case PointerEventType.Unhover: _whenUnhover.Invoke(evt); break;
                case PointerEventType.Select: _whenSelect.Invoke(evt); break;
                case PointerEventType.Unselect: _whenUnselect.Invoke(evt); _whenRelease.Invoke(evt); break;
                case PointerEventType.Move: _whenMove.Invoke(evt); break;
            }
        }
    }

    /// <summary>Keeps a Rigidbody kinematic while it exists.</summary>
    public class RigidbodyKinematicLocker : MonoBehaviour { }

    public class RayInteractable : MonoBehaviour { }
    public class RayInteractor : MonoBehaviour
    {
        public InteractorState State { get; set; }
        public RayInteractable Interactable { get; set; }
    }
}

namespace Oculus.Interaction.HandGrab
{
    using Oculus.Interaction.Input;

    /// <summary>
    /// This class has an empty body here. In the SDK it holds the grab setup.
    /// </summary>
    public class HandGrabInteractable : MonoBehaviour { }

    /// <summary>A hand that grabs: its Hand says which side.</summary>
    public class HandGrabInteractor : MonoBehaviour
    {
        [SerializeField] Hand _hand;
        public IHand Hand { get => _hand != null ? _hand : GetComponentInParent<Hand>(); }
    }
}

namespace Oculus.Interaction.HandPosing.Visuals
{
    public class HandGhost : UnityEngine.MonoBehaviour { }
}

namespace Oculus.Interaction.Grab.GrabSurfaces
{
    public class BoxGrabSurface : UnityEngine.MonoBehaviour { }
}

/// <summary>The controllers: vibration requests are kept so the host can show them.</summary>
public static class OVRInput
{
    public enum Controller { None = 0, LTouch = 1, RTouch = 2, Touch = 3 }
    public static (float frequency, float amplitude, Controller controller) lastVibration { get; private set; }
    /// <summary>
    /// This stub only records the request, so the controllers never vibrate. The real OVRInput
    /// drives the controller haptics.
    /// </summary>
    public static void SetControllerVibration(float frequency, float amplitude, Controller controller = Controller.Touch) =>
        lastVibration = (frequency, amplitude, controller);
}
