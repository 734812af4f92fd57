// Not an engine class: the part of the stand-in's Instantiate that copies components the way the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The program's scripts get a fresh instance with their serialized fields copied (public or [SerializeField], not
    // [NonSerialized]/readonly; values, strings, engine objects and structs, arrays and List<T> of those, [Serializable]
    // classes); the other stand-ins' components are copied whole, with their own arrays and lists.
    internal static class ObjectCopier
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Component CopyComponent(Component src, GameObject go)
        {
            Component dst;
            if (src.GetType().Assembly == typeof(Object).Assembly)
            {
                dst = (Component)src.ShallowCopy();
                for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                    {
                        object v = f.GetValue(dst);
                        if (v is Array) f.SetValue(dst, ((Array)v).Clone());
                        else if (v != null && IsList(f.FieldType)) f.SetValue(dst, Activator.CreateInstance(f.FieldType, v));
                    }
            }
            else
            {
                dst = (Component)Activator.CreateInstance(src.GetType(), true);
                CopySerialized(src, dst, src.GetType(), 0);
                Behaviour b = src as Behaviour;
                if (b != null) ((Behaviour)dst).m_Enabled = b.m_Enabled;
            }
            dst.ResetForCopy(go);
            return dst;
        }

        // A new script (AddComponent) as the engine's serializer leaves it: a serialized field of a [Serializable] class that
        // its constructor left null holds a new instance (whose own such fields are filled too).
        internal static void FillSerialized(object o, Type type, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly) break;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object value = f.GetValue(o), made;
                    if (value != null && !(f.FieldType.IsClass && IsNestedData(value.GetType()))) continue;
                    if (value == null && IsNestedData(f.FieldType) && TryCopy(f.FieldType, null, depth, out made))
                        f.SetValue(o, value = made);
                    if (value != null && depth < 10 && IsNestedData(value.GetType())) FillSerialized(value, value.GetType(), depth + 1);
                }
            }
        }

        static void CopySerialized(object src, object dst, Type type, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly) break;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object copy;
                    if (TryCopy(f.FieldType, f.GetValue(src), depth, out copy)) f.SetValue(dst, copy);
                }
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && t.Assembly != typeof(object).Assembly;
        }

        static bool TryCopy(Type t, object value, int depth, out object copy)
        {
            copy = value;
            if (t.IsArray || IsList(t))
            {
                Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                if ((t.IsArray && t.GetArrayRank() != 1) || elem.IsArray || IsList(elem) || !Serializable(elem)) return false;
                List<object> items = new List<object>();
                if (value != null)
                    foreach (object e in (IEnumerable)value)
                    {
                        object c;
                        TryCopy(elem, e, depth, out c);
                        items.Add(c);
                    }
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    copy = arr;
                }
                else
                {
                    IList list = (IList)Activator.CreateInstance(t);
                    foreach (object e in items) list.Add(e);
                    copy = list;
                }
                return true;
            }
            if (!Serializable(t)) return false;
            // A null string field stays null in the copy in this stub; Unity's serializer gives
            // the copied field an empty string.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // a [Serializable] class: a new instance with its serialized fields (the engine stops nesting at depth 10)
            if (depth >= 10) return false;
            object inst = Activator.CreateInstance(t, true);
            if (value != null) CopySerialized(value, inst, t, depth + 1);
            copy = inst;
            return true;
        }

        // references to objects inside the copied hierarchy point to their copies
        internal static void RemapReferences(Object o, Dictionary<Object, Object> map)
        {
            if (o is GameObject || o is Transform) return;
            RemapIn(o, o.GetType(), map, 0);
        }

        static void RemapIn(object o, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral) continue;
                    object v = f.GetValue(o);
                    if (v == null) continue;
                    if (v is Object)
                    {
                        Object nv;
                        if (map.TryGetValue((Object)v, out nv)) f.SetValue(o, nv);
                    }
                    else if (v is IList && ((f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1) || IsList(f.FieldType)))
                    {
                        IList list = (IList)v;
                        for (int i = 0; i < list.Count; i++)
                        {
                            object e = list[i];
                            Object ne;
                            if (e is Object) { if (map.TryGetValue((Object)e, out ne)) list[i] = ne; }
                            else if (e != null && depth < 10 && IsNestedData(e.GetType())) RemapIn(e, e.GetType(), map, depth + 1);
                        }
                    }
                    else if (depth < 10 && IsNestedData(v.GetType()) && !ReferenceEquals(v, o))
                        RemapIn(v, v.GetType(), map, depth + 1);
                }
            }
        }

        // a [Serializable] class of the program (copied with its owner, so its references are the copy's own)
        static bool IsNestedData(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly;
        }
    }
}
