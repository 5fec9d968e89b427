// Stand-in for the game engine's serialization as Instantiate and scene loading use it: a
// script's public and [SerializeField] fields are copied to its clone, references into the
// cloned hierarchy point at the clones, and serialized collections and classes are never null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly object Skip = new object();

        // The engine's own components (renderers, colliders, cameras...) are copied whole; scripts,
        // the stand-ins' scripts among them, by the serialization rules.
        private static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(t); }

        private static IEnumerable<FieldInfo> Fields(Type type, bool engineOwnsAll)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (engineOwnsAll && IsEngineType(t)) { yield return f; continue; }
                    if (f.IsNotSerialized) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var b = src as Behaviour;
            if (b != null) ((Behaviour)dst).enabledField = b.enabledField;
            foreach (var f in Fields(src.GetType(), true))
            {
                var v = IsEngineType(f.DeclaringType) ? Remap(f.GetValue(src), map) : Clone(f.GetValue(src), f.FieldType, map);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            var o = v as Object;
            Object mapped;
            return o != null && map.TryGetValue(o, out mapped) ? mapped : v;
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract
                && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        private static object Clone(object v, Type type, Dictionary<Object, Object> map)
        {
            if (typeof(Object).IsAssignableFrom(type)) return Remap(v, map);
            // Every value type is copied as is here, so a struct without [Serializable] also
            // reaches the clone. Unity does not serialize such a struct, and the clone's field
            // keeps what its initializer gives.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return v;
            if (v == null) return null;
            if (type.IsArray)
            {
                var a = (Array)v;
                var et = type.GetElementType();
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { var e = Clone(a.GetValue(i), et, map); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (IsList(type))
            {
                var et = type.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) { var c = Clone(e, et, map); nl.Add(c == Skip ? null : c); }
                return nl;
            }
            if (IsSerializableClass(v.GetType()))
            {
                var n = Activator.CreateInstance(v.GetType(), true);
                foreach (var f in Fields(v.GetType(), false))
                {
                    var c = Clone(f.GetValue(v), f.FieldType, map);
                    if (c != Skip) f.SetValue(n, c);
                }
                return n;
            }
            return Skip;
        }

        // A script loaded with a scene or cloned never holds null in a serialized string,
        // array, list or serializable class field.
        internal static void Normalize(object target, int depth = 0)
        {
            // Recursion stops once depth passes 7, so null fields are filled at most eight levels
            // below the script. Unity's serialization goes down to its depth limit of 10.
            if (IsEngineType(target.GetType()) || depth > 7) return;
            foreach (var f in Fields(target.GetType(), false))
            {
                var t = f.FieldType;
                if (f.GetValue(target) != null) continue;
                if (t == typeof(string)) f.SetValue(target, string.Empty);
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var n = Activator.CreateInstance(t);
                    f.SetValue(target, n);
                    Normalize(n, depth + 1);
                }
            }
        }
    }
}
