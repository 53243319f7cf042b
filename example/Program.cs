// The start: does Unity's part for the game's scripts and no more. It builds one scene in code, as a
// scene file would, sends the engine's messages and prints what each script changed.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program {

	/// <summary>
	/// Reaches only objects active in the hierarchy, in the order they were made, through the
	/// stub's FindObjectsOfType, so the HUD made inactive below gets none of these messages. Awake
	/// reaches each active object before Start reaches any.
	/// </summary>
	static void send(string message) {
		foreach (GameObject g in Object.FindObjectsOfType<GameObject>()) g.SendMessage(message);
	}

	static void Main() {
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		// The stub's Camera.main looks for an enabled camera with this tag, so without it no main
		// camera is found.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);

		// A panel whose slot is filled with a coin icon prefab.
		GameObject panel = new GameObject("Panel", typeof(RectTransform), typeof(ActualizationChildPrefabs));
		// The slot's anchors stay at the default 0.5, so its rect keeps the 100 by 100 of its
		// default sizeDelta whatever the panel's size. The pivot of (0, 0) below puts that rect at
		// (0, 0) instead of (-50, -50).
		panel.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 300);
		GameObject slot = new GameObject("Slot", typeof(RectTransform), typeof(UpdatePrefab));
		slot.transform.parent = panel.transform;
		slot.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
		GameObject icon = new GameObject("CoinIcon", typeof(RectTransform));
		slot.GetComponent<UpdatePrefab>().prefab = icon.transform;
		ActualizationChildPrefabs slots = panel.GetComponent<ActualizationChildPrefabs>();
		slots.isActualizable = true;

		// The player, dragged with the mouse, with a HUD canvas that follows it.
		GameObject player = new GameObject("Player", typeof(RectTransform), typeof(BoxCollider2D), typeof(Draggable), typeof(CanvasWorldSpaceScaler));
		player.tag = "Player";
		GameObject hud = new GameObject("HUD", typeof(RectTransform), typeof(Canvas));
		hud.SetActive(false);
		player.GetComponent<CanvasWorldSpaceScaler>().canvas = new Canvas[] { hud.GetComponent<Canvas>() };

		// A gate that reports the player only, and a wall that reports all but the player.
		GameObject gate = new GameObject("Gate", typeof(BoxCollider2D), typeof(TriggerCallback2D), typeof(CollisionCallback2D));
		TriggerCallback2D gateTrigger = gate.GetComponent<TriggerCallback2D>();
		CollisionCallback2D gateCollision = gate.GetComponent<CollisionCallback2D>();
		// One array is shared by both components, so a change to it reaches both filters.
		gateTrigger.acceptTags = gateCollision.acceptTags = new string[] { "Player" };
		gateTrigger.onTriggerEnter2D.AddListener((self, other) => Console.WriteLine(self.name + ": trigger entered by " + other.name));
		gateCollision.onCollisionEnter2D.AddListener((self, other) => Console.WriteLine(self.name + ": collision with " + other.collider.name));
		GameObject wall = new GameObject("Wall", typeof(BoxCollider2D), typeof(TriggerEnterExitCallback2D), typeof(CollisionEnterExitCallback2D));
		TriggerEnterExitCallback2D wallTrigger = wall.GetComponent<TriggerEnterExitCallback2D>();
		CollisionEnterExitCallback2D wallCollision = wall.GetComponent<CollisionEnterExitCallback2D>();
		wallTrigger.ignoreTags = wallCollision.ignoreTags = new string[] { "Player" };
		wallTrigger.onTriggerExit2D.AddListener((self, other) => Console.WriteLine(self.name + ": trigger left by " + other.name));
		wallCollision.onCollisionExit2D.AddListener((self, other) => Console.WriteLine(self.name + ": collision ended with " + other.collider.name));

		GameObject zone = new GameObject("DeadZone", typeof(BoxCollider2D), typeof(DestroyEverythingController));
		GameObject rock = new GameObject("Rock", typeof(BoxCollider2D), typeof(Rigidbody2D));
		GameObject arrow = new GameObject("Arrow", typeof(BoxCollider2D));

		GameObject sound = new GameObject("SoundButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(SoundButtonController));
		sound.GetComponent<SoundButtonController>().soundOn = new Sprite { name = "soundOn" };
		sound.GetComponent<SoundButtonController>().soundOff = new Sprite { name = "soundOff" };
		Image soundImage = sound.GetComponent<Image>();

		GameObject shop = new GameObject("Shop", typeof(ShopCoinController), typeof(PurchaseInappHandler));

		send("Awake");
		send("Start");
		Console.WriteLine("SoundButton shows " + soundImage.sprite.name + ", volume " + AudioListener.volume);

		// This is sent as the editor would send it after an inspector change; the stub's
		// Application.isEditor is true.
		send("OnValidate");
		// GetChild indexes the slot's child list directly, so this throws if OnValidate left the
		// slot empty.
		Transform copy = slot.transform.GetChild(0);
		Console.WriteLine("Slot filled: " + UniGOFunc.getPath(copy) + " at " + copy.localPosition);

		// With the camera's 800 by 600 pixels and orthographicSize 5, one pixel spans 10/600 world
		// units. The stub's ScreenToWorldPoint therefore maps this point, 200 and 150 pixels from
		// the centre, to (3.33, 2.5), with z at the camera's -10.
		Input.mousePosition = new Vector3(600, 450, 0);
		player.SendMessage("OnMouseDrag");
		Console.WriteLine("Player dragged to " + player.transform.position);
		// Each frame is one Update to every active object, then 1/60 s of game time, which resumes
		// coroutines whose wait has run out.
		for (int frame = 0; frame < 3; frame++) {
			send("Update");
			MonoBehaviour.passTime(1 / 60f);
		}
		Console.WriteLine("HUD follows at " + hud.transform.position + ", active " + hud.activeSelf + "; top canvas " + UniGOFunc.uppderCanvas().name);

		Collider2D playerCollider = player.GetComponent<Collider2D>();
		Collider2D rockCollider = rock.GetComponent<Collider2D>();
		gate.SendMessage("OnTriggerEnter2D", playerCollider);
		// Rock keeps the default Untagged tag, so it is the case the gate's Player list leaves
		// out.
		gate.SendMessage("OnTriggerEnter2D", rockCollider);
		// Collision2D wraps the other body's collider, whose name the gate's listener prints.
		gate.SendMessage("OnCollisionEnter2D", new Collision2D(playerCollider));
		wall.SendMessage("OnTriggerExit2D", playerCollider);
		// The player above is the one the wall's ignore list names; Rock, untagged, is not in it.
		wall.SendMessage("OnTriggerExit2D", rockCollider);
		wall.SendMessage("OnCollisionExit2D", new Collision2D(rockCollider));

		zone.SendMessage("OnTriggerEnter2D", rockCollider);
		zone.SendMessage("OnCollisionEnter2D", new Collision2D(arrow.GetComponent<Collider2D>()));
		Console.WriteLine("DeadZone destroyed Rock: " + UniGOFunc.IsDestroyed(rock) + ", Arrow: " + UniGOFunc.IsDestroyed(arrow));

		// Invoking onClick plays the click, since the stub's Button only holds the event.
		sound.GetComponent<Button>().onClick.Invoke();
		Console.WriteLine("SoundButton clicked: shows " + soundImage.sprite.name + ", volume " + AudioListener.volume);

		int coins = GamePref.getCoin();
		shop.GetComponent<PurchaseInappHandler>().Purchase(null, 2);
		Console.WriteLine("Coins before the purchase " + coins + ", after " + GamePref.getCoin());
		GamePref.updateScore(120);
		Console.WriteLine("Best score " + GamePref.getScore());

		slots.isActualizable = false;
		send("OnValidate");
		// Application.isPlaying stays true, so this counts a quarter second off each pending
		// coroutine instead of running EditorApplication.delayCall.
		MonoBehaviour.passTime(0.25f);
		Console.WriteLine("Slot cleared: " + slot.transform.childCount + " children left");
	}
}
