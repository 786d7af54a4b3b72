// Stand-in for Unity's Instantiate: copies a game object hierarchy with its components and their
// serialized fields (public or [SerializeField]; for the engine's own components every field not
// marked [NonSerialized]), pointing references inside the copy at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldSpace)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            EngineLoop.buildingAssets++;          // the copy stays inert until it is complete
            try { copy = CopyTree(srcGo, map); }
            finally { EngineLoop.buildingAssets--; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);

            copy.name = srcGo.name + "(Clone)";
            foreach (GameObject g in copy.transform.Walk()) g.isAsset = false;
            copy.transform.SetParentRaw(parent);
            if (pos.HasValue) { copy.transform.position = pos.Value; copy.transform.rotation = rot.Value; }
            else if (parent != null && worldSpace) { copy.transform.position = srcGo.transform.position; copy.transform.rotation = srcGo.transform.rotation; }
            EngineLoop.Refresh(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            go.transform.CopyPose(src.transform);
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                var nc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                // run field initializers and the constructor, as Unity does for a new component
                c.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(nc, null);
                nc.go = go;
                go.components.Add(nc);
                nc.OnAttached();
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParentRaw(go.transform);
                cc.transform.CopyPose(child);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            // a material's properties live in a table the field copy does not reach
            if (original is Material m) return new Material(m) { name = m.name + "(Clone)" };
            var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            original.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(copy, null);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !IsEngineType(t)) continue;
                    if (IsEngineType(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
                }
        }

        /// <summary>The field types Unity's serializer keeps; other fields keep their initial values.</summary>
        static bool Serializable(Type t)
        {
            // Nested collections such as int[][] or List<List<int>> pass this check and get
            // copied, while Unity's serializer skips them.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || typeof(Events.UnityEventBase).IsAssignableFrom(t) || IsEngineType(t) && t.IsValueType
                || t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true && !t.IsGenericType;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0, IsEngineType(f.DeclaringType)));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool engineField)
        {
            // A null stays null, also in a [Serializable] class field, where Unity's serializer
            // gives the copy a new default instance instead.
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
            if (v is Delegate) return engineField ? v : null;
            if (v is Events.UnityEventBase ev) return ev.CopyFor(x => x is Object ox && map.TryGetValue(ox, out object mx) ? mx : x);
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1, engineField), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1, engineField));
                return nl;
            }
            if (t.IsValueType) return v;
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true)
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                // Every field not marked [NonSerialized] is copied here, private ones included,
                // while Unity copies only public or [SerializeField] fields of such a class, so
                // there auto-property backing fields keep their initial values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1, engineField));
                return n;
            }
            return engineField ? v : null;
        }
    }
}
