/*
 * Checks the static helpers of UniGOFunc: hierarchy queries, component lookup and switching, point
 * hit tests, and exporting the names of loaded resources. Each fact builds a small hierarchy with
 * make and asserts both the contents and the order of the results.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class UniGOFuncTests : SceneTest {

	[Fact]
	public void sceneQueriesWalkTheHierarchy() {
		// With no canvas in the scene, the lookup returns null.
		Assert.Null(UniGOFunc.uppderCanvas());
		GameObject root = make("Root", null, typeof(Canvas));
		GameObject panel = make("Panel", root.transform, typeof(Canvas));
		GameObject button = make("Button", panel.transform);
		GameObject label = make("Label", panel.transform);
		GameObject icon = make("Icon", button.transform);
		button.tag = label.tag = "Enemy";
		icon.tag = "Player";
		// The label is inactive, so the tag search is expected to skip it and return only button
		// then icon.
		label.SetActive(false);
		Assert.Equal(new[] { button, icon }, UniGOFunc.getAllGameObjectbyTags(new[] { "Enemy", "Player" }));
		// The children come in level order: root's child panel, then panel's children button and
		// label, then icon. The root itself is excluded and the inactive label is included.
		Assert.Equal(new[] { panel, button, label, icon }, UniGOFunc.getAllChildren(root));
		Assert.Same(panel.transform, UniGOFunc.getParent(icon.transform, typeof(Canvas)));
		// The search counts the starting node: root has a Canvas, so it returns itself.
		Assert.Same(root.transform, UniGOFunc.getParent(root.transform, typeof(Canvas)));
		// getParents starts at the given node and climbs up to and including the first ancestor
		// holding a Canvas.
		Assert.Equal(new[] { icon.transform, button.transform, panel.transform }, UniGOFunc.getParents(icon.transform, typeof(Canvas)));
		Assert.Equal("Root/Panel/Button/Icon", UniGOFunc.getPath(icon.transform));
		Assert.Same(root.GetComponent<Canvas>(), UniGOFunc.uppderCanvas());
		panel.GetComponent<Canvas>().sortingOrder = 2;
		// Raising the panel's sortingOrder to 2 above root's 0 moves the result from root to
		// panel.
		Assert.Same(panel.GetComponent<Canvas>(), UniGOFunc.uppderCanvas());
		// Children named in the list are activated and all others deactivated.
		UniGOFunc.showChilds(panel.transform, new[] { "Label" });
		Assert.False(button.activeSelf);
		Assert.True(label.activeSelf);
		Object.Destroy(icon);
		// IsDestroyed must report true straight after Object.Destroy.
		Assert.True(UniGOFunc.IsDestroyed(icon));
	}

	[Fact]
	public void componentHelpersFindCopyAndSwitchComponents() {
		GameObject a = make("A", null, typeof(BoxCollider2D), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Draggable), typeof(UpdatePrefab));
		GameObject[] both = { a };
		UpdatePrefab slot = a.GetComponent<UpdatePrefab>();
		slot.enabled = false;
		a.GetComponents<Collider2D>()[1].enabled = false;
		// The object has two MonoBehaviours and two colliders. Passing false counts them all,
		// while passing true drops the disabled UpdatePrefab and the disabled second collider.
		Assert.Equal(2, UniGOFunc.getAllScripts(both, false).Length);
		Assert.Equal(new MonoBehaviour[] { a.GetComponent<Draggable>() }, UniGOFunc.getAllScripts(both, true));
		Assert.Equal(2, UniGOFunc.getAllCollider2D(both, false).Length);
		Assert.Single(UniGOFunc.getAllCollider2D(both, true));
		Component[] physics = UniGOFunc.getAllComponents(a.transform, new[] { typeof(Rigidbody2D), typeof(Collider2D) });
		// Types match by base class, so Collider2D catches both boxes: 1 Rigidbody2D plus 2
		// colliders gives 3.
		Assert.Equal(3, physics.Length);

		// Turning physics off stops the Rigidbody2D from simulating and disables every collider,
		// but leaves scripts such as Draggable enabled.
		UniGOFunc.enableRigidBody2D(a.GetComponents<Component>(), false);
		Assert.False(a.GetComponent<Rigidbody2D>().simulated);
		Assert.All(a.GetComponents<Collider2D>(), c => Assert.False(c.enabled));
		Assert.True(a.GetComponent<Draggable>().enabled);

		GameObject b = make("B", null);
		slot.prefab = a.transform;
		// Both CopyComponent overloads must copy the prefab field onto a new component, leaving b
		// with two UpdatePrefabs.
		Assert.Same(a.transform, UniGOFunc.CopyComponent(slot, b).prefab);
		Assert.Same(a.transform, ((UpdatePrefab)UniGOFunc.CopyComponent((Component)slot, b)).prefab);
		Assert.Equal(2, b.GetComponents<UpdatePrefab>().Length);
		UniGOFunc.removeAllComponent(b.transform, typeof(UpdatePrefab));
		Assert.Empty(b.GetComponents<UpdatePrefab>());
	}

	[Fact]
	public void hitTestsFindWhatHoldsAPoint() {
		RectTransform left = make("Left", null, typeof(RectTransform)).GetComponent<RectTransform>();
		RectTransform right = make("Right", null, typeof(RectTransform)).GetComponent<RectTransform>();
		right.position = new Vector3(60, 0, 0);
		Assert.True(UniGOFunc.pointInRectransform(new Vector2(55, 0), right));
		Assert.False(UniGOFunc.isRectOverlapPoint(left, new Vector2(55, 0)));
		Assert.Same(right, UniGOFunc.getRectOverlapPoint(new[] { left, right }, new Vector2(55, 0)));
		Assert.Same(right, UniGOFunc.getRectOverlapPoint(new[] { right, left }, new Vector2(30, 0)));
		Assert.Null(UniGOFunc.getRectOverlapPoint(new[] { left }, new Vector2(55, 0)));

		GameObject box = make("Box", null, typeof(BoxCollider2D), typeof(BoxCollider2D));
		// The second collider is resized to 10×10, so (3,0) falls inside it and (20,0) is expected
		// outside every collider.
		box.GetComponents<BoxCollider2D>()[1].size = new Vector2(10, 10);
		Assert.True(UniGOFunc.isColliderOverlapPoint(box.transform, new Vector2(3, 0)));
		Assert.False(UniGOFunc.isColliderOverlapPoint(box.transform, new Vector2(20, 0)));
	}

	[Fact]
	public void exportResourceNameListsTheLoadedObjectsByKind() {
		string folder = Directory.CreateTempSubdirectory().FullName;
		// The export writes hadkf.txt under a "D:" folder relative to the working directory, so
		// the folder is created inside a temp directory made current.
		Directory.CreateDirectory(Path.Combine(folder, "D:"));
		// The texture is never assigned anywhere, yet it still counts as a loaded object.
		new Texture { name = "Sky" };
		make("Hero", null);
		string before = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try {
			UniGOFunc.exportResourceName();
		} finally {
			// The working directory is restored even if the export throws, because other tests
			// read files such as PlayerPrefs.txt relative to it.
			Directory.SetCurrentDirectory(before);
		}
		string[] lines = File.ReadAllLines(Path.Combine(folder, "D:", "hadkf.txt"));
		// Each section header names the kind and its count. Each entry gives the index, the name
		// twice joined by "_", and the type in parentheses.
		Assert.Contains("--------------------Textures  - 1--------------------", lines);
		Assert.Contains("0. Sky_Sky (UnityEngine.Texture)", lines);
		Assert.Contains("--------------------GameObjects  - 1--------------------", lines);
		Assert.Contains("0. Hero_Hero (UnityEngine.GameObject)", lines);
		Directory.Delete(folder, true);
	}
}
