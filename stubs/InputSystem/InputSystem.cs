// Stand-in for Unity's Input System (UnityEngine.InputSystem): an asset of named action maps and
// actions; the host presses an action with Trigger(), which raises performed while it is enabled.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
            /// <summary>
            /// performed is true in every callback here, including started and canceled. In Unity
            /// it is true only in the performed phase.
            /// </summary>
            public bool performed => true;
            public T ReadValue<T>() where T : struct => default;
        }

        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started, performed, canceled;
        public InputAction(string name) { this.name = name; }
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        /// <summary>The controller button is pressed: performed runs if the action is enabled.</summary>
        public bool Trigger()
        {
            if (!enabled) return false;
            var ctx = new CallbackContext { action = this };
            started?.Invoke(ctx);
            performed?.Invoke(ctx);
            canceled?.Invoke(ctx);
            return true;
        }
    }

    public class InputActionMap
    {
        public string name { get; }
        public List<InputAction> actions { get; } = new List<InputAction>();
        public InputActionMap(string name) { this.name = name; }
        public InputAction AddAction(string name) { var a = new InputAction(name); actions.Add(a); return a; }
        public InputAction FindAction(string nameOrId) => actions.FirstOrDefault(a => string.Equals(a.name, nameOrId, StringComparison.OrdinalIgnoreCase));
        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    public class InputActionAsset : ScriptableObject
    {
        public List<InputActionMap> actionMaps { get; } = new List<InputActionMap>();
        public InputActionMap AddActionMap(string name) { var m = new InputActionMap(name); actionMaps.Add(m); return m; }
        public InputActionMap FindActionMap(string nameOrId) => actionMaps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
        /// <summary>"Map/Action".</summary>
        public InputAction FindAction(string path)
        {
            string[] p = path.Split('/');
            return p.Length == 2 ? FindActionMap(p[0])?.FindAction(p[1]) : actionMaps.Select(m => m.FindAction(path)).FirstOrDefault(a => a != null);
        }
    }
}

namespace UnityEngine.InputSystem.XR
{
    public class XRController { }
}
