/*
 * Exercises the collider callback scripts, the destroy zone and dragging in the stubbed scene,
 * delivering the engine's messages by hand through SendMessage. The event tests hang listeners
 * made by note on one shared list, so a single Assert.Equal checks which events fired, in what
 * order, and that the rejected collider added nothing. The filter test calls
 * ComponentCallbackFunction.isInvokable directly, changing one list at a time on the same
 * component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class CallbackTests : SceneTest {

	/// <summary>
	/// Each call adds three entries, so the expected arrays below read in groups of label, gate and
	/// argument.
	/// </summary>
	static UnityAction<GameObject, T> note<T>(List<object> heard, string what) {
		return (self, other) => heard.AddRange(new object[] { what, self, other });
	}

	// Each message goes first with the rejected argument, then with the accepted one.
	static void sendAll(GameObject target, object rejected, object accepted, params string[] messages) {
		// All rejected sends finish before any accepted one, so a leak would show as Rock entries
		// ahead of the first enter.
		foreach (object argument in new[] { rejected, accepted }) {
			foreach (string message in messages) target.SendMessage(message, argument);
		}
	}

	[Fact]
	public void collisionEventsFireForAcceptedCollidersOnly() {
		GameObject gate = make("Gate", null, typeof(CollisionCallback2D), typeof(CollisionEnterExitCallback2D));
		CollisionCallback2D all = gate.GetComponent<CollisionCallback2D>();
		CollisionEnterExitCallback2D enterExit = gate.GetComponent<CollisionEnterExitCallback2D>();
		all.acceptTags = enterExit.acceptTags = new[] { "Player" };
		List<object> heard = new List<object>();
		all.onCollisionEnter2D.AddListener(note<Collision2D>(heard, "enter"));
		all.onCollisionStay2D.AddListener(note<Collision2D>(heard, "stay"));
		all.onCollisionExit2D.AddListener(note<Collision2D>(heard, "exit"));
		enterExit.onCollisionEnter2D.AddListener(note<Collision2D>(heard, "enter2"));
		enterExit.onCollisionExit2D.AddListener(note<Collision2D>(heard, "exit2"));
		Collision2D player = new Collision2D(collider("Player"));
		sendAll(gate, new Collision2D(collider("Rock")), player, "OnCollisionEnter2D", "OnCollisionStay2D", "OnCollisionExit2D");
		// The stub's SendMessage calls scripts in the order they were added, so enter comes before
		// enter2 for the same message. Stay appears once because only one stay listener is
		// registered.
		Assert.Equal(new object[] { "enter", gate, player, "enter2", gate, player, "stay", gate, player,
			"exit", gate, player, "exit2", gate, player }, heard);
	}

	[Fact]
	public void triggerEventsFireForAcceptedCollidersOnly() {
		GameObject gate = make("Gate", null, typeof(TriggerCallback2D), typeof(TriggerEnterExitCallback2D));
		TriggerCallback2D all = gate.GetComponent<TriggerCallback2D>();
		TriggerEnterExitCallback2D enterExit = gate.GetComponent<TriggerEnterExitCallback2D>();
		all.acceptTags = enterExit.acceptTags = new[] { "Player" };
		List<object> heard = new List<object>();
		all.onTriggerEnter2D.AddListener(note<Collider2D>(heard, "enter"));
		all.onTriggerStay2D.AddListener(note<Collider2D>(heard, "stay"));
		all.onTriggerExit2D.AddListener(note<Collider2D>(heard, "exit"));
		enterExit.onTriggerEnter2D.AddListener(note<Collider2D>(heard, "enter2"));
		enterExit.onTriggerExit2D.AddListener(note<Collider2D>(heard, "exit2"));
		Collider2D player = collider("Player");
		sendAll(gate, collider("Rock"), player, "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D");
		Assert.Equal(new object[] { "enter", gate, player, "enter2", gate, player, "stay", gate, player,
			"exit", gate, player, "exit2", gate, player }, heard);
	}

	[Fact]
	public void isInvokableSkipsAcceptListsWhenAnIgnoreListIsSet() {
		ColliderCallbackInterface filter = make("Filter", null, typeof(TriggerCallback2D)).GetComponent<TriggerCallback2D>();
		GameObject team = make("Team", null);
		team.tag = "Team";
		Collider2D player = collider("Player");
		player.transform.parent = team.transform;
		Collider2D rock = collider("Rock");

		Assert.True(ComponentCallbackFunction.isInvokable(filter, rock));
		filter.acceptTags = new[] { "Enemy" };
		Assert.False(ComponentCallbackFunction.isInvokable(filter, player));
		filter.acceptTags = new[] { "Team" };
		filter.affectToParent = true;
		// The parent Team carries the accepted tag, and affectToParent lets it count for the
		// player.
		Assert.True(ComponentCallbackFunction.isInvokable(filter, player));
		filter.affectToParent = false;
		filter.acceptTags = new[] { "Player" };
		Assert.True(ComponentCallbackFunction.isInvokable(filter, player));
		Assert.False(ComponentCallbackFunction.isInvokable(filter, rock));
		filter.acceptTags = null;
		filter.acceptTransforms = new[] { rock.transform };
		Assert.True(ComponentCallbackFunction.isInvokable(filter, rock));
		Assert.False(ComponentCallbackFunction.isInvokable(filter, player));
		// acceptTransforms still names only Rock, yet the player passes: with ignoreTags set, the
		// accept lists are not consulted.
		filter.ignoreTags = new[] { "Rock" };
		Assert.False(ComponentCallbackFunction.isInvokable(filter, rock));
		Assert.True(ComponentCallbackFunction.isInvokable(filter, player));
		filter.ignoreTags = null;
		filter.ignoreTransforms = new[] { player.transform };
		Assert.False(ComponentCallbackFunction.isInvokable(filter, player));
	}

	[Fact]
	public void theDestroyZoneDestroysWhatTouchesIt() {
		GameObject zone = make("DeadZone", null, typeof(BoxCollider2D), typeof(DestroyEverythingController));
		Collider2D rock = collider("Rock");
		Collider2D arrow = collider("Arrow");
		zone.SendMessage("OnTriggerEnter2D", rock);
		zone.SendMessage("OnCollisionEnter2D", new Collision2D(arrow));
		// The stub destroys at once, so both checks hold straight after the messages, with no time
		// passing.
		Assert.True(UniGOFunc.IsDestroyed(rock.gameObject));
		Assert.True(UniGOFunc.IsDestroyed(arrow.gameObject));
	}

	[Fact]
	public void draggingMovesTheObjectUnderTheMouseUnlessDisabled() {
		Camera camera = make("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
		camera.tag = "MainCamera";
		// With orthographicSize 4 and 8 pixels of height, one pixel is one world unit. The mouse
		// at (5, 7) lies 1 and 3 pixels from the centre (4, 4), so from the camera at x 1 it maps
		// to x 2, y 3.
		camera.transform.position = new Vector3(1, 0, -10);
		camera.orthographicSize = 4;
		camera.pixelWidth = camera.pixelHeight = 8;
		GameObject box = make("Box", null, typeof(Draggable));
		box.transform.position = new Vector3(0, 0, 3);
		Input.mousePosition = new Vector3(5, 7, 0);
		box.SendMessage("OnMouseDrag");
		Assert.Equal(new Vector3(2, 3, 0), box.transform.position);
		// The stub's SendMessage calls disabled scripts too, and (0, 0) would map to (-3, -4). So
		// the unchanged position shows that the script itself does not move the box while it is
		// disabled.
		box.GetComponent<Draggable>().enabled = false;
		Input.mousePosition = new Vector3(0, 0, 0);
		box.SendMessage("OnMouseDrag");
		Assert.Equal(new Vector3(2, 3, 0), box.transform.position);
	}
}
