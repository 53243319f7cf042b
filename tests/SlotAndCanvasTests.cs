/*
 * Covers the component that fills panel slots with prefab copies, the scaler that makes canvases
 * follow a RectTransform, and the Instantiate overloads of UniGOFunc. panelWithSlot builds a panel
 * holding one slot whose UpdatePrefab points at a 100×40 prefab. follower builds a scaled target
 * and an inactive HUD canvas, then runs Start and one Update. The clearing facts drive delayed
 * destruction with MonoBehaviour.passTime, and setting Application.isPlaying to false switches to
 * the edit-mode path.
 */
using UnityEngine;
using Xunit;

public class SlotAndCanvasTests : SceneTest {

	static ActualizationChildPrefabs panelWithSlot(out Transform slot) {
		GameObject panel = make("Panel", null, typeof(RectTransform), typeof(ActualizationChildPrefabs));
		slot = make("Slot", panel.transform, typeof(RectTransform), typeof(UpdatePrefab)).transform;
		// The slot's pivot is bottom-left, and the copy is expected at (50,20), which is half of
		// the prefab's 100×40.
		slot.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
		GameObject prefab = make("Coin", null, typeof(RectTransform), typeof(UpdatePrefab));
		prefab.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 40);
		// Links the slot to its source prefab, which OnValidate copies into it.
		slot.GetComponent<UpdatePrefab>().prefab = prefab.transform;
		return panel.GetComponent<ActualizationChildPrefabs>();
	}

	[Fact]
	public void validateFillsASlotWithACopyOfItsPrefab() {
		ActualizationChildPrefabs panel = panelWithSlot(out Transform slot);
		// With isActualizable set, OnValidate fills the slot. The clearing facts leave the flag
		// unset, and there OnValidate empties the slot instead.
		panel.isActualizable = true;
		panel.gameObject.SendMessage("OnValidate");
		Transform copy = slot.GetChild(0);
		// The expected name is "[U] ", then the prefab name, "_" and the panel name.
		Assert.Equal("[U] Coin_Panel", copy.name);
		// The copy must lose its UpdatePrefab, so it is not treated as a slot in its own right.
		Assert.Null(copy.GetComponent<UpdatePrefab>());
		// The rect is centred on its pivot: -50 and -20 are half of 100 and 40.
		Assert.Equal(new Rect(-50, -20, 100, 40), copy.GetComponent<RectTransform>().rect);
		Assert.Equal(new Vector3(50, 20, 0), copy.localPosition);
	}

	[Fact]
	public void aFilledSlotIsNotFilledAgain() {
		ActualizationChildPrefabs panel = panelWithSlot(out Transform slot);
		panel.isActualizable = true;
		panel.gameObject.SendMessage("OnValidate");
		panel.gameObject.SendMessage("OnValidate");
		// The second OnValidate finds the slot already filled, so it still has exactly one child.
		Assert.Equal(1, slot.childCount);
	}

	[Fact]
	public void clearingDestroysEveryChildOfASlotOnceTheTimeHasPassed() {
		ActualizationChildPrefabs panel = panelWithSlot(out Transform slot);
		for (int i = 0; i < 3; i++) make("Old", slot);
		panel.gameObject.SendMessage("OnValidate");
		MonoBehaviour.passTime(0.1f);
		// After 0.1 s the old children still exist. After a further 0.15 s (0.25 s in total) they
		// must all be gone, so destruction is delayed rather than immediate.
		Assert.Equal(3, slot.childCount);
		MonoBehaviour.passTime(0.15f);
		Assert.Equal(0, slot.childCount);
	}

	[Fact]
	public void clearingInEditModeDestroysTheChildrenOnTheEditorsNextUpdate() {
		ActualizationChildPrefabs panel = panelWithSlot(out Transform slot);
		make("Old", slot);
		// In edit mode the child survives OnValidate itself and disappears only once time passes.
		// Dispose clears EditorApplication.delayCall so nothing queued leaks into the next test.
		Application.isPlaying = false;
		panel.gameObject.SendMessage("OnValidate");
		Assert.Equal(1, slot.childCount);
		MonoBehaviour.passTime(0.25f);
		Assert.Equal(0, slot.childCount);
	}

	static RectTransform follower(out RectTransform hud) {
		RectTransform target = make("Player", null, typeof(RectTransform), typeof(CanvasWorldSpaceScaler)).GetComponent<RectTransform>();
		target.sizeDelta = new Vector2(30, 20);
		target.localScale = new Vector3(2, 2, 1);
		// The target is 30×20 with scale 2 at (4,5,6). The HUD starts at z = -3 and inactive, so
		// the expected result shows which values are copied and that the scaler activates it.
		target.position = new Vector3(4, 5, 6);
		hud = make("HUD", null, typeof(RectTransform), typeof(Canvas)).GetComponent<RectTransform>();
		hud.position = new Vector3(0, 0, -3);
		hud.gameObject.SetActive(false);
		target.GetComponent<CanvasWorldSpaceScaler>().canvas = new Canvas[] { hud.GetComponent<Canvas>() };
		target.gameObject.SendMessage("Start");
		target.gameObject.SendMessage("Update");
		return target;
	}

	[Fact]
	public void aCanvasTakesTheScaleSizeAndPlaceOfTheObject() {
		follower(out RectTransform hud);
		Assert.Equal(new Vector3(2, 2, 1), hud.localScale);
		// The HUD takes the target's sizeDelta unscaled, centred as (-15,-10,30,20), while the
		// scale of 2 is copied separately.
		Assert.Equal(new Rect(-15, -10, 30, 20), hud.rect);
		// x and y come from the target, but the HUD keeps its own z of -3.
		Assert.Equal(new Vector3(4, 5, -3), hud.position);
		Assert.True(hud.gameObject.activeSelf);
	}

	[Fact]
	public void anUnchangedObjectLeavesTheCanvasAlone() {
		RectTransform target = follower(out RectTransform hud);
		// Update clears hasChanged on the target. Moving the HUD by hand and updating again must
		// leave the HUD untouched, because the target has not changed.
		Assert.False(target.hasChanged);
		hud.position = new Vector3(1, 1, 1);
		target.gameObject.SendMessage("Update");
		Assert.Equal(new Vector3(1, 1, 1), hud.position);
	}

	[Fact]
	public void instantiateHelpersPlaceTheCopy() {
		RectTransform prefab = make("Card", null, typeof(RectTransform)).GetComponent<RectTransform>();
		prefab.anchorMin = new Vector2(0, 0);
		prefab.anchorMax = new Vector2(1, 1);
		prefab.offsetMin = new Vector2(5, 6);
		prefab.offsetMax = new Vector2(-7, -8);
		prefab.localScale = new Vector3(2, 2, 1);
		prefab.localRotation = new Quaternion { z = 1 };
		Transform parent = make("Parent", null).transform;
		parent.position = new Vector3(10, 0, 0);

		// The RectTransform overload must parent the copy and keep the prefab's local position,
		// rotation, scale, anchors and offsets, even though the parent sits at x = 10.
		RectTransform copy = UniGOFunc.Instantiate(prefab, parent);
		Assert.Same(parent, copy.parent);
		Assert.Equal(prefab.localPosition, copy.localPosition);
		Assert.Equal(prefab.localRotation, copy.localRotation);
		Assert.Equal(prefab.localScale, copy.localScale);
		Assert.Equal(prefab.anchorMax, copy.anchorMax);
		Assert.Equal(prefab.offsetMin, copy.offsetMin);
		Assert.Equal(prefab.offsetMax, copy.offsetMax);

		// The overload that takes a position sets the copy's world position under the parent.
		Transform placed = UniGOFunc.Instantiate(prefab.transform, new Vector3(1, 2, 0), Quaternion.identity, parent);
		Assert.Same(parent, placed.parent);
		Assert.Equal(new Vector3(1, 2, 0), placed.position);
		// The GameObject overload without a parent leaves the copy at the scene root, at the given
		// position and rotation.
		GameObject loose = UniGOFunc.Instantiate(prefab.gameObject, new Vector3(3, 4, 0), Quaternion.identity);
		Assert.Null(loose.transform.parent);
		Assert.Equal(new Vector3(3, 4, 0), loose.transform.position);
		Assert.Equal(Quaternion.identity, loose.transform.rotation);
	}
}
