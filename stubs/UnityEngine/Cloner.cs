// The engine stand-in's Instantiate: a deep copy of a hierarchy whose inner references point at the copies, as Unity copies a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies an object or a whole hierarchy by reflection: CopyHierarchy builds objects and empty
    /// components and maps each original to its copy, then CopyFields fills serialized fields,
    /// turning references to mapped originals into their copies; scripts wake when the deferred
    /// build ends.
    /// </summary>
    internal static class Cloner
    {
        private static readonly HashSet<string> engineState = new HashSet<string> { "instanceId", "destroyed", "destroyQueued", "gameObjectValue", "parentValue", "children", "awoken", "started", "onEnableSent" };

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = (Object)Create(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>(), original.GetType());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go != null ? go : comp.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<GameObject> made = new List<GameObject>();
            GameObject result = null;
            Engine.Deferred(() =>
            {
                result = CopyHierarchy(source, map, made);
                result.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map, pair.Key.GetType());
                Transform t = result.transform;
                if (parent != null)
                    t.SetParent(parent, false);
                if (position.HasValue)
                    t.position = position.Value;
                if (rotation.HasValue)
                    t.rotation = rotation.Value;
                foreach (GameObject g in made)
                    if (g.activeInHierarchy)
                        Engine.DeferWake(g);
            });
            return go != null ? (Object)result : (Object)map[comp];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map, List<GameObject> made)
        {
            bool asset = Engine.BuildingAsset;
            GameObject copy = new GameObject(source.name);
            made.Add(copy);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf)
                copy.SetActive(false);
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component cc = copy.AddComponentInternal(c.GetType());
                map[c] = cc;
                if (cc is MonoBehaviour && !asset)
                    Engine.Behaviours((MonoBehaviour)cc);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map, made);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        private static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        private static bool Serialized(FieldInfo f)
        {
            if (IsEngineType(f.DeclaringType))
                return !engineState.Contains(f.Name);
            if (f.IsInitOnly || f.IsNotSerialized)
                return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                return false;
            return SerializableType(f.FieldType);
        }

        private static bool SerializableType(Type t)
        {
            if (t.IsArray)
                return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType)
                return false;
            return t.IsValueType || t.IsSerializable;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null field stays null, whereas Unity's serializer gives a null field of a plain
            // serializable class a new instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            object mapped;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(type, value);
            // Past depth 10 the original object is shared, not copied; Unity's serializer stops at
            // its depth limit instead.
            if (type.IsValueType || !type.IsSerializable || depth > 10 || typeof(Delegate).IsAssignableFrom(type))
                return value;
            // Unlike Unity, which serializes plain classes inline so two fields holding one
            // instance get two copies, this map keeps both fields pointing at one copy.
            if (map.TryGetValue(value, out mapped))
                return mapped;
            object obj = Create(type);
            map[value] = obj;
            CopyFields(value, obj, map, type);
            return obj;
        }
    }
}
