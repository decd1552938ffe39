// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour (coroutines), Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public new string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Routine> routines = new List<Routine>();

        /// <summary>The body runs to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var running = new Routine { body = routine };
            if (running.Step()) routines.Add(running);
            return new Coroutine();
        }

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes).Invoke(this, null));

        public void StopAllCoroutines() => routines.Clear();
    }

    internal class Routine
    {
        public IEnumerator body;
        public float resumeAt;
        public int frame;

        /// <summary>Runs to the next yield; false once the body has ended.</summary>
        public bool Step()
        {
            if (!body.MoveNext()) return false;
            frame = Engine.frameCount;
            // Any yielded value but WaitForSeconds waits one frame, even a nested IEnumerator or
            // Coroutine, which Unity would wait on until it ends.
            resumeAt = Time.time + (body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        public bool Due => frame != Engine.frameCount && Time.time >= resumeAt - 1e-4f;
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: moving a parent leaves its children where they are, unlike
        /// Unity, where children follow.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public void Translate(Vector3 translation) => position += translation;

        public bool IsChildOf(Transform ancestor) => this == ancestor || (parent != null && parent.IsChildOf(ancestor));
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => position; set => position = value; }
    }
}
