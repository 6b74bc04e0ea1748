// Plays the game as a player would, printing what the screen shows at each step.
// `dotnet run --project example` plays level 1; `-- round` plays round mode.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program {
	static void Show(string step) {
		var bar = Bar.instance;
		// Round mode counts the bricks left in the current Map, level mode the breakable bricks
		// GameManager placed. The step label is padded to 28 characters so the columns line up.
		Console.WriteLine ("{0,-28} {1} | hearts {2} | coin {3} | bricks left {4}", step, bar.Txttime.text, bar.Txtheart.text,
			GameManager.coin, GameManager.checkClass ? Map.instance.br.Count : GameManager.instance.brickOfMap.Count);
	}

	static string Velocity(GameObject ball) {
		Vector2 v = ball.GetComponent<Rigidbody2D> ().velocity;
		return v.x.ToString ("0.00") + ", " + v.y.ToString ("0.00");
	}

	/// <summary>
	/// Items already handed to the paddle. HashSet.Add returns false for one seen before, so an
	/// item still lying in the scene is not caught twice.
	/// </summary>
	static readonly HashSet<GameObject> caught = new HashSet<GameObject> ();

	static void BreakAll(GameObject ball, GameObject[] bricks) {
		foreach (var brick in bricks) {
			Scenes.Break (ball, brick);
			Scenes.Run (0.1f);
			// The 0.1-second run after each break lets a dropped item appear. The matches are
			// copied into an array before any trigger is sent, so Engine.Objects is not being
			// enumerated while the paddle reacts.
			foreach (var item in Engine.Objects.Where (g => g.name.StartsWith ("Item") && caught.Add (g)).ToArray ()) {
				Console.WriteLine ("  an item falls: " + item.name + ", caught by the paddle");
				Scenes.Trigger (Bar.instance.gameObject, item);
			}
		}
	}

	static void Main(string[] args) {
		bool round = args.Contains ("round");
		Scenes.Register ();
		GameManager.checkClass = round;
		GameManager.coin = 300;								// a saved game's coins
		Application.LoadLevel ("ChoseItem");
		// LoadLevel only marks the scene. These five frames (0.1 / 0.02) build it at the end of
		// the first frame and run Start in the next one.
		Scenes.Run (0.1f);
		Console.WriteLine ("Shop: coin " + Home.instance.TxtCoin.text + ", total " + Home.instance.TxtTotal.text);
		// The shop item tagged 3 starts at x -2, y 1. The point (-1, -2) is exactly where slot 0
		// sits, so Drag sends that slot its enter trigger.
		Scenes.Drag (Scenes.Find ("3") [0], new Vector3 (-1, -2));
		Scenes.Run (0.1f);
		Console.WriteLine ("Item 3 dragged into slot 0: coin " + GameManager.coin + ", total " + GameManager.total + ", slots " + string.Join (",", GameManager.instance.arrItem));
		Home.instance.OnClickPlay ("Game");
		Scenes.Run (0.1f);
		Show ("Game scene, ball waits:");

		Scenes.Touch (1f, TouchPhase.Moved);
		var ball = Bar.instance.listGo [0];
		Console.WriteLine ("Paddle steered to x " + Bar.instance.transform.position.x + ", ball rides at x " + ball.transform.position.x);
		Scenes.Touch (1f, TouchPhase.Ended);
		Console.WriteLine ("Tap: ball launched, velocity " + Velocity (ball));
		// The ball is placed 0.3 right of and 0.2 above the paddle centre before the hit, so the
		// printed velocity is the bounce for that offset.
		ball.transform.position = Bar.instance.transform.position + new Vector3 (0.3f, 0.2f);
		Scenes.Hit (ball, Bar.instance.gameObject);
		Console.WriteLine ("Bounce 0.3 right of centre: velocity " + Velocity (ball));
		Scenes.Run (1);

		if (round) {
			BreakAll (ball, Map.instance.br.ToArray ());
			Scenes.Run (0.1f);
			Console.WriteLine ("Map cleared: round " + GameManager.round + ", next map has " + Map.instance.br.Count + " bricks to break");
			// 170 seconds is 8500 frames, then 10 more seconds (500 frames) pass before the lose
			// pop-up's texts are read.
			Scenes.Run (170);
			Show ("Last seconds of the round:");
			Console.WriteLine ("Warning music playing: " + GameManager.instance.musicSource [2].isPlaying);
			Scenes.Run (10);
			Console.WriteLine ("Lose pop-up: " + Bar.instance.TxtRound.text + " / " + Bar.instance.TxtCoin.text);
			return;
		}
		BreakAll (ball, GameManager.instance.brickOfMap.ToArray ());
		Show ("Bricks broken:");
		// Bricks with life 5 or more are never broken by BreakAll, so one still tagged Br can be
		// left. A map without one skips this hit.
		var wall = Scenes.Find ("Br").FirstOrDefault ();
		if (wall != null) {
			Scenes.Hit (ball, wall);
			Console.WriteLine ("The 1000-life brick is hit and stays: life " + wall.GetComponent<Brick> ().lifeBr);
		}
		Scenes.Trigger (ball, Scenes.Find ("Bomb") [0]);
		Scenes.Hit (ball, Scenes.Find ("light") [0]);
		Console.WriteLine ("Bomb exploded, light on: " + GameManager.numLightOn);
		Scenes.Hit (ball, Scenes.Find ("gear") [0]);
		Scenes.Run (1.5f);
		Console.WriteLine ("Gear turned: " + GameManager.numGearOn + ". Win pop-up at y " + Bar.instance.win.transform.position.y + ": stars " +
			Bar.instance.star.Count (s => s.GetComponent<Star> ().starOn.activeSelf) + ", level " + GameManager.level + ", levelMax " + GameManager.levelMax);
		Bar.instance.OnClickNext ();
		Scenes.Run (0.1f);
		Console.WriteLine ("Next: scene " + Engine.Scenes [Application.loadedLevel].name + ", coin " + Home.instance.TxtCoin.text + ", slots " + string.Join (",", GameManager.instance.arrItem));
	}
}
