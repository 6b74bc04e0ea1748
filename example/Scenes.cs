// The engine's part of the game: builds the objects of the two scenes as the scene files would
// hold them, with the inspector's wiring, and delivers what Unity's physics and input would
// (collisions, triggers, touches, mouse drags). Art and sounds are blank placeholders.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public const float Step = 0.02f;

	public static void Register() {
		Engine.Scenes.Clear ();
		// Registration order sets the scene indices, ChoseItem 0 and Game 1, which LoadLevel(int)
		// and Application.loadedLevel use. The list is cleared first so a second Register adds no
		// duplicates.
		Engine.Scenes.Add (("ChoseItem", ChoseItem));
		Engine.Scenes.Add (("Game", Game));
	}

	static GameObject Obj(string name, string tag = "Untagged", bool active = true, Transform parent = null, float x = 0, float y = 0) {
		var go = new GameObject (name) { tag = tag };
		go.SetActive (active);
		go.transform.parent = parent;
		// This is set after the parent, so x and y are relative to it: the parent setter keeps the
		// world position, not the local one.
		go.transform.localPosition = new Vector3 (x, y);
		return go;
	}

	// Fills the component's empty sprite and sound fields with blank placeholders.
	static T Blank<T>(T c) where T : Component {
		// Only null public instance fields typed exactly Sprite or AudioClip are filled. A Sprite
		// array such as sprBrick stays null, which is why Manager fills it by hand.
		foreach (var f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
			if (f.GetValue (c) == null && (f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip)))
				f.SetValue (c, f.FieldType == typeof(Sprite) ? (object)new Sprite () : new AudioClip ());
		return c;
	}

	static GameObject Effect(string name) {
		var go = Obj (name);
		go.AddComponent<DestroyObj> ().timeLife = 0.5f;
		// Once out of Engine.Objects, the effect shows only as copies made by Instantiate, each
		// carrying a DestroyObj with timeLife 0.5.
		return Engine.Prefab (go);
	}

	static GameObject Solid<T>(string name, string tag, float x = 0, float y = 0) where T : MonoBehaviour, new() {
		var go = Obj (name, tag, x: x, y: y);
		go.AddComponent<SpriteRenderer> ();
		go.AddComponent<BoxCollider2D> ();
		Blank (go.AddComponent<T> ());
		return go;
	}

	static Text Txt(string name) { return Obj (name).AddComponent<Text> (); }

	static void Manager() {
		// GameManager's Awake marks its object to survive scene loads, so Manager runs only in the
		// shop scene and Game finds the same instance.
		var gm = Obj ("GameManager").AddComponent<GameManager> ();
		gm.efxSource = gm.gameObject.AddComponent<AudioSource> ();
		gm.musicSource = Enumerable.Range (0, 3).Select (i => gm.gameObject.AddComponent<AudioSource> ()).ToArray ();
		gm.brick = Engine.Prefab (Solid<Brick> ("Brick", "Br"));
		gm.brick.GetComponent<Brick> ().sprBrick = Enumerable.Range (0, 9).Select (i => new Sprite ()).ToArray ();
		gm.gear = Engine.Prefab (Solid<GearBrick> ("Gear", "gear"));
		gm.light = Engine.Prefab (Solid<LightBrick> ("Light", "light"));
		gm.bomb = Engine.Prefab (Solid<Boom> ("Bomb", "Bomb"));
		gm.bomb.GetComponent<Boom> ().boom = Effect ("Explosion");
		// The Map component is added after Prefab has taken the object out of Engine.Objects, so
		// its Awake, which lays out the bricks, runs only on the copies InitMap places at y 3.
		gm.map = Engine.Prefab (Obj ("Map", y: 3));
		gm.map.AddComponent<Map> ();
		// Names Item0 to Item14 carry tags "0" to "14", so GameManager.items[n] is the item with
		// tag number n. Program picks out dropped items by the Item prefix.
		gm.items = Enumerable.Range (0, 15).Select (i => {
			var item = Obj ("Item" + i, i.ToString ());
			item.AddComponent<BoxCollider2D> ().isTrigger = true;
			item.AddComponent<DestroyObj> ().timeLife = 5;
			return Engine.Prefab (item);
		}).ToArray ();
	}

	static void ChoseItem() {
		Manager ();
		Obj ("Main Camera").AddComponent<Camera> ();
		var home = Obj ("Home").AddComponent<Home> ();
		home.TxtCoin = Txt ("TxtCoin");
		home.TxtTotal = Txt ("TxtTotal");
		for (int i = 0; i < 3; i++) {
			var slot = Obj ("Slot" + i, "Item", x: i - 1, y: -2);
			slot.AddComponent<BoxCollider2D> ().isTrigger = true;
			slot.AddComponent<BoxItem> ().i = i;
		}
		int[] shop = { 3, 4, 2, 11, 13 };
		for (int k = 0; k < shop.Length; k++) {
			var item = Obj ("Shop" + shop [k], shop [k].ToString (), x: k - 2, y: 1);
			item.AddComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, 1);
			// Each shop item starts with its collider off, and Drag does nothing until that
			// collider is enabled.
			item.AddComponent<BoxCollider2D> ().enabled = false;
			var drag = item.AddComponent<DragItem> ();
			// Prices rise with shop position: item 3 costs 50, 4 costs 100, 2 costs 150, 11 costs
			// 200 and 13 costs 250.
			drag.price = 50 * (k + 1);
			drag.a = k;
		}
	}

	static void Game() {
		var cam = Obj ("Main Camera").AddComponent<Camera> ();
		cam.gameObject.AddComponent<FullScreen> ();
		foreach (var x in new[] { -2.5f, 2.5f }) Obj ("Wall", "Wall", x: x).AddComponent<BoxCollider2D> ();
		Obj ("Top", "Wall", y: 5).AddComponent<BoxCollider2D> ();
		Obj ("Floor", "Floor", y: -5).AddComponent<BoxCollider2D> ();

		var go = Obj ("Bar", "Bar", y: -3.5f);
		go.AddComponent<BoxCollider2D> ().size = new Vector2 (1.2f, 0.2f);
		var bar = Blank (go.AddComponent<Bar> ());
		bar.cam = cam;
		bar.gun = Obj ("Gun", active: false, parent: go.transform);
		bar.gunLeft = Obj ("GunLeft", parent: go.transform, x: -0.5f).transform;
		bar.gunRight = Obj ("GunRight", parent: go.transform, x: 0.5f).transform;
		bar.sheld = Obj ("Sheld", "sheld", false, y: -4.5f);
		bar.sheld.AddComponent<BoxCollider2D> ();
		// The panels start far off the view (x -750 or 1000, y 1000). Program reads the win
		// panel's y to see whether it has moved in.
		bar.pause = Obj ("PanelPause", x: -750);
		bar.win = Obj ("PanelWin", y: 1000);
		bar.lose = Obj ("PanelLose", x: 1000);
		bar.earnCoin = Obj ("PanelEarnCoin", y: 1000);
		bar.pop = Obj ("Pop", active: false);
		bar.mute = Obj ("BtnMute");
		bar.sound = Obj ("BtnSound");
		bar.music = Obj ("BtnMusic");
		bar.musicOff = Obj ("BtnMusicOff");
		bar.hitItem = Effect ("HitItem");
		bar.star = Enumerable.Range (0, 3).Select (i => {
			var star = Obj ("Star" + i);
			star.AddComponent<Star> ().starOn = Obj ("StarOn", active: false, parent: star.transform);
			return star;
		}).ToArray ();
		bar.baner = new[] { Obj ("Baner0", active: false), Obj ("Baner1", active: false) };
		bar.Txttime = Txt ("Txttime");
		bar.Txtheart = Txt ("Txtheart");
		bar.TxtRound = Txt ("TxtRound");
		bar.TxtCoin = Txt ("TxtCoin");
		bar.TxtEarn = Txt ("TxtEarn");
		bar.TxtLevel = Txt ("TxtLevel");

		var bullet = Obj ("Bullet", "Bullet");
		bullet.AddComponent<Rigidbody2D> ();
		bullet.AddComponent<BoxCollider2D> ().isTrigger = true;
		bullet.AddComponent<Bullet> ();
		bar.bullet = Engine.Prefab (bullet);

		var ballGo = Obj ("Ball", "Ball");
		ballGo.transform.localScale = new Vector3 (1.2f, 1.2f, 0);
		var ball = Blank (ballGo.AddComponent<Ball> ());
		ball.rig = ballGo.AddComponent<Rigidbody2D> ();
		ball.speed = 4;
		// A plain Collider2D, not a box, is used for FlameBall's colliderBall. Trigger passes it
		// on as the ball's collider.
		var collider = ballGo.AddComponent<Collider2D> ();
		ball.StateBall = Enumerable.Range (0, 4).Select (i => Obj ("State" + i, active: false, parent: ballGo.transform)).ToArray ();
		ball.coll = Obj ("Flame", active: false, parent: ballGo.transform);
		ball.coll.AddComponent<Collider2D> ().isTrigger = true;
		Blank (ball.coll.AddComponent<FlameBall> ()).colliderBall = collider;
		ball.star = Effect ("HitStar");
		ball.die = Effect ("Die");
		bar.ball = Engine.Prefab (ballGo);
	}

	// What physics and input would deliver, and the frames between.

	public static void Run(float seconds) {
		// Seconds are rounded to whole steps: 0.1 gives 5 frames, 170 gives 8500, and less than
		// half a step gives none.
		for (int i = (int)System.Math.Round (seconds / Step); i > 0; i--) Engine.Frame (Step);
	}

	public static GameObject[] Find(string tag) {
		// Prefabs were removed from Engine.Objects, and inactive objects or children of inactive
		// ones are skipped, so only live scene objects are found.
		return Engine.Objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
	}

	public static void Hit(GameObject ball, GameObject other) {
		// Only the ball's scripts hear the collision. The other object is sent nothing, so its own
		// OnCollisionEnter2D never runs from here.
		ball.SendMessage ("OnCollisionEnter2D", new Collision2D (other));
	}

	/// <summary>Hits a breakable brick with the ball until it breaks.</summary>
	public static void Break(GameObject ball, GameObject brick) {
		while (brick != null && brick.GetComponent<Brick> ().lifeBr > 0 && brick.GetComponent<Brick> ().lifeBr < 5) Hit (ball, brick);
	}

	public static void Trigger(GameObject a, GameObject b) {
		a.SendMessage ("OnTriggerEnter2D", b.GetComponent<Collider2D> ());
		b.SendMessage ("OnTriggerEnter2D", a.GetComponent<Collider2D> ());
	}

	/// <summary>One frame with a touch at world x in that phase: Moved steers, Ended is a tap.</summary>
	public static void Touch(float x, TouchPhase phase) {
		Input.touches = new[] { new UnityEngine.Touch { position = new Vector2 (x, -3.5f), phase = phase } };
		Engine.Frame (Step);
		// The touches are cleared after the single frame, so a touch lasts exactly one Update.
		Input.touches = new UnityEngine.Touch[0];
	}

	/// <summary>Drags a shop item to a point, with the slots' enter and exit triggers.</summary>
	public static void Drag(GameObject item, Vector3 to) {
		if (!item.GetComponent<Collider2D> ().enabled) return;
		Vector3 from = item.transform.position;
		// The mouse is at the start for OnMouseDown and at the target for OnMouseDrag. No
		// OnMouseUp is sent.
		Input.mousePosition = from;
		item.SendMessage ("OnMouseDown");
		Input.mousePosition = to;
		item.SendMessage ("OnMouseDrag");
		foreach (var slot in Find ("Item")) {
			// Only the start and end points count: a slot passed over on the way gets neither
			// trigger.
			bool was = Near (from, slot), now = Near (to, slot);
			if (now && !was) Trigger (item, slot);
			if (was && !now) slot.SendMessage ("OnTriggerExit2D", item.GetComponent<Collider2D> ());
		}
	}

	static bool Near(Vector3 p, GameObject go) {
		Vector3 d = p - go.transform.position;
		// The test is being within 0.5 units in the x-y plane, with z ignored. The item moved to
		// (-1, -2) lands on slot 0 at distance 0, while slot 1 at (0, -2) is 1 away.
		return d.x * d.x + d.y * d.y < 0.25f;
	}
}
