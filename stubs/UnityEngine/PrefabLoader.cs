// Stand-in for Unity's prefab assets: builds a GameObject tree from a prefab file, the plainest form of a Unity prefab (JSON).
// {"components": ["Studio.BC.DailyWheelView"], "fields": {...}, "children": [{"name": ..., ...}], "active": true, "layer": "Fish"}; a Button's
// "onClick": "Method" or "Method argument" calls the nearest component up the tree that has the method.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>Fields a prefab file sets to null: they stay unset, as the editor leaves them.</summary>
        internal static readonly HashSet<(Component, FieldInfo)> Unset = new HashSet<(Component, FieldInfo)>();

        public static GameObject Load(string json, string name)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                var root = new GameObject(name, true);
                Build(root, doc.RootElement, root);
                UnityStandIn.Prefabs.Fill(root);
                return root;
            }
        }

        static void Build(GameObject go, JsonElement node, GameObject root)
        {
            if (node.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateArray()) go.AddComponent(FindType(c.GetString()));
            if (node.TryGetProperty("active", out var active) && active.ValueKind == JsonValueKind.False) go.SetActive(false);
            if (node.TryGetProperty("layer", out var layer)) go.layer = LayerMask.NameToLayer(layer.GetString());
            if (node.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray()) Child(go, c.GetProperty("name").GetString(), c, root);
            if (node.TryGetProperty("fields", out var fields))
                foreach (var f in fields.EnumerateObject()) SetField(go, f.Name, f.Value, root);
        }

        static GameObject Child(GameObject parent, string name, JsonElement node, GameObject root)
        {
            var child = parent.transform.Find(name)?.gameObject;
            if (child == null)
            {
                child = new GameObject(name, true, parent.transform is RectTransform);
                child.transform.SetParent(parent.transform, false);
            }
            Build(child, node, root);
            return child;
        }

        public static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name, false);
                if (t != null) return t;
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            throw new ArgumentException("Prefab names an unknown component type: " + name);
        }

        /// <summary>Sets a field (or settable property) of the first component of go that has it.</summary>
        static void SetField(GameObject go, string name, JsonElement value, GameObject root)
        {
            foreach (var c in go.components)
            {
                var f = FindField(c.GetType(), name);
                if (f != null && value.ValueKind == JsonValueKind.Null) Unset.Add((c, f));
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType, go, root, name)); return; }
                var p = c.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (p == null || !p.CanWrite) continue;
                if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(p.PropertyType) && value.ValueKind == JsonValueKind.String)
                {
                    // "Method" or "Method argument": a method of the nearest component up the tree that has it
                    var call = value.GetString().Split(' ');
                    var target = go.GetComponentsInParent<MonoBehaviour>(true).FirstOrDefault(m => Messages.Find(m.GetType(), call[0], call.Length - 1) != null);
                    ((UnityEngine.Events.UnityEventBase)p.GetValue(c)).AddPersistentCall(target, call[0], call.Length > 1 ? call[1] : null);
                }
                else p.SetValue(c, Convert(value, p.PropertyType, go, root, name));
                return;
            }
            throw new ArgumentException("Prefab sets an unknown field " + name + " on " + go.name);
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null && SerializedFields.IsSerialized(f)) return f;
            }
            return null;
        }

        static object Convert(JsonElement value, Type type, GameObject owner, GameObject root, string name)
        {
            if (value.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value.ValueKind == JsonValueKind.Object) return Reference(Child(owner, name, value, root), type);
                var path = value.GetString();
                if (path.StartsWith("@")) return Reference(Resources.Load(path.Substring(1), typeof(GameObject)) as GameObject, type) ?? Resources.Load(path.Substring(1), type);
                if (path.StartsWith("./")) return Reference(root.transform.Find(path.Substring(2))?.gameObject, type);
                throw new ArgumentException("A reference is written \"@Prefab/Path\", \"./Child/Path\" or as an object: " + path);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = value.EnumerateArray().Select((v, i) => Convert(v, element, owner, root, name + i)).ToList();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (type.IsEnum) return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt64());
            if (type == typeof(string)) return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            if (type == typeof(bool)) return value.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
            var n = value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().Select(v => v.GetSingle()).ToArray() : null;
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
            var obj = Activator.CreateInstance(type, true);
            foreach (var p in value.EnumerateObject())
            {
                var f = type.GetField(p.Name, Members);
                f.SetValue(obj, Convert(p.Value, f.FieldType, owner, root, p.Name));
            }
            return obj;
        }

        static object Reference(GameObject go, Type type)
        {
            if (go == null) return null;
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            return go.GetComponent(type);
        }
    }
}
namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>Host side of prefabs: fills the serialized fields a prefab or a scene leaves unset, as a prefab would hold them.</summary>
    public static class Prefabs
    {
        /// <summary>Each unset serialized field of a component type gets a child named after the field carrying that component
        /// (a GameObject field an empty child); lists and arrays become empty; strings "". Applied down the tree.</summary>
        public static void Fill(GameObject go) { Fill(go, 0); }

        static void Fill(GameObject go, int depth)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Transform) continue;
                foreach (var f in SerializedFields.Fields(c.GetType()))
                {
                    if (PrefabLoader.Unset.Contains((c, f))) continue;
                    var value = f.GetValue(c);
                    var t = f.FieldType;
                    if (t == typeof(string)) { if (value == null) f.SetValue(c, ""); continue; }
                    if (t.IsArray) { if (value == null) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0)); continue; }
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) { if (value == null) f.SetValue(c, Activator.CreateInstance(t)); continue; }
                    // An unset reference to a concrete component type or to a GameObject gets a
                    // child named after the field, unlike Unity, which leaves an unassigned
                    // serialized reference null.
                    if (!(value is Object o) || o == null)
                    {
                        bool component = typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component);
                        if (!component && t != typeof(GameObject)) continue;
                        // No child is made more than eight levels below the start, so a component
                        // whose field has its own type cannot keep adding children.
                        if (depth > 8) continue;
                        var child = go.transform.Find(f.Name)?.gameObject;
                        if (child == null)
                        {
                            child = new GameObject(f.Name, go.isAsset || go.Root.isAsset, go.transform is RectTransform);
                            child.transform.SetParent(go.transform, false);
                        }
                        if (t == typeof(GameObject)) f.SetValue(c, child);
                        else f.SetValue(c, child.GetComponent(t) ?? child.AddComponent(t));
                    }
                }
            }
            foreach (var child in go.transform.children.ToArray()) Fill(child.gameObject, depth + 1);
        }
    }
}
