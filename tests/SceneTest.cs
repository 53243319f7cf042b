using System;
using OnePF;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The stand-in's statics are shared, so the tests run one at a time and each destroys what it made.
/// </summary>
public abstract class SceneTest : IDisposable {

	protected static GameObject make(string name, Transform parent, params Type[] types) {
		GameObject g = new GameObject(name, types);
		if (parent != null) g.transform.parent = parent;
		return g;
	}

	protected static Collider2D collider(string tag) {
		GameObject g = make(tag, null, typeof(BoxCollider2D));
		g.tag = tag;
		return g.GetComponent<Collider2D>();
	}

	public void Dispose() {
		foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(Object))) Object.DestroyImmediate(o);
		Application.isPlaying = true;
		UnityEditor.EditorApplication.delayCall = null;
		MonoBehaviour.passTime(0);
		OpenIAB.paid = false;
	}
}
