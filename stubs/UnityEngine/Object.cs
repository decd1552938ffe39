// Stand-in for UnityEngine.Object: names, Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType
// and Unity's null rule (a destroyed object compares equal to null).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones the object and its components' fields; references to the original's own parts point
        /// to the clone's. The clone is awake at once when active.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            clone.active = source.active;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            var map = new Dictionary<object, object> { [source] = clone, [source.transform] = clone.transform };
            // Only the object's own components are cloned, never its children; Unity's Instantiate
            // clones the whole hierarchy below it.
            foreach (var part in source.components)
            {
                if (part is Transform) continue;
                var copy = (Component)Activator.CreateInstance(part.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[part] = copy;
            }
            foreach (var pair in map)
            {
                if (pair.Key is not Component part || part is Transform) continue;
                for (var type = part.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    if (type == typeof(MonoBehaviour)) continue;
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(part);
                        // Every field is copied, private ones too, and a list or array is shared,
                        // not copied; Unity copies only serialized fields, giving the clone its
                        // own lists.
                        field.SetValue(pair.Value, value != null && map.TryGetValue(value, out var mapped) ? mapped : value);
                    }
                }
            }
            Engine.AwakeActive();
            return clone as T;
        }

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var gameObject in Engine.objects.ToArray())
            {
                if (gameObject.activeInHierarchy && gameObject.GetComponent(typeof(T)) is T found) return found;
            }
            return null;
        }
    }
}
