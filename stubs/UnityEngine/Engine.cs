// Stand-in for the Unity player loop, the host's side of the engine: the scene's objects, Awake and
// Start, then per frame FixedUpdate, triggers, mouse messages, Update and coroutines, and at the frame's
// end destroys and a pending scene load. The start drives it: scene builder, frames, pointer and keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static int frameCount;
        internal static string pendingScene;
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static Vector3 mousePosition;
        internal static KeyCode keyDown;
        static Action<string> sceneBuilder;
        static Collider2D pressed;
        static bool building;

        /// <summary>Exceptions thrown by the scripts: logged and passed over, as Unity's console does.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static string sceneName { get; private set; }
        public static bool quit { get; internal set; }

        /// <summary>A clean engine: no objects, time 0, no input, prefs and services read afresh.</summary>
        public static void Reset(Action<string> buildScene)
        {
            foreach (var gameObject in objects) Kill(gameObject);
            objects.Clear();
            destroyQueue.Clear();
            touching.Clear();
            errors.Clear();
            frameCount = 0;
            pendingScene = sceneName = null;
            mouseHeld = mouseDown = mouseUp = quit = false;
            keyDown = KeyCode.None;
            pressed = null;
            sceneBuilder = buildScene;
            PlayerPrefs.prefs = null;
            Advertisement.Reset();
            Social.Reset();
            UnityPurchasing.Reset();
        }

        /// <summary>Keeps a built object out of the scene, as a prefab is: no messages, no physics.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            objects.Remove(gameObject);
            return gameObject;
        }

        public static IEnumerable<T> FindAll<T>() => objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        public static void Press(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            mouseDown = mouseHeld = true;
        }

        public static void Drag(Vector3 screenPosition) => mousePosition = screenPosition;

        public static void Release()
        {
            mouseUp = true;
            mouseHeld = false;
        }

        public static void Key(KeyCode key) => keyDown = key;

        public static void Frame()
        {
            frameCount++;
            foreach (var behaviour in Live(false))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Once per frame, with no fixed-step catch-up; Unity may run FixedUpdate zero or
            // several times a frame.
            foreach (var behaviour in Live()) Send(behaviour, "FixedUpdate");
            // Only OnTriggerEnter2D, and without needing a Rigidbody2D on either side; Unity also
            // sends OnTriggerStay2D and OnTriggerExit2D and needs a rigidbody for any trigger
            // message.
            Triggers();
            Mouse();
            foreach (var behaviour in Live()) Send(behaviour, "Update");
            // Live skips disabled behaviours, so their coroutines pause; in Unity, disabling a
            // behaviour leaves its coroutines running.
            foreach (var behaviour in Live())
            {
                foreach (var routine in behaviour.routines.ToArray())
                {
                    if (routine.Due && behaviour.routines.Contains(routine)) Guard(() => { if (!routine.Step()) behaviour.routines.Remove(routine); });
                }
            }
            Flush();
            if (pendingScene != null)
            {
                Load(pendingScene);
                Flush();
            }
            mouseDown = mouseUp = false;
            keyDown = KeyCode.None;
        }

        internal static void AwakeActive()
        {
            if (building) return;
            foreach (var gameObject in objects.ToArray())
            {
                if (!gameObject.activeInHierarchy) continue;
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (behaviour.awoken) continue;
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
        }

        /// <summary>The awake behaviours at this moment, each checked again when its turn comes.</summary>
        static IEnumerable<MonoBehaviour> Live(bool started = true) =>
            objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken && b.started == started).ToArray()
                .Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);

        static void Load(string name)
        {
            pendingScene = null;
            foreach (var gameObject in objects.ToArray())
            {
                if (!Root(gameObject).gameObject.kept) Kill(gameObject);
            }
            objects.RemoveAll(o => o.destroyed);
            sceneName = name;
            building = true;
            sceneBuilder(name);
            building = false;
            AwakeActive();
        }

        static Transform Root(GameObject gameObject)
        {
            var root = gameObject.transform;
            while (root.parent != null) root = root.parent;
            return root;
        }

        static void Flush()
        {
            foreach (var obj in destroyQueue.ToArray())
            {
                if (obj is GameObject gameObject)
                {
                    foreach (var child in objects.ToArray()) if (child.transform.IsChildOf(gameObject.transform)) Kill(child);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
        }

        static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (var component in gameObject.components)
            {
                component.destroyed = true;
                (component as MonoBehaviour)?.routines.Clear();
            }
        }

        /// <summary>OnTriggerEnter2D to both sides when a trigger starts to overlap another collider.</summary>
        static void Triggers()
        {
            var colliders = FindAll<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (var other in colliders)
                {
                    if (other == trigger || !trigger.Overlaps(other)) continue;
                    now.Add((trigger, other));
                    if (touching.Contains((trigger, other))) continue;
                    SendAll(trigger.gameObject, "OnTriggerEnter2D", other);
                    SendAll(other.gameObject, "OnTriggerEnter2D", trigger);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>OnMouseDown on the collider under the pointer at the press, OnMouseUp on the same one at the release.</summary>
        static void Mouse()
        {
            if (mouseDown)
            {
                var camera = FindAll<Camera>().First();
                Vector2 point = camera.ScreenToWorldPoint(mousePosition);
                // The first enabled collider under the point in creation order, whatever its
                // depth; Unity picks the one its raycast from the camera hits first.
                pressed = FindAll<Collider2D>().FirstOrDefault(c => c.enabled && c.Contains(point));
                if (pressed != null) SendAll(pressed.gameObject, "OnMouseDown");
            }
            if (mouseUp && pressed != null)
            {
                SendAll(pressed.gameObject, "OnMouseUp");
                pressed = null;
            }
        }

        static void SendAll(GameObject gameObject, string message, params object[] args)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(behaviour, message, args);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a lifecycle or message method, public or private, when the script has one.</summary>
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method != null && !behaviour.destroyed) Guard(() => method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null));
        }

        public static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                errors.Add(e);
            }
        }
    }
}
