/*
 * Gives the play and rule tests a common base and starting point. The constructor resets the
 * engine and the GameManager and Bar statics, then registers the scenes. The helpers open the
 * shop, start a game, and find or spawn scene objects. Parallel runs are disabled because every
 * test shares those statics.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the program anew and plays through the example's scenes.</summary>
public abstract class GameTest {
	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test.
	/// </summary>
	protected GameTest() {
		Engine.Reset ();
		GameManager.coin = GameManager.total = GameManager.round = GameManager.checkInter = 0;
		GameManager.level = GameManager.levelMax = 1;
		GameManager.numLightOn = GameManager.numGearOn = 0;
		GameManager.checkClass = false;
		GameManager.is_efecOn = GameManager.is_muteOn = true;
		Bar.numHeart = 4;
		Bar.timeLeft = 180;
		Bar.timeElapsed = Bar.bonusCoin = 0;
		Bar.checkNC = false;
		Scenes.Register ();
	}

	protected static void Shop() {
		Application.LoadLevel ("ChoseItem");
		Scenes.Run (0.1f);
	}

	/// <summary>
	/// Sets round mode before the shop loads, then presses play on the shop's Home and runs 0.1 s
	/// so the game scene starts.
	/// </summary>
	protected static Bar Play(bool round = false) {
		GameManager.checkClass = round;
		Shop ();
		Home.instance.OnClickPlay ("Game");
		Scenes.Run (0.1f);
		return Bar.instance;
	}

	/// <summary>
	/// This is read again on each use, so after a lost ball is replaced it returns the new ball.
	/// </summary>
	protected static GameObject Ball { get { return Bar.instance.listGo [0]; } }

	protected static Brick Brick(int life) {
		// First throws if no Br object has that life, so callers must ask for a life the map
		// contains.
		return Scenes.Find ("Br").Select (g => g.GetComponent<Brick> ()).First (b => b.lifeBr == life);
	}

	protected static GameObject Catch(int tag) {
		// Spawns the item prefab at the paddle and fires the paddle's trigger with it, as a catch
		// would.
		var item = Object.Instantiate (GameManager.instance.items [tag], Bar.instance.transform.position, Quaternion.identity);
		Scenes.Trigger (Bar.instance.gameObject, item);
		return item;
	}

	protected static int Stars() {
		// Counts only the stars whose starOn child is active.
		return Bar.instance.star.Count (s => s.GetComponent<Star> ().starOn.activeSelf);
	}
}
