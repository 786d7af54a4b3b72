// Stand-ins for Unity namespaces that the scripts only import (one type each so that the using
// directives resolve).
namespace UnityEngine.Experimental.Rendering { public enum GraphicsFormat { None = 0 } }
namespace UnityEngine.Animations { public class ParentConstraint : UnityEngine.Behaviour { } }
