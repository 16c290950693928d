// Stand-in for the Unity engine: Object, GameObject, Component, Transform, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Takes effect at once: the object compares equal to null straight away, a GameObject
        /// leaves the scene with its children and components, and an awoken MonoBehaviour has
        /// OnDestroy invoked through EngineHost; Unity defers destruction to the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.Destroyed)
                return;
            obj.Destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.Children.ToList())
                    Destroy(child.gameObject);
                foreach (var component in gameObject.Components.ToList())
                    Destroy(component);
                if (gameObject.transform.parent is Transform parent)
                    parent.Children.Remove(gameObject.transform);
                EngineHost.Scene.Remove(gameObject);
                return;
            }
            if (obj is MonoBehaviour behaviour)
            {
                behaviour.Coroutines.Clear();
                if (behaviour.Awoken)
                    EngineHost.Invoke(behaviour, "OnDestroy");
            }
            if (obj is Component destroyedComponent)
                destroyedComponent.gameObject.Components.Remove(destroyedComponent);
        }

        /// <summary>
        /// Clones only prefabs read by Resources and rebuilds them from the asset's JSON, so edits
        /// made to the loaded prefab are not carried over; Unity clones any object as it currently
        /// stands.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var prefab = original as GameObject;
            if (prefab == null || prefab.AssetJson == null)
                throw new NotSupportedException("The stand-in instantiates prefabs loaded through Resources only.");
            var clone = Resources.BuildGameObject(prefab.AssetJson, true);
            clone.name = prefab.name + "(Clone)";
            return clone as T;
        }

        /// <summary>
        /// Does nothing; Unity keeps the object through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Finds only components on root objects of EngineHost.Scene, since SetParent takes
        /// children out of that list; Unity also finds components on active children.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().ToArray();
        }

        public static bool operator ==(Object x, Object y)
        {
            var xNull = x is null || x.Destroyed;
            var yNull = y is null || y.Destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && Destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal string AssetJson;
        bool _activeSelf = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (inScene)
                EngineHost.Scene.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene { get { return EngineHost.Scene.Contains(this) || (transform.parent is not null && transform.parent.gameObject.InScene); } }

        public void SetActive(bool value)
        {
            var wasActive = activeInHierarchy;
            _activeSelf = value;
            if (!wasActive && activeInHierarchy)
                foreach (var go in SelfAndChildren())
                    foreach (var component in go.Components.ToList())
                        EngineHost.Wake(component);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component, bool wake = true)
        {
            component.gameObject = this;
            Components.Add(component);
            if (wake)
                EngineHost.Wake(component);
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndChildren().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().ToArray();
        }

        IEnumerable<GameObject> SelfAndChildren()
        {
            yield return this;
            foreach (var child in transform.Children.ToList())
                foreach (var go in child.gameObject.SelfAndChildren())
                    yield return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 position { get; set; }

        public Transform parent { get; private set; }

        /// <summary>
        /// A child leaves the scene's root objects and goes with its parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var inScene = gameObject.InScene;
            if (parent is not null)
                parent.Children.Remove(this);
            EngineHost.Scene.Remove(gameObject);
            parent = newParent;
            if (parent is not null)
                parent.Children.Add(this);
            else if (inScene)
                EngineHost.Scene.Add(gameObject);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal bool Awoken;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (coroutine.MoveNext())
                Coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class ScriptableObject : Object
    {
    }
}
