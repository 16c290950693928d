/*
 * Keeps an object behind a weak reference and rebuilds it with the creation delegate when it was
 * collected or destroyed. Each rebuilt object is passed to WeakReferenceManager.Register. The
 * subclass loads a GameObject from Resources by path.
 */
using System;
using UnityEngine;

public class WeakReference<T> where T : class {
	private readonly Func<T> _creationFunc;

	private WeakReference _ref = new WeakReference(null);

	public WeakReference(Func<T> creationFunc) {
		_creationFunc = creationFunc;
	}

	public T Prefab {
		get {
			T target = _ref.Target as T;
			// Unity's overloaded equality also reports destroyed objects as null, forcing
			// recreation.
			if (target == null || target as UnityEngine.Object == null) {
				T created = _creationFunc();
				if (created == null) {
					UnityEngine.Debug.LogError("WeakReference<" + typeof(T).Name + ">: target == null");
				}

				_ref = new WeakReference(created);
				WeakReferenceManager.Register((object)created);
				return created;
			}

			return target;
		}
	}

	public static implicit operator T(WeakReference<T> r) {
		// A null wrapper converts to null instead of throwing.
		return (r == null) ? null : r.Prefab;
	}
}

public class PrefabWeakReference : WeakReference<GameObject> {
	public PrefabWeakReference(string path) : base(() => { return (GameObject)Resources.Load(path); }) {
	}
}
