// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        /// <summary>A RectTransform among the components takes the Transform's place, as on UI objects.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Activating wakes what has not woken yet; deactivating stops the coroutines below.</summary>
        public void SetActive(bool value)
        {
            active = value;
            // Activating sends only Awake; Unity also sends OnEnable, and OnDisable on
            // deactivating, neither of which the engine here ever sends.
            if (value) Engine.AwakeActive();
            else Engine.objects.FindAll(o => o.transform.IsChildOf(transform)).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList().ForEach(b => b.routines.Clear());
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.AwakeActive();
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        /// <summary>This object first, then its active descendants in creation order.</summary>
        public T GetComponentInChildren<T>()
        {
            // Unity searches the hierarchy depth first, so with several matches it may return a
            // different one.
            foreach (var gameObject in Engine.objects.ToArray())
            {
                if (gameObject.activeInHierarchy && gameObject.transform.IsChildOf(transform) && gameObject.GetComponent(typeof(T)) is T found) return found;
            }
            return default;
        }
    }
}
